/*
 * Writes records with OrderedDB, reads them back in order through OrderedDBPointer, and checks the
 * header, the first and last item, and Binarizer's byte layout. Records come in three shapes:
 * variable-length ones with a string and an unsized byte array, fixed 18-byte ones with a six-byte
 * tag, and fixed ones larger than the reader's chunk. WriteAndAppend creates a file and then
 * appends ten more records, so a test that writes n records reads back n + 10.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorviRix;
using DorviRix.Tester;
using Xunit;

public class OrderedDBTests : IDisposable
{
    readonly string Dir = Path.Combine(Path.GetTempPath(), "odb-" + Guid.NewGuid().ToString("N"));

    public OrderedDBTests() { Directory.CreateDirectory(Dir); }

    public void Dispose() { Directory.Delete(Dir, true); }

    public class VarRec
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
    }

    public class FixRec
    {
        public int Id { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// The size attribute fixes Tag at six bytes, so with the int and the double a record takes
        /// 4 + 8 + 6 = 18 bytes.
        /// </summary>
        [OrderedDBPropertySize(6)]
        public byte[] Tag { get; set; }
    }

    public class BigRec
    {
        public int Id { get; set; }
        /// <summary>
        /// A 2000-byte blob plus the int makes 2004-byte records, bigger than the reader's
        /// 1008-byte chunk.
        /// </summary>
        [OrderedDBPropertySize(2000)]
        public byte[] Blob { get; set; }
    }

    static void WriteAndAppend<T>(string dir, string name, Func<int, T> make, int n, uint chunkSize) where T : class
    {
        // Opening with create set makes a new file, and Save with overwrite set then writes
        // records 1 to n.
        var db = OrderedDB<T, int>.Open(dir, name, true, chunkSize);
        // This custom header value is checked after reopening, so it has to persist in the file.
        db.Header.SetCustomValue("Made", n);
        db.Save(Enumerable.Range(1, n).Select(make), true);

        // Reopened without create, Save with overwrite cleared appends records n + 1 to n + 10.
        db = OrderedDB<T, int>.Open(dir, name, false, chunkSize);
        Assert.True(db.Header.GetCustomValue("Made", out int made));
        Assert.Equal(n, made);
        db.Save(Enumerable.Range(n + 1, 10).Select(make), false);
    }

    static List<T> ReadAll<T>(string dir, string name) where T : class
    {
        // After Open the pointer stands on the first item, hence the do-while; the loop ends at
        // the last item, and one more move must then fail.
        var ptr = new OrderedDBPointer<T>();
        Assert.True(ptr.Open(dir, name));
        var all = new List<T>();
        do all.Add(ptr.GetCurrentItem()); while (!ptr.IsLastItemLoaded && ptr.MoveToNextItem());
        Assert.False(ptr.MoveToNextItem());
        return all;
    }

    [Fact]
    public void WritesAppendsAndReadsVariableAndFixedRecordsInOrder()
    {
        // i % 9 gives names of 0 to 8 characters, including empty ones for multiples of 9.
        WriteAndAppend(Dir, "var", i => new VarRec { Id = i, Name = new string('v', i % 9), Data = new byte[] { (byte)i, 1 } }, 30, 64);
        // 18-byte records: the reader's 1008-byte chunks leave the last chunk partly filled.
        WriteAndAppend(Dir, "fix", i => new FixRec { Id = i, Value = i * 0.5, Tag = new byte[] { (byte)i, 0, 0, 0, 0, 9 } }, 100, 64);

        var vars = ReadAll<VarRec>(Dir, "var");
        Assert.Equal(Enumerable.Range(1, 40), vars.Select(r => r.Id));
        // Name and first data byte are joined into one string so that both fields of each record
        // are checked in a single comparison.
        Assert.All(vars, r => Assert.Equal(new string('v', r.Id % 9) + r.Id, r.Name + r.Data[0]));
        var fixes = ReadAll<FixRec>(Dir, "fix");
        // With 110 records of 18 bytes, 56 fit in a 1008-byte chunk, so after one full chunk 54
        // records, 972 bytes, remain for the last.
        Assert.Equal(Enumerable.Range(1, 110), fixes.Select(r => r.Id));
        Assert.All(fixes, r => Assert.Equal(new byte[] { (byte)r.Id, 0, 0, 0, 0, 9 }, r.Tag));

        Assert.Equal(1, OrderedDB<VarRec, int>.GetFirstItem(Dir, "var").Id);
        Assert.Equal(40, OrderedDB<VarRec, int>.GetLastItem(Dir, "var").Id);
        Assert.Equal(1, OrderedDB<FixRec, int>.GetFirstItem(Dir, "fix").Id);
        Assert.Equal(110, OrderedDB<FixRec, int>.GetLastItem(Dir, "fix").Id);
    }

    [Fact]
    public void ReadsFixedRecordsLargerThanTheReadersChunk()
    {
        WriteAndAppend(Dir, "big", i => new BigRec { Id = i, Blob = new byte[] { (byte)i } }, 3, 4096);
        // Three records written plus ten appended give 13.
        Assert.Equal(Enumerable.Range(1, 13), ReadAll<BigRec>(Dir, "big").Select(r => r.Id));
        Assert.Equal(13, OrderedDB<BigRec, int>.GetLastItem(Dir, "big").Id);
    }

    [Fact]
    public void TestWriteVarSetPrintsHeaderValuesAndEveryRecord()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured here and restored in finally, even if the call throws.
        Console.SetOut(output);
        try
        {
            OrdererDBTester.TestWriteVarSet(Dir, "varset", 100, 256);
        }
        finally
        {
            Console.SetOut(console);
        }

        string[] lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("V1=12345, V2=56478", lines[0]);
        // Only the text before SomeString2 is compared; the test expects 154 records in all.
        Assert.Equal(Enumerable.Range(1, 154).Select(i => $"Id={i}, SomeUInt32={i * 10}"),
            lines.Skip(1).Select(l => l.Substring(0, l.IndexOf(", SomeString2="))));
        Assert.EndsWith("SomeString2=", lines.Last());
    }

    [Fact]
    public void BinarizerWritesNullAsEmptyAndSizedByteArrayAtItsSize()
    {
        var ci = new ClassInfo(typeof(VarRec));
        byte[] ba = Binarizer.ToByteArray(new VarRec { Id = 3 }, ci);
        // length returns the number of bytes read, which for a single record has to equal the
        // whole array.
        var back = (VarRec)Binarizer.FromByteArray(ba, 0, ci, out int length);
        Assert.Equal(ba.Length, length);
        // A null string comes back empty, while the null byte array stays null.
        Assert.Equal("", back.Name);
        Assert.Null(back.Data);
        // A length over the ushort prefix is refused rather than written truncated.
        Assert.Throws<OverflowException>(() => Binarizer.ToByteArray(new VarRec { Name = new string('x', 70000) }, ci));

        var fci = new ClassInfo(typeof(FixRec));
        ba = Binarizer.ToByteArray(new FixRec { Id = 4, Tag = new byte[] { 1, 2 } }, fci);
        // A fixed record takes GetItemSize bytes, 18 here, and the two-byte Tag is padded with
        // zeros to six.
        Assert.Equal(fci.GetItemSize(), ba.Length);
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 0 }, ((FixRec)Binarizer.FromByteArray(ba, 0, fci, out length)).Tag);
    }

    [Fact]
    public void OpenWithoutCreateGivesNullAndOverwriteReplacesRecords()
    {
        // Without create, opening a missing database returns null instead of making a file.
        Assert.Null(OrderedDB<VarRec, int>.Open(Dir, "none", false, 0));

        WriteAndAppend(Dir, "var", i => new VarRec { Id = i }, 5, 64);
        var db = OrderedDB<VarRec, int>.Open(Dir, "var", false, 64);
        // Saving with overwrite on the existing file replaces its 15 records with the single new
        // one.
        db.Save(new[] { new VarRec { Id = 7 } }, true);
        Assert.Equal(new[] { 7 }, ReadAll<VarRec>(Dir, "var").Select(r => r.Id));
        Assert.Equal(1u, db.Header.ItemCount);
    }
}
