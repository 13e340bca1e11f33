/*
 * Runs a console round trip on an ordered database file. It writes generated variable-size records
 * with two custom header values, then reopens the same file with StaticItemSizeClass as the item
 * type. Through that second handle it reads the header values back, fetches the first and last
 * items, and appends 54 more items. Last, a pointer walks every stored item in order and prints
 * each. The steps share only the path and file name, so they must run in this order on the same
 * file.
 */
using CoreLib.IO;
using CoreLib.IPTools;
using CoreLib.Net;
using CoreLib.WindowsService;
using MineDex.Tester;
using System;
using System.Collections.Generic;
namespace DorviRix.Tester
{
    public class VariableItemSizeClass:OrdererDBTestClassBase
    {
        public int Id { get; set; }
        public string SomeString { get; set; }
        public double SomeDouble { get; set; }
        public ushort SomeUshort { get; set; }
        public ushort SomeUshort2{ get; set; }
        public uint SomeUInt32 { get; set; }
        public string SomeString2 { get; set; }

        /// <summary>
        /// Fills an item from i: for i = 45 the ushorts are 2 and 3 and SomeUInt32 is 450. The
        /// double and both strings are random, so the records differ in size.
        /// </summary>
        public static VariableItemSizeClass NewItem(int i)
        {
            return new VariableItemSizeClass()
            {
                Id = i,
                SomeString = RandomString(RandomNums.Next(3, 12)),
                SomeDouble = i * 1.5 * RandomNums.Next(100000),
                SomeUshort = (ushort)(i / 20),
                SomeUshort2 = (ushort)((i / 20) + 1),
                SomeUInt32 = (uint)i * 10,
                SomeString2 = RandomString(RandomNums.Next(8, 30)),
            };
        }

        /// <summary>
        /// Lazy iterator yielding ids 1 to ItemNum, so an ItemNum of 0 yields nothing and items are
        /// built only as Save enumerates them.
        /// </summary>
        public static IEnumerable<VariableItemSizeClass> GenerateTestSet(OrdererDBTesterSettings s)
        {
            for (int i = 0; i < s.ItemNum; i++)
            {
                yield return NewItem(i + 1);
            }
        }

        /// <summary>
        /// Returns 1 when the item's Id is below id and -1 when above. For Id 3 and id 5 the result
        /// is 1.
        /// </summary>
        public static int Compare(VariableItemSizeClass i, int id)
        {
            if (i.Id < id) return 1;
            else if (i.Id > id) return -1;
            else return 0;
        }
    }

    public class OrdererDBTester
    {
        public static void TestWriteVarSet(string path, string filename, int itemNum, int chunkSize)
        {
            var db1 = OrderedDB<VariableItemSizeClass, int>.Open(path, filename, true, (uint)chunkSize);

            OrdererDBTesterSettings s = new OrdererDBTesterSettings() { 
                ChunkSize = chunkSize,
                ItemNum = itemNum
            };
            //header item
            db1.Header.SetCustomValue("TestVal-1", (ulong)12345);
            db1.Header.SetCustomValue("TestVal-2", (ulong)56478);
            db1.Save(VariableItemSizeClass.GenerateTestSet(s), true);

            var db2 = OrderedDB<StaticItemSizeClass, int>.Open(path, filename, true, OrderedDBBase.DefaultChunkSize);
            ulong v1 = 0, v2 = 0;
            db2.Header.GetCustomValue("TestVal-1", out v1);
            db2.Header.GetCustomValue("TestVal-2", out v2);
            Console.WriteLine("V1={0}, V2={1}", v1, v2);

            var fi = OrderedDB<StaticItemSizeClass, int>.GetFirstItem(path, filename);
            var li = OrderedDB<StaticItemSizeClass, int>.GetLastItem(path, filename);

            var lst = new List<StaticItemSizeClass>();
            // Runs 54 times for ids li.Id+1 to li.Id+54, passing a one-item list to Save each
            // time. The list is cleared afterwards so items are not saved twice.
            for (int i = li.Id + 1; i < li.Id + 55; i++)
            {
                lst.Add(StaticItemSizeClass.NewItem(i));
                db2.Save(lst, false);
                lst.Clear();
            }

            var enumPtr = new OrderedDBPointer<VariableItemSizeClass>(0);
            enumPtr.Open(path, filename, 0);

            // Each item is printed before the pointer moves on, and the loop stops after the last
            // item is printed.
            do
            {
                var item=enumPtr.GetCurrentItem();
                Console.WriteLine("Id={0}, SomeUInt32={1}, SomeString2={2}", item.Id, item.SomeUInt32, item.SomeString2);
            } while (!enumPtr.IsLastItemLoaded && enumPtr.MoveToNextItem());
        }
    }
}
