using System;

namespace DorviRix
{
    /// <summary>
    /// Fixed byte width of a byte[] property in an ordered record file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OrderedDBPropertySizeAttribute : Attribute
    {
        public int Size { get; set; }

        public OrderedDBPropertySizeAttribute(int size)
        {
            Size = size;
        }
    }
}
