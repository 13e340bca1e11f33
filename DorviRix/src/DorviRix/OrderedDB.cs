using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRix
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Writes records of T into the file pair name.dat / name.xml in a folder, in the order given;
    /// OrderedDBPointer reads them back. K is the key type of the records.
    /// </summary>
    public class OrderedDB<T, K> : OrderedDBBase
    where T : class
    {
        private string Path;
        private string Name;
        private uint ChunkSize;

        public OrderedDBInfo Header { get; private set; }

        /// <summary>
        /// Picks up the header of an existing file pair; a missing one gives a new header when
        /// createIfMissing is set, else null.
        /// </summary>
        public static OrderedDB<T, K> Open(string path, string name, bool createIfMissing, uint chunkSize)
        {
            OrderedDBInfo info = LoadInfo(path, name);
            if (info == null)
            {
                if (!createIfMissing) return null;
                info = new OrderedDBInfo();
            }

            return new OrderedDB<T, K>() { Path = path, Name = name, Header = info, ChunkSize = chunkSize > 0 ? chunkSize : DefaultChunkSize };
        }

        /// <summary>
        /// overwrite creates the files anew with the layout of T, keeping the header's custom values;
        /// otherwise the items are appended after the last record, in the stored layout, filling the
        /// last chunk first. The header is written with the data.
        /// </summary>
        public void Save(IEnumerable<T> items, bool overwrite)
        {
            string dataFile = Path + @"\" + Name + DataFileNameExtension;
            ClassInfo ci = GetClassInfo(typeof(T));
            OrderedDBChunkData chunk = null;

            if (overwrite || !File.Exists(dataFile))
            {
                overwrite = true;
                Header.CreationTime = DateTime.Now;
                Header.ChunkSize = ChunkSize;
                Header.ItemCount = 0;
                Header.MinItemSize = ushort.MaxValue;
                Header.MaxItemSize = (uint)ci.GetItemSize();
                Header.VariableSize = Header.MaxItemSize == 0;
                Header.DataFileName = Name + DataFileNameExtension;
                Header.ClassName = typeof(T).Name;
                Header.ClassPropertyNamesAndTypes = ci.ItemList.Select(it => new OrderedDBInfo.ClassProperty() { Name = it.Name, Type = it.TypeName, Size = it.Size }).ToList();
            }
            else
            {
                ci.FilterFromDBInfo(Header);
                OrderedDBPointer<T> ptr = PointerAtLastItem(Path, Name);
                if (ptr != null)
                {
                    // Reopen the last chunk for adding behind its last record.
                    chunk = ptr.GetCurrentChunk();
                    chunk.SelectedItemBytePos += chunk.SelectedItemSize;
                    chunk.SelectedItemPos = chunk.ItemNum;
                }
            }

            using (FileStream s = File.Open(dataFile, overwrite ? FileMode.Create : FileMode.Open, FileAccess.ReadWrite))
            {
                s.Position = s.Length;
                if (chunk == null) chunk = new OrderedDBChunkData((int)Header.ChunkSize, Header.GetItemSize());

                foreach (T item in items)
                {
                    byte[] ba = Binarizer.ToByteArray(item, ci);
                    if (!chunk.TryAddItemToChunk(ba))
                    {
                        chunk.Save(s);
                        chunk = new OrderedDBChunkData((int)Header.ChunkSize, Header.GetItemSize());
                        if (!chunk.TryAddItemToChunk(ba)) throw new ArgumentException("Item larger than the chunk size " + Header.ChunkSize);
                    }
                    Header.ItemCount++;
                    Header.MinItemSize = Math.Min(Header.MinItemSize, (uint)ba.Length);
                    Header.MaxItemSize = Math.Max(Header.MaxItemSize, (uint)ba.Length);
                }

                if (chunk.ItemNum > 0) chunk.Save(s);
            }

            Header.LastModificationTime = DateTime.Now;
            XmlSerializer xs = new XmlSerializer(typeof(OrderedDBInfo));
            using (StreamWriter sw = new StreamWriter(Path + @"\" + Name + InfoFileNameExtension))
            {
                xs.Serialize(sw, Header);
            }
        }

        public static T GetFirstItem(string path, string name)
        {
            var ptr = new OrderedDBPointer<T>();
            if (!ptr.Open(path, name, 0) || ptr.GetCurrentChunk() == null) return null;
            return ptr.GetCurrentItem();
        }

        public static T GetLastItem(string path, string name)
        {
            return PointerAtLastItem(path, name)?.GetCurrentItem();
        }

        /// <summary>
        /// A pointer on the last record, or null when the files are missing or hold no record.
        /// </summary>
        private static OrderedDBPointer<T> PointerAtLastItem(string path, string name)
        {
            var ptr = new OrderedDBPointer<T>();
            if (!ptr.Open(path, name, -1) || ptr.GetCurrentChunk() == null) return null;

            while (!ptr.IsLastItemInChunk)
            {
                ptr.MoveToNextItem();
            }
            return ptr;
        }
    }
}
