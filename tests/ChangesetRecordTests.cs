/*
 * Tests ChangesetRecord against the persistence types it builds on: the commands it adds, the
 * records it makes and copies, and how records survive a BinaryFormatter round trip. The Note
 * subclass exercises RecordBase's serialization constructor apart from ChangesetRecord. Each test
 * builds its own Apartment, and all of them share only the CHANGESETS descriptor.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Changesets;
using Persistence;
using Xunit;
using Apartment = __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c;
using Commands = b20f4e5d375747b9acb9c290e70498fb.__n98a0415e9bf074057835bfa8;
using Descriptor = __nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6;
using Record = __na958f3cba9bd86a1e31bf5e3.f061bb15840b4eeab5f0cca94424415c;

[Serializable]
public class Note : RecordBase
{
    public Note(Descriptor od, Apartment apartment, object pkValue) : base(od, apartment, pkValue) {}
    /// <summary>
    /// BinaryFormatter calls this (SerializationInfo, StreamingContext) constructor when it
    /// deserializes a Note; without it, RecordsSurviveSerialization could not read a Note back.
    /// </summary>
    protected Note(SerializationInfo info, StreamingContext context) : base(info, context) {}
}

public class ChangesetRecordTests
{
    /// <summary>
    /// Shared by all tests; MadeAndCopiedRecordsAreChangesetRecords checks by reference that a made
    /// record keeps this same descriptor.
    /// </summary>
    static readonly Descriptor Changes = new Descriptor { DataName = "CHANGESETS" };

    static T RoundTrip<T>(T record)
    {
        var formatter = new BinaryFormatter();
        using (var stream = new MemoryStream())
        {
            formatter.Serialize(stream, record);
            // Rewinds to the first written byte, since after Serialize the position sits at the
            // end and Deserialize would read nothing.
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }

    [Fact]
    public void AddCommandsAddsTheTwoCommandsWithTheirFlagsAndIcons()
    {
        var commands = new Commands();
        // Only the first argument is checked afterwards, as the collection that receives the
        // commands; the null, the view string and the fresh instance are passed just so
        // AddCommands can run.
        new ChangesetRecord().AddCommands(commands, null, "view", new f6fd243b49394dd8b7d3f8ef8e61a147.ce80787a4ca44d17a19f60d297a215bc());

        Assert.Equal(2, commands.Count);
        Assert.Equal(new[] { "Просмотр изменений", "Открыть форму объекта" }, commands.ConvertAll(c => c.Caption));
        Assert.Equal(new[] { "ShowChangesetDetails", "ShowHistoryForm" }, commands.ConvertAll(c => c.Name));
        Assert.True(commands[0].FirstFlag && commands[1].FirstFlag);
        Assert.True(commands[0].SecondFlag);
        Assert.False(commands[1].SecondFlag);
        // Only one dimension of each icon is checked, and both expect 16.
        Assert.Equal(16, commands[0].Icon.Width);
        Assert.Equal(16, commands[1].Icon.Height);
    }

    [Fact]
    public void MadeAndCopiedRecordsAreChangesetRecords()
    {
        var apartment = new Apartment();
        Record made = new ChangesetRecord().MakeRecord(Changes, apartment, 42);
        var record = Assert.IsType<ChangesetRecord>(made);
        Assert.Equal("CHANGESETS", record.DataName);
        Assert.Equal(42, record.Key);
        Assert.Same(Changes, record.Descriptor);
        Assert.Same(apartment, record.Apartment);

        // Copy must return a new ChangesetRecord rather than the same object, and the copy must
        // keep the data name.
        var copy = Assert.IsType<ChangesetRecord>(record.Copy());
        Assert.NotSame(record, copy);
        Assert.Equal("CHANGESETS", copy.DataName);
    }

    [Fact]
    public void RecordsSurviveSerialization()
    {
        // The cast is needed because MakeRecord is typed to return Record, and RoundTrip takes its
        // T from the argument.
        var changeset = RoundTrip((ChangesetRecord)new ChangesetRecord().MakeRecord(Changes, new Apartment(), 7));
        Assert.Equal("CHANGESETS", changeset.DataName);
        Assert.Equal(7, changeset.Key);

        // Note uses a string key rather than an int, so this checks that a key of another type
        // also survives serialization.
        var note = RoundTrip(new Note(new Descriptor { DataName = "NOTES" }, new Apartment(), "n-1"));
        Assert.Equal("NOTES", note.DataName);
        Assert.Equal("n-1", note.Key);
    }
}
