using System;
using System.Linq;

namespace DorviRix
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Forward reader over a data file, holding one chunk in memory at a time.
    /// </summary>
    public class OrderedDBPointer<T>
    where T : class

    {
        private uint PreferredChunkSize;
        private uint RealReadChunkSize;

        private string Path;
        private string Filename;
        private bool DbOpen;

        public OrderedDBInfo DbInfo;
        private long FileSize = uint.MaxValue;  // is refreshed by LoadChunk always.  Useful to calculate chunk num in file

        private OrderedDBChunkData CurrentChunk = null;  // null if database not open

        private int CurChunkPos = 0;
        private int CurItemSize = 0;
        private T CurItem;

        ClassInfo ItemClassInfo = new ClassInfo(typeof(T));

        public bool IsLastChunkLoaded
        {
            get
            {
                // True when no chunk follows the current one; e.g. a 3000-byte file with 1024-byte
                // chunks is on its last chunk at position 2.
                return (FileSize <= (CurChunkPos + 1) * RealReadChunkSize);  // +1 chunk allows for reading the next chunk to see we are the last
            }
        }

        public bool IsLastItemLoaded
        {
            get
            {
                return this.IsLastChunkLoaded && IsLastItemInChunk;
            }
        }

        public bool IsLastItemInChunk
        {
            get
            {
                return CurrentChunk.IsSelectedItemLast;
            }
        }

        public int GetCurrentItemSize
        {
            get
            {
                return CurItemSize;
            }
        }

        public OrderedDBChunkData GetCurrentChunk()
        {
            return CurrentChunk;
        }

        public OrderedDBPointer(uint maxReadChunkSize = 0)
        {
            this.PreferredChunkSize = maxReadChunkSize > 0 ? maxReadChunkSize : OrderedDBBase.DefaultChunkSize;
        }


        public T GetCurrentItem()
        {
            if (CurItem == null)
            {
                // Decodes lazily and records the size, which MoveToNextItem needs to step to the
                // next record.
                CurItem = (T)Binarizer.FromByteArray(CurrentChunk.Bytes, CurrentChunk.SelectedItemBytePos, ItemClassInfo, out CurItemSize);
                CurrentChunk.SelectedItemSize = CurItemSize;
            }

            return CurItem;
        }

        public bool MoveToNextItem()
        {
            // CurItemSize stays 0 until an item was decoded, so no item means no movement.
            if (CurItemSize > 0)
            {
                // Move to next element in the chunk
                if (!CurrentChunk.MoveToNextItem(CurItemSize))
                {
                    // Try to load next Chunk
                    if (!IsLastChunkLoaded)
                    {
                        // Returns true even if the next chunk fails to load, leaving the old chunk
                        // in place.
                        LoadChunk(1);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Re-load CurItem from Bytes
                    CurItem = null;
                    CurItemSize = 0;
                    GetCurrentItem();
                }

                return true;
            }

            return false;
        }

        // use minimal chunk size approach for the maximum performance in getting the first item, useful for calls that need 1 item statically, like. calls where you only want 1 IP search
        // Then also the new chunk is smaller, and so the first item is read the fastest
        public void UseMinimalChunkSize()
        {
            if (DbInfo == null) return;

            // For fixed-size items this reads a single item per chunk.
            this.RealReadChunkSize = DbInfo.VariableSize ? DbInfo.ChunkSize : DbInfo.MaxItemSize;
        }

        public int GetChunkCount()
        {
            if (!DbOpen) return 0;

            // Integer division drops a trailing partial chunk from the count.
            return (int)(FileSize / RealReadChunkSize);
        }
        public void SetChunkPos(int pos)
        {
            if (!DbOpen) return;
            this.CurChunkPos = pos;

            LoadChunk(0);
        }

        private void LoadChunk(int step = 0)
        {
            string fName = Path + @"\" + DbInfo.DataFileName;

            OrderedDBChunkData chunkFromFile = null;

            using (FileStream s = File.Open(fName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                FileSize = s.Length;
                // Position -1 means the last chunk of the file, also when it is only partly filled.
                CurChunkPos = (CurChunkPos == -1 ? (int)((FileSize - 1) / RealReadChunkSize) : CurChunkPos);

                // Leaves the current chunk unchanged when the requested position is past end of
                // file.
                if (FileSize > (CurChunkPos + step) * RealReadChunkSize)
                {
                    s.Position = (CurChunkPos + step) * RealReadChunkSize;

                    chunkFromFile = OrderedDBChunkData.Load(s, (int)RealReadChunkSize, DbInfo.GetItemSize());
                }
            }

            if (chunkFromFile != null)
            {
                CurItem = null;  // Invalidate current Item
                this.CurItemSize = 0;

                CurrentChunk = chunkFromFile;
                CurChunkPos += step;

                CurItem = GetCurrentItem();
            }
        }


        /// <summary>
        /// Returns false only when the info file is missing; a missing data file makes File.Open
        /// throw.
        /// </summary>
        public bool Open(string path, string name, int chunkPos = 0)
        {
            DbInfo = OrderedDBBase.LoadInfo(path, name);

            if (DbInfo == null)
            {
                return false;
            }

            CurChunkPos = chunkPos;

            Path = path;
            Filename = name;

            ItemClassInfo.FilterFromDBInfo(DbInfo);

            if (DbInfo.VariableSize)
            {
                RealReadChunkSize = DbInfo.ChunkSize;
            }
            else
            {
                // Rounds the preferred size down to whole items, e.g. 1024 with 100-byte items
                // gives 1000; an item larger than the preferred size gives one item.
                RealReadChunkSize = Math.Max(PreferredChunkSize / DbInfo.MaxItemSize, 1u) * DbInfo.MaxItemSize;
            }

            LoadChunk();

            DbOpen = true;
            return true;  // whether the database was opened
        }

        private void AdjustChunkFromDbInfo()
        {
            if (!DbOpen) return;

            if (DbInfo.VariableSize)
            {
                RealReadChunkSize = DbInfo.ChunkSize;
            }
            else
            {
                RealReadChunkSize = Math.Max(PreferredChunkSize / DbInfo.MaxItemSize, 1u) * DbInfo.MaxItemSize;
            }
        }


        public void SetChunkSize(uint size)
        {
            this.PreferredChunkSize = size;

            AdjustChunkFromDbInfo();
        }

    }
}
