/*
 * Tests SchemaUpdateBuilder, which turns entity definitions in the current model into XML that
 * describes tables to create or columns to add, alter, drop or convert. The constructor builds one
 * small model and sets it as VCLib.Model.Current, and the builder looks entities and attributes up
 * there by name. xUnit creates a new instance for each test, so each test gets a freshly built
 * model. Assertions query the output with XPath, mostly under one TableSchema found by its Name.
 */
using System.Linq;
using System.Xml;
using DBStructure;
using SchemaXml;
using VCLib.Expressions;
using Xunit;

public class SchemaUpdateBuilderTests
{
    /// <summary>
    /// All tables use owner dbo. Each Spec call builds a new STATUSES spec, so the tests match that
    /// table by name, not by reference.
    /// </summary>
    static readonly RelationSpec Persons = Spec("PERSONS"), Documents = Spec("DOCUMENTS"), Invoices = Spec("INVOICES");

    static RelationSpec Spec(string name) => new RelationSpec { Name = name, Owner = "dbo" };

    /// <summary>
    /// Sets the table and column an item maps to and returns the same item, so items can be built
    /// inline.
    /// </summary>
    static T Item<T>(T item, RelationSpec table, string column) where T : SchemaItem
    {
        item.Mapping.Table = table;
        item.Mapping.ColumnName = column;
        return item;
    }

    static EntityDefinition Entity(string name, RelationSpec table, EntityDefinition baseEntity = null)
    {
        var entity = new EntityDefinition { Name = name, Base = baseEntity };
        entity.Mapping.Table = table;
        // A derived entity reuses its base's Id attribute instead of getting its own, and only a
        // root entity adds Id to its Attributes. So Invoice's Id is Document's, which is mapped to
        // DOCUMENTS.ID.
        entity.IdAttribute = baseEntity?.IdAttribute ?? Item(new ColumnDefinition { Name = "Id", DataType = "int", PrimaryKey = true }, table, "ID");
        if (baseEntity == null) entity.Attributes.Add(entity.IdAttribute);
        return entity;
    }

    // Person; Document with a lookup-table Status, a reference to Person and an ignored Notes;
    // Invoice derived from Document in its own table.
    public SchemaUpdateBuilderTests()
    {
        var person = Entity("Person", Persons);
        var document = Entity("Document", Documents);
        // Status and Kind both refer to the STATUSES lookup table; only Status sets a length, 30,
        // which appears on the lookup table's Value column.
        var status = Item(new ColumnDefinition { Name = "Status", DataType = "varchar", Length = 30 }, Documents, "STATUS_ID");
        status.Mapping.RefTable = Spec("STATUSES");
        var kind = Item(new ColumnDefinition { Name = "Kind", DataType = "varchar" }, Documents, "KIND_ID");
        kind.Mapping.RefTable = Spec("STATUSES");
        document.Attributes.AddRange(new SchemaItem[] {
            Item(new ColumnDefinition { Name = "Title", DataType = "varchar", Required = true }, Documents, "TITLE"),
            Item(new ColumnDefinition { Name = "Amount", DataType = "decimal" }, Documents, "AMOUNT"),
            status, kind,
            Item(new ForeignKeyColumn { Name = "Author", Target = person }, Documents, "AUTHOR_ID"),
            Item(new ColumnDefinition { Name = "Notes", DataType = "varchar", Ignored = true }, Documents, "NOTES"),
        });
        var invoice = Entity("Invoice", Invoices, document);
        invoice.Attributes.Add(Item(new ColumnDefinition { Name = "Number", DataType = "char", Length = 12 }, Invoices, "NUMBER"));
        var model = new Models.EntityModel();
        model.Entities.AddRange(new[] { person, document, invoice });
        // Static state: every builder call in this class reads this model.
        VCLib.Model.Current = model;
    }

    static string[] Texts(XmlDocument document, string xpath) =>
        document.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();

    /// <summary>
    /// Builds an XPath prefix for one TableSchema by name; for example, Table("DOCUMENTS") +
    /// "Columns/ColumnSchema/Name" selects that table's column names.
    /// </summary>
    static string Table(string name) => "/SchemaContainer/Nodes/SchemaNode/Tables/TableSchema[Name='" + name + "']/";

    [Fact]
    public void CreateTableWritesColumnsKeyAndTypeColumnOfAnEntityWithDerivedEntities()
    {
        XmlDocument xml = SchemaUpdateBuilder.BuildCreateTableXml("Document");

        // Document's table comes first, followed by STATUSES, which is listed once even though
        // both Status and Kind refer to it.
        Assert.Equal(new[] { "DOCUMENTS", "STATUSES" }, Texts(xml, "//TableSchema/Name"));
        // Notes is missing because it is Ignored, and type_ comes last because Document has a
        // derived entity, Invoice.
        Assert.Equal(new[] { "ID", "TITLE", "AMOUNT", "STATUS_ID", "KIND_ID", "AUTHOR_ID", "type_" }, Texts(xml, Table("DOCUMENTS") + "Columns/ColumnSchema/Name"));
        // The key is named PK_ plus the table name and lists the ID column.
        Assert.Equal(new[] { "PK_DOCUMENTS", "ID" }, Texts(xml, Table("DOCUMENTS") + "PrimaryKey/*[self::Name or self::Columns]"));
        // Required on Title becomes Nullable false.
        Assert.Equal("false", Texts(xml, Table("DOCUMENTS") + "Columns/ColumnSchema[Name='TITLE']/Nullable").Single());
        // One foreign key for each reference, in column order: two to STATUSES, one to PERSONS for
        // Author, and one from type_ to T_ENTITIES.
        Assert.Equal(new[] { "STATUSES", "STATUSES", "PERSONS", "T_ENTITIES" }, Texts(xml, Table("DOCUMENTS") + "ForeignKeys/ForeignKeyRelation/RefTable"));
        Assert.Equal("EntityID", Texts(xml, Table("DOCUMENTS") + "ForeignKeys/ForeignKeyRelation[Column='type_']/RefColumn").Single());
    }

    [Fact]
    public void DerivedEntityInItsOwnTableGetsTheBaseIdKeyAndForeignKey()
    {
        XmlDocument xml = SchemaUpdateBuilder.BuildCreateTableXml("Invoice");

        // Only Invoice's own table is written; the base table DOCUMENTS and the STATUSES lookup
        // are not repeated.
        Assert.Equal(new[] { "INVOICES" }, Texts(xml, "//TableSchema/Name"));
        Assert.Equal(new[] { "ID", "NUMBER" }, Texts(xml, Table("INVOICES") + "Columns/ColumnSchema/Name"));
        Assert.Equal(new[] { "ID" }, Texts(xml, Table("INVOICES") + "PrimaryKey/Columns/KeyEntry/Name"));
        // Each key is flattened to RefTable, RefColumn and Column joined by spaces: INVOICES.ID
        // refers to DOCUMENTS.ID.
        Assert.Equal(new[] { "DOCUMENTS ID ID" }, xml.SelectNodes(Table("INVOICES") + "ForeignKeys/ForeignKeyRelation").Cast<XmlNode>()
            .Select(k => k["RefTable"].InnerText + " " + k["RefColumn"].InnerText + " " + k["Column"].InnerText));
    }

    [Theory]
    [InlineData(AttributeUpdType.AddAttribute, "AddedColumns")]
    [InlineData(AttributeUpdType.AlterAttribute, "AlteredColumns")]
    [InlineData(AttributeUpdType.DropAttribute, "DroppedColumns")]
    public void SingleUpdateWritesTheAttributeUnderItsKind(AttributeUpdType kind, string list)
    {
        // Each kind places the column under its own list, and UpdateType holds the enum's name as
        // text, for example "AddAttribute".
        XmlDocument xml = SchemaUpdateBuilder.BuildSingleUpdateXml("Document", "Amount", kind);

        Assert.Equal(new[] { "AMOUNT" }, Texts(xml, "//ColumnSchema/Name"));
        Assert.Equal(new[] { kind.ToString() }, Texts(xml, Table("DOCUMENTS") + list + "/ColumnSchema/UpdateType"));
    }

    [Fact]
    public void MultiUpdateWritesEveryNamedAttributeInOneNode()
    {
        XmlDocument xml = SchemaUpdateBuilder.BuildMultiUpdateXml("Document", new[] { "Title", "Amount" }, AttributeUpdType.AddAttribute);
        Assert.Equal(new[] { "TITLE", "AMOUNT" }, Texts(xml, "//SchemaNode/Tables/TableSchema/AddedColumns/ColumnSchema/Name"));

        // With no attribute names, one schema node is still written, but it holds no table.
        XmlDocument empty = SchemaUpdateBuilder.BuildMultiUpdateXml("Document", new string[0], AttributeUpdType.AddAttribute);
        Assert.Single(Texts(empty, "//SchemaNode"));
        Assert.Empty(Texts(empty, "//TableSchema"));
    }

    [Fact]
    public void LookupTableIsBuiltOnceAndConvertRecordsIt()
    {
        // Converting both columns writes STATUSES once, with Id and Value columns. DOCUMENTS then
        // gets no plain columns, only a RefTableLink with an int column and a foreign key to
        // STATUSES.Id for each converted column.
        XmlDocument xml = SchemaUpdateBuilder.BuildMultiUpdateXml("Document", new[] { "Status", "Kind" }, AttributeUpdType.ConvertToRefTable);

        Assert.Equal(new[] { "Id", "Value" }, Texts(xml, Table("STATUSES") + "Columns/ColumnSchema/Name"));
        // Value carries Status's length of 30, although Kind sets none.
        Assert.Equal("30", Texts(xml, Table("STATUSES") + "Columns/ColumnSchema[Name='Value']/Length").Single());
        Assert.Empty(Texts(xml, Table("DOCUMENTS") + "Columns/ColumnSchema"));
        Assert.Equal(new[] { "STATUSES", "STATUSES" }, Texts(xml, Table("DOCUMENTS") + "RefTables/RefTableLink/Name"));
        Assert.Equal(new[] { "int", "int" }, Texts(xml, Table("DOCUMENTS") + "RefTables/RefTableLink/Column/DataType"));
        Assert.Equal(new[] { "STATUS_ID", "KIND_ID" }, Texts(xml, Table("DOCUMENTS") + "ForeignKeys/ForeignKeyRelation[RefColumn='Id']/Column"));
    }

    [Fact]
    public void ReferenceGetsItsColumnAndKeyAndDropRecordsADroppedKey()
    {
        // Adding a reference column also writes its foreign key to the target entity's table,
        // PERSONS.
        XmlDocument added = SchemaUpdateBuilder.BuildSingleUpdateXml("Document", "Author", AttributeUpdType.AddAttribute);
        Assert.Equal(new[] { "AUTHOR_ID" }, Texts(added, Table("DOCUMENTS") + "AddedColumns/ColumnSchema/Name"));
        Assert.Equal(new[] { "PERSONS" }, Texts(added, Table("DOCUMENTS") + "ForeignKeys/ForeignKeyRelation/RefTable"));

        // Dropping the column writes no live foreign key; the old key is recorded under
        // DroppedForeignKeys with Drop set to true.
        XmlDocument dropped = SchemaUpdateBuilder.BuildSingleUpdateXml("Document", "Author", AttributeUpdType.DropAttribute);
        Assert.Equal(new[] { "AUTHOR_ID" }, Texts(dropped, Table("DOCUMENTS") + "DroppedColumns/ColumnSchema/Name"));
        Assert.Empty(Texts(dropped, Table("DOCUMENTS") + "ForeignKeys/ForeignKeyRelation"));
        Assert.Equal(new[] { "true" }, Texts(dropped, Table("DOCUMENTS") + "DroppedForeignKeys/ForeignKeyRelation/Drop"));
    }

    [Fact]
    public void IgnoredItemWritesNothing()
    {
        // Notes is Ignored, so even adding it writes no table at all.
        XmlDocument xml = SchemaUpdateBuilder.BuildSingleUpdateXml("Document", "Notes", AttributeUpdType.AddAttribute);
        Assert.Empty(Texts(xml, "//TableSchema"));
    }

    [Fact]
    public void UnsetSizesDefaultTo255And31By10()
    {
        // Title sets no Length and gets 255; Amount, a decimal with no sizes, gets precision 31
        // and scale 10; the varchar Title gets no Precision.
        XmlDocument xml = SchemaUpdateBuilder.BuildMultiUpdateXml("Document", new[] { "Title", "Amount" }, AttributeUpdType.AddAttribute);
        Assert.Equal(new[] { "255" }, Texts(xml, "//ColumnSchema[Name='TITLE']/Length"));
        Assert.Equal(new[] { "31", "10" }, Texts(xml, "//ColumnSchema[Name='AMOUNT']/*[self::Precision or self::Scale]"));
        Assert.Empty(Texts(xml, "//ColumnSchema[Name='TITLE']/Precision"));
    }
}
