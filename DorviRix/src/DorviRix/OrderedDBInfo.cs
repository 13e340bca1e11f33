/*
 * Holds the XML-serialized description of a stored database: item size bounds, chunk size, item
 * count, data file and class names, the stored property list, and free-form named values kept as
 * strings. Custom values go in through ToString and come back through Binarizer.FromString, so
 * only types that method parses can be read back.
 */
using System;
using System.Collections.Generic;

namespace DorviRix
{
    using System.Xml.Serialization;

    [Serializable]
    public class OrderedDBInfo
    {
        [Serializable]
        public class ClassProperty
        {
            public int Size = 0;
            public string Name = string.Empty;
            public string Type = string.Empty;
        }

        [Serializable]
        public class CustomProperty
        {
            public string Name = string.Empty;
            public string Value = string.Empty;
        }

        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public uint MinItemSize = ushort.MaxValue;
        public uint MaxItemSize;
        public uint ChunkSize;
        public uint ItemCount = 0;
        public bool VariableSize = true;
        public string DataFileName = string.Empty;
        public string ClassName = string.Empty;
        public List<ClassProperty> ClassPropertyNamesAndTypes = new List<ClassProperty>();
        public List<CustomProperty> CustomProperties = new List<CustomProperty>();

        /// <summary>
        /// 0 stands for variable-size items, the same convention OrderedDBChunkData uses for its
        /// ItemSize; otherwise every item takes MaxItemSize bytes.
        /// </summary>
        public int GetItemSize()
        {
            return VariableSize ? 0 : (int)MaxItemSize;
        }

        public void ClearCustomValues()
        {
            CustomProperties.Clear();
        }
        /// <summary>
        /// Removes only the first entry with that name and returns whether one was found.
        /// </summary>
        public bool RemoveCustomValue(string ValName)
        {
            CustomProperty pTmp = null;
            foreach (var item in CustomProperties)
            {
                if (item.Name == ValName)
                {
                    pTmp = item;
                    break;
                }
            }

            if (pTmp != null)
            {
                CustomProperties.Remove(pTmp);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns false when no entry has the name, or when FromString gives null for the type,
        /// such as byte[]. Malformed text throws from Convert. Only the first matching entry is
        /// read.
        /// </summary>
        public bool GetCustomValue<CVAL>(string ValName, out CVAL Val)
        {
            Val = default(CVAL);

            foreach (var item in CustomProperties)
            {
                if (item.Name == ValName)
                {
                    Val = (CVAL)Binarizer.FromString(typeof(CVAL), item.Value);

                    return (Val != null);
                }
            }

            return false;
        }


        /// <summary>
        /// Returns true only when a new entry is appended; updating an existing entry returns
        /// false.
        /// </summary>
        public bool SetCustomValue<CVAL>(string ValName, CVAL Val)
        {
            foreach (var item in CustomProperties)
            {
                if (item.Name == ValName)
                {
                    item.Value = Val.ToString();
                    return false;
                }
            }

            CustomProperties.Add(new CustomProperty() { Name = ValName, Value = Val.ToString() });
            return true;
        }
    }
}
