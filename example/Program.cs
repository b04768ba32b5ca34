/*
 * Builds a small entity model in memory, then runs each library area in turn and prints what it
 * gives. It produces schema-update XML for the Document entity and writes a view to XML and reads
 * it back. It calls the client module's hooks and prints the values left in the runtime's storage.
 * It adds changeset commands and copies a record and round-trips it through BinaryFormatter. It
 * fills a file-backed list of Person records. The model must be stored in VCLib.Model.Current
 * before any builder call, because ModelCalls.GetModel reads that field.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using Changesets;
using DBStructure;
using FiasClient;
using FOMS_commons;
using FOMS_commons.Interfaces;
using SchemaXml;
using VCLib.Expressions;
using Views;

// A caller's record that the file-backed list stores.
class Person : IBinaryStored
{
    public string Name;
    public int Age;

    /// <summary>
    /// Writes a string, then an Int32, and ReadBinary reads them in the same order; swapping either
    /// side breaks reading. BinaryWriter.Write throws on a null Name.
    /// </summary>
    public void WriteBinary(BinaryWriter writer) { writer.Write(Name); writer.Write(Age); }
    public void ReadBinary(BinaryReader reader) { Name = reader.ReadString(); Age = reader.ReadInt32(); }
}

static class Program
{
    /// <summary>
    /// Every table gets owner "dbo", so the owner check in table lookups always agrees for these
    /// tables.
    /// </summary>
    static RelationSpec Table(string name) { return new RelationSpec { Name = name, Owner = "dbo" }; }

    /// <summary>
    /// Fills the ItemMapping that each SchemaItem already holds and returns the same item as its
    /// own type, so it can be used inline in Add calls and assignments.
    /// </summary>
    static T Item<T>(T item, RelationSpec table, string column) where T : SchemaItem
    {
        item.Mapping.Table = table;
        item.Mapping.ColumnName = column;
        return item;
    }

    static void Main()
    {
        Console.WriteLine("== DBStructure: schema-update XML and views ==");
        RelationSpec persons = Table("PERSONS"), documents = Table("DOCUMENTS"), invoices = Table("INVOICES");
        var person = new EntityDefinition { Name = "Person" };
        person.Mapping.Table = persons;
        // The Id column is both the entity's IdAttribute and an entry in its Attributes list.
        person.IdAttribute = Item(new ColumnDefinition { Name = "Id", DataType = "int", PrimaryKey = true, Identity = true }, persons, "ID");
        person.Attributes.Add(person.IdAttribute);
        person.Attributes.Add(Item(new ColumnDefinition { Name = "FullName", DataType = "varchar", Length = 80, Required = true }, persons, "FULL_NAME"));

        var document = new EntityDefinition { Name = "Document" };
        document.Mapping.Table = documents;
        document.IdAttribute = Item(new ColumnDefinition { Name = "Id", DataType = "int", PrimaryKey = true, Identity = true }, documents, "ID");
        var status = Item(new ColumnDefinition { Name = "Status", DataType = "varchar", Length = 30 }, documents, "STATUS_ID");
        // A RefTable marks STATUS_ID as a column whose values live in the STATUSES lookup table.
        status.Mapping.RefTable = Table("STATUSES");
        document.Attributes.Add(document.IdAttribute);
        document.Attributes.Add(Item(new ColumnDefinition { Name = "Amount", DataType = "decimal" }, documents, "AMOUNT"));
        document.Attributes.Add(status);
        document.Attributes.Add(Item(new ForeignKeyColumn { Name = "Author", Target = person, Required = true }, documents, "AUTHOR_ID"));

        // Invoice shares Document's Id attribute object and has Document as its Base, so
        // GetDerivedEntities for Document finds it.
        var invoice = new EntityDefinition { Name = "Invoice", Base = document, IdAttribute = document.IdAttribute };
        invoice.Mapping.Table = invoices;
        invoice.Attributes.Add(Item(new ColumnDefinition { Name = "Number", DataType = "char", Length = 12 }, invoices, "NUMBER"));

        var model = new Models.EntityModel();
        model.Entities.AddRange(new[] { person, document, invoice });
        // Must come before the builder calls below, which read the model through this static
        // field.
        VCLib.Model.Current = model;

        Console.WriteLine("Create tables of Document:");
        Print(SchemaUpdateBuilder.BuildCreateTableXml("Document"));
        Console.WriteLine("Add attribute Document.Amount:");
        Print(SchemaUpdateBuilder.BuildSingleUpdateXml("Document", "Amount", AttributeUpdType.AddAttribute));
        Console.WriteLine("Drop attributes Document.Author and Document.Amount:");
        Print(SchemaUpdateBuilder.BuildMultiUpdateXml("Document", new[] { "Author", "Amount" }, AttributeUpdType.DropAttribute));

        var xml = new XmlDocument();
        var view = new ViewNode { Name = "ActiveDocuments", Text = "SELECT * FROM dbo.DOCUMENTS WHERE STATUS_ID = 1" };
        XmlNode written = view.ToXmlNode(xml);
        ViewNode read = ViewNode.FromXmlNode(written);
        Console.WriteLine("View written: " + written.OuterXml);
        // IsEqualTo compares the original view with the copy parsed back from the written node.
        Console.WriteLine("View read back: " + read.Name + " / " + read.Text + "; equal: " + view.IsEqualTo(read));
        Console.WriteLine();

        Console.WriteLine("== FiasClient: the module's hooks, called as the host calls them ==");
        var runtime = new VirtualCanvas.Expressions.Runtime();
        var module = new FiasClientModule(new VirtualCanvas.Common.ModuleStarter(runtime));
        // Hooks are called in the order the host uses: pre-init, command registration, start,
        // pause, stop.
        module.OnPreServiceManagerInit();
        module.RegisterCommands();
        module.OnStart();
        module.OnPause();
        module.OnStop();
        Console.WriteLine("ProductName: " + module.ProductName);
        // For each key, prints the stored value and the name of the type stored with it.
        foreach (string key in new[] { VirtualCanvas.Definitions.Variables.CommandUIHandler,
            VirtualCanvas.Expressions.MetaExpressions.ApplicationVariables.PropertyRenderingInformation,
            VirtualCanvas.Expressions.MetaExpressions.ApplicationVariables.SymbolRenderingInformation })
            Console.WriteLine("  " + key + " = " + runtime.StorageGetValue(key) + " (" + runtime.StorageGetType(key).Name + ")");
        // Casts the stored handler so that its Module can be compared by reference with the module
        // made here.
        var handler = (FIAS.Client.FIASClientCommandUIHandler)runtime.StorageGetValue(VirtualCanvas.Definitions.Variables.CommandUIHandler);
        Console.WriteLine("Handler tied to this module: " + (handler.Module == module));
        Console.WriteLine();

        Console.WriteLine("== Changesets: commands and records ==");
        var commands = new b20f4e5d375747b9acb9c290e70498fb.__n98a0415e9bf074057835bfa8();
        var changesets = new ChangesetRecord();
        changesets.AddCommands(commands, null, "view", new f6fd243b49394dd8b7d3f8ef8e61a147.ce80787a4ca44d17a19f60d297a215bc());
        foreach (var command in commands)
            Console.WriteLine("  " + command.Name + " \"" + command.Caption + "\" flags " + command.FirstFlag + "/" + command.SecondFlag + ", icon " + command.Icon.Width + "x" + command.Icon.Height);
        var od = new __nb22cb92a81eebf0798832c86.a9ffa55cbfee40969e1aa9b2fb0e93a6 { DataName = "CHANGESETS" };
        var record = changesets.MakeRecord(od, new __n03e1d9dac2266e3add769ef0.__n6483437813e894fda3bd398c(), 42);
        var copy = ((ChangesetRecord)record).Copy();
        Console.WriteLine("Made: " + record.GetType().Name + " " + record.DataName + " #" + record.Key + "; copy: " + copy.GetType().Name + " " + copy.DataName);
        var formatter = new BinaryFormatter();
        using (var stream = new MemoryStream())
        {
            formatter.Serialize(stream, record);
            // Rewinds the stream after writing. Without this, Deserialize would start at the end
            // and find nothing to read.
            stream.Position = 0;
            var back = (ChangesetRecord)formatter.Deserialize(stream);
            // Only DataName and Key are printed after reading back; these are the two values the
            // shown base record's GetObjectData writes.
            Console.WriteLine("Serialized and read back: " + back.DataName + " #" + back.Key);
        }
        Console.WriteLine();

        Console.WriteLine("== FOMScommons: FileStreamList ==");
        using (var people = new FileStreamList<Person>("people"))
        {
            people.Add(new Person { Name = "Anna", Age = 34 });
            people.AddRange(new[] { new Person { Name = "Boris", Age = 51 }, new Person { Name = "Vera", Age = 27 } });
            Console.WriteLine("Count: " + people.Count);
            foreach (Person p in people)
                Console.WriteLine("  " + p.Name + ", " + p.Age);
            people.Clear();
            Console.WriteLine("After Clear: " + people.Count);
            // The indexer is read inside try, so a NotSupportedException is printed instead of
            // ending the run.
            try { var first = people[0]; }
            catch (NotSupportedException) { Console.WriteLine("Indexer: not supported"); }
        }
        // Runs after the list is disposed, counting any "*.people.tmp" files still in the base
        // directory.
        Console.WriteLine("Temp files left: " + Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.people.tmp").Length);
    }

    static void Print(XmlDocument document)
    {
        // No XML declaration, and the elements are indented, so the document prints as readable
        // lines.
        var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
        using (var writer = XmlWriter.Create(Console.Out, settings))
            document.Save(writer);
        // The writer ends without a newline, so this separates one document from the next heading.
        Console.WriteLine();
    }
}
