using System;
using System.Text;

namespace MineDex.Tester
{
    public class OrdererDBTestClassBase
    {
        public static Random RandomNums = new Random();

        /// <summary>
        /// A string of length random letters.
        /// </summary>
        public static string RandomString(int length)
        {
            var sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                sb.Append((char)('a' + RandomNums.Next(26)));
            }
            return sb.ToString();
        }
    }

    public class OrdererDBTesterSettings
    {
        public int ChunkSize { get; set; }
        public int ItemNum { get; set; }
    }

    /// <summary>
    /// Fixed-size record holding the fixed-size columns that a reader of VariableItemSizeClass
    /// prints; appended to a file of that class, its other columns are written empty.
    /// </summary>
    public class StaticItemSizeClass
    {
        public int Id { get; set; }
        public uint SomeUInt32 { get; set; }

        public static StaticItemSizeClass NewItem(int i)
        {
            return new StaticItemSizeClass() { Id = i, SomeUInt32 = (uint)i * 10 };
        }
    }
}
