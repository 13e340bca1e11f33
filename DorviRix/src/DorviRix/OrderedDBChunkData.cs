using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DorviRix
{
    using System.Data;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// One fixed-size block of the data file; with variable-size items the first 2 bytes hold the
    /// item count and records follow.
    /// </summary>
    public class OrderedDBChunkData
    {
        public byte[] Bytes;
        public ushort SelectedItemPos = 0;
        public int SelectedItemBytePos = 0;
        public int SelectedItemSize = 0;

        public ushort ItemNum = 0;
        public int BytesReadOrWritten = 0;
        public int ItemSize = 0;  // 0 if variable size is specified
        public int SizeOfLastAddedItem = 0;

        public bool IsSelectedItemLast
        {
            get
            {
                if (ItemNum <= 0) return true;  // this should actually not happen
                // With ItemNum 3, positions 0 and 1 can advance, position 2 is last.
                return (SelectedItemPos >= ItemNum - 1);
            }
        }

        public long FilePosFromStart = -1;  // -1 defaults to the standard of not using this info

        // For Saving
        public OrderedDBChunkData(int chunkSize, int itemSize = 0)
        {
            this.Bytes = new byte[chunkSize];
            this.ItemSize = itemSize;
            if (ItemSize == 0)
            {
                // The first 2 bytes hold the number of variable length items
                this.SelectedItemBytePos = 2;
            }
        }

        public bool MoveToNextItem(int currentItemSize)
        {
            if (!IsSelectedItemLast)
            {
                this.SelectedItemPos++;
                this.SelectedItemBytePos += currentItemSize;
                return true;
            }
            return false;
        }

        public bool TryAddItemToChunk(byte[] bytes)
        {
            // Refuses an item that would overflow the chunk so the caller can start a new one.
            if (Bytes.Length < SelectedItemBytePos + bytes.Length) return false;

            bytes.CopyTo(Bytes, SelectedItemBytePos);

            SelectedItemBytePos += this.SizeOfLastAddedItem = bytes.Length;  // also a new temptative end, the additional information I will care about only after I finish adding, to save from reading and unreading the first 2 bytes each time I append ;-)
            // Position and count stay equal while appending, so ItemNum always counts added items.
            ItemNum = SelectedItemPos = (ushort)(SelectedItemPos + 1);  // so that this is updated at next step too

            return true;
        }


        public static OrderedDBChunkData Load(FileStream s, int chunkSize, int itemSize)
        {
            OrderedDBChunkData ret = new OrderedDBChunkData(chunkSize, itemSize);
            ret.FilePosFromStart = s.Position;
            ret.BytesReadOrWritten = s.Read(ret.Bytes, 0, chunkSize);

            // Zero bytes read means the position is at or beyond end of file.
            if (ret.BytesReadOrWritten == 0) return null;  // End of File

            if (itemSize == 0)
            {
                ret.ItemNum = BitConverter.ToUInt16(ret.Bytes, 0);
                ret.SelectedItemBytePos = 2;  // this is probably not required because it is unused, but, for change of heart and code change later let's set it
            }
            else
            {
                // A short final read yields only whole items; e.g. 50 bytes of 12-byte items gives
                // 4.
                ret.ItemNum = (ushort)(ret.BytesReadOrWritten / itemSize);
            }

            return ret;
        }

        public void Save(FileStream s)
        {
            // Chunks loaded from a file write back over their own place; new chunks append at the
            // current position.
            if (FilePosFromStart >= 0) s.Position = FilePosFromStart;

            if (ItemSize == 0)
            {
                // By convention 2 bytes in the beginning for number of variable length items
                BitConverter.GetBytes(ItemNum).CopyTo(Bytes, 0);

                // Variable-size chunks are always written full length so chunk offsets stay
                // multiples of the chunk size.
                s.Write(Bytes, 0, Bytes.Length);
            }
            else
            {
                s.Write(Bytes, 0, ItemSize * ItemNum);
            }
        }

    }
}
