/*
 * Describes how a class's public properties map to stored items, keeping for each one a name, a
 * type name and a byte size. The constructor keeps only properties whose types Binarizer supports.
 * GetItemSize adds up those sizes and caches the total, where 0 means variable length.
 * FilterFromDBInfo rebuilds the item list in the order given by an OrderedDBInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DorviRix
{
    public class ClassInfo
    {
        public Type ClassType;
        public ConstructorInfo ConstrInfo;
        public List<ClassToDbItem> ItemList = new List<ClassToDbItem>();
        private int? ItemSize;


        public class ClassToDbItem
        {
            public PropertyInfo PropertyInfo;
            public string Name;
            public string TypeName;
            public int Size;
            public ClassToDbItem(PropertyInfo propertyInfo, int size)
            {
                PropertyInfo = propertyInfo;
                Name = propertyInfo.Name;
                TypeName = propertyInfo.PropertyType.Name;
                Size = size;
            }
            public ClassToDbItem(string name, string typename, int size)
            {
                PropertyInfo = null;
                Name = name;
                TypeName = typename;
                Size = size;
            }
        }

        public ClassInfo(Type t)
        {
            ClassType = t;
            // An empty type array asks for the public parameterless constructor; the result is
            // null if the class has none.
            ConstrInfo = ClassType.GetConstructor(new Type[] { });

            foreach (PropertyInfo pi in t.GetProperties())
            {
                int csz = 0;

                // Properties of unsupported types are skipped; csz receives the size Binarizer
                // reports.
                if (Binarizer.IsSupportedType(pi.PropertyType, out csz))
                {
                    if (pi.PropertyType == typeof(byte[]))
                    {
                        foreach (Attribute atr in pi.GetCustomAttributes())
                        {
                            // For byte arrays, the attribute's Size replaces the size Binarizer
                            // gave.
                            if (atr.GetType() == typeof(OrderedDBPropertySizeAttribute))
                            {
                                csz = ((OrderedDBPropertySizeAttribute)atr).Size;
                            }
                        }
                    }

                    ItemList.Add(new ClassToDbItem(pi, csz));
                }
            }
        }

        public int GetItemSize()
        {
            if (ItemSize.HasValue)
            {
                return ItemSize.Value;
            }
            // Example: items of sizes 4 and 8 give 12, but a single size-0 item makes the result
            // 0.
            int retsize = 0;
            foreach (ClassToDbItem it in ItemList)
            {
                if (it.Size == 0)
                {
                    // variable length item found -> all is variable length
                    ItemSize = 0;
                    return 0;
                }
                retsize += it.Size;
            }
            ItemSize = retsize;
            return retsize;
        }

        public void FilterFromDBInfo(OrderedDBInfo inf)
        {
            List<ClassToDbItem> new_list = new List<ClassToDbItem>();
            foreach (OrderedDBInfo.ClassProperty cp in inf.ClassPropertyNamesAndTypes)
            {
                ClassToDbItem fi = null;
                foreach (ClassToDbItem cti in ItemList)
                {
                    // An item matches only if name, type name and size are all equal; placeholder
                    // items have no PropertyInfo and never match.
                    if (cti.PropertyInfo != null && cp.Name == cti.PropertyInfo.Name && cp.Type == cti.PropertyInfo.PropertyType.Name && cti.Size == cp.Size)
                    {
                        fi = cti;
                        break;
                    }
                }
                if (fi == null)
                {
                    // The placeholder keeps the stored name, type and size, so the stored layout
                    // is kept even without a matching property.
                    fi = new ClassToDbItem(cp.Name, cp.Type, cp.Size);
                }
                new_list.Add(fi);
            }
            // The new list follows the DB's order, and class properties that the DB info does not
            // list are dropped.
            ItemList = new_list;
        }
    }
}
