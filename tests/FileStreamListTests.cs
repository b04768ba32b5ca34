/*
 * Tests FileStreamList, which writes IBinaryStored items to a temporary file in the application
 * base directory and reads them back when enumerated. Point is the item type. The tests cover item
 * order, adding after a partial enumeration, Clear, members that throw NotSupportedException,
 * removal of the file on Dispose, and a finalizer run on a list that never opened its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using FOMS_commons;
using FOMS_commons.Interfaces;
using Xunit;

public class Point : IBinaryStored
{
    public int X;
    public string Label;

    /// <summary>
    /// ReadBinary must read the same fields in the same order that WriteBinary writes them, or the
    /// Int32 and the length-prefixed string would be misread.
    /// </summary>
    public void WriteBinary(BinaryWriter writer) { writer.Write(X); writer.Write(Label); }
    public void ReadBinary(BinaryReader reader) { X = reader.ReadInt32(); Label = reader.ReadString(); }
}

public class FileStreamListTests
{
    /// <summary>
    /// P(3) gives X = 3 and Label "p3", so both fields can be checked against the same number.
    /// </summary>
    static Point P(int x) => new Point { X = x, Label = "p" + x };

    // The list supports no indexer or CopyTo, so its items are read only through foreach.
    static List<T> Read<T>(FileStreamList<Point> list, Func<Point, T> field) { var values = new List<T>(); foreach (Point p in list) values.Add(field(p)); return values; }

    static List<int> Xs(FileStreamList<Point> list) => Read(list, p => p.X);

    /// <summary>
    /// Matches files ending in .name.tmp, for example "*.roundtrip.tmp". Each test passes its own
    /// name, so a file left by one test is not counted by another.
    /// </summary>
    static string[] TempFiles(string name) => Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*." + name + ".tmp");

    [Fact]
    public void StoresItemsInOrderAndDeletesItsFileOnDispose()
    {
        var list = new FileStreamList<Point>("roundtrip");
        list.Add(P(1));
        list.AddRange(new[] { P(2), P(3) });
        Assert.Equal(3, list.Count);
        // Exactly one temporary file exists while the list is alive.
        Assert.Single(TempFiles("roundtrip"));
        Assert.Equal(new[] { "p1", "p2", "p3" }, Read(list, p => p.Label));
        Assert.Equal(new[] { 1, 2, 3 }, Xs(list));

        list.Dispose();
        Assert.Empty(TempFiles("roundtrip"));
    }

    [Fact]
    public void AddAfterPartialEnumerationAppends()
    {
        using (var list = new FileStreamList<Point>("partial"))
        {
            list.AddRange(new[] { P(1), P(2), P(3) });
            // Breaking after the first item leaves the enumeration unfinished. The Add that
            // follows must still append after item 3 rather than write over items 2 and 3.
            foreach (Point p in list) { Assert.Equal(1, p.X); break; }
            list.Add(P(4));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Xs(list));
        }
    }

    [Fact]
    public void ClearEmptiesTheList()
    {
        using (var list = new FileStreamList<Point>("clear"))
        {
            list.AddRange(new[] { P(1), P(2) });
            list.Clear();
            int count = list.Count;
            Assert.Equal(0, count);
            Assert.Empty(Xs(list));
            // After Clear, a new Add must yield only that item, with nothing of the cleared ones
            // left.
            list.Add(P(5));
            Assert.Equal(new[] { 5 }, Xs(list));
        }
    }

    [Fact]
    public void UnsupportedMembersThrow()
    {
        using (var list = new FileStreamList<Point>("unsupported"))
        {
            Assert.Throws<NotSupportedException>(() => list[0]);
            Assert.Throws<NotSupportedException>(() => list.Contains(P(1)));
            Assert.Throws<NotSupportedException>(() => list.Remove(P(1)));
            Assert.Throws<NotSupportedException>(() => list.Insert(0, P(1)));
            Assert.Throws<NotSupportedException>(() => list.IndexOf(P(1)));
        }
    }

    [Fact]
    public void FinalizerOfAListWhoseFileWasNotCreatedDoesNotThrow()
    {
        // The slash points the file into a folder that does not exist, so the constructor throws
        // before any stream is opened.
        Assert.Throws<DirectoryNotFoundException>(() => new FileStreamList<Point>("missing/folder"));
        // The test host ignores a finalizer's exception, so the finalizer is called here on the state
        // that the failed constructor leaves behind: no stream.
        var list = (FileStreamList<Point>)FormatterServices.GetUninitializedObject(typeof(FileStreamList<Point>));
        // Stops the GC from running the finalizer on this object again later.
        GC.SuppressFinalize(list);
        // Finalize is protected, so it is reached by reflection; the test passes if this call does
        // not throw.
        typeof(FileStreamList<Point>).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, null);
    }
}
