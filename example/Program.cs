using System;
using System.IO;
using FOMS_commons;
using FOMS_commons.Interfaces;

// A caller's record that the file-backed list stores.
class Person : IBinaryStored
{
    public string Name;
    public int Age;

    public void WriteBinary(BinaryWriter writer) { writer.Write(Name); writer.Write(Age); }
    public void ReadBinary(BinaryReader reader) { Name = reader.ReadString(); Age = reader.ReadInt32(); }
}

static class Program
{
    static void Main()
    {
        Console.WriteLine("== 004 FOMScommons: FileStreamList ==");
        using (var people = new FileStreamList<Person>("people"))
        {
            people.Add(new Person { Name = "Anna", Age = 34 });
            people.AddRange(new[] { new Person { Name = "Boris", Age = 51 }, new Person { Name = "Vera", Age = 27 } });
            Console.WriteLine("Count: " + people.Count);
            foreach (Person p in people)
                Console.WriteLine("  " + p.Name + ", " + p.Age);
            people.Clear();
            Console.WriteLine("After Clear: " + people.Count);
            try { var first = people[0]; }
            catch (NotSupportedException) { Console.WriteLine("Indexer: not supported"); }
        }
        Console.WriteLine("Temp files left: " + Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.people.tmp").Length);
    }
}
