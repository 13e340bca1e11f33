namespace CoreLib
{
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Deep copies and compares [Serializable] objects through their binary serialization.
    /// </summary>
    public static class ObjectCloner
    {
        public static byte[] ToBytes(object obj)
        {
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object FromBytes(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
                return new BinaryFormatter().Deserialize(ms);
        }

        public static object BinaryClone(object obj) => FromBytes(ToBytes(obj));

        /// <summary>
        /// True when both serialize to the same bytes: same types and equal field values.
        /// </summary>
        public static bool IsBinaryClone(object a, object b) => ToBytes(a).SequenceEqual(ToBytes(b));
    }
}
