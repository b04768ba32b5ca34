/*
 * Groups the calls that SchemaUpdateBuilder makes into four small classes of one-line forwarders:
 * collection and text helpers, model reads, schema-document lookups and edits, and builder steps.
 * SingletonHolders exposes each group through several alias fields that all refer to one shared
 * instance. The model forwarders read the entity definitions of VCLib.Model.Current. The schema
 * forwarders find or create TableSchema entries in a SchemaNode and serialize a SchemaContainer
 * into an XmlDocument. The builder forwarders route back into the builder's own static methods.
 * None of the four classes has fields, so calls through them share no state.
 */
namespace SchemaXml {
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using VCLib.Expressions;

    public static partial class SchemaUpdateBuilder {
        /// <summary>
        /// The holders through which the builder makes its calls. Each holder name points at the
        /// one instance of the group that serves it.
        /// </summary>
        private static class SingletonHolders {
            /// <summary>
            /// Static field initializers run in textual order. These four must stay above the alias
            /// fields; if they were moved below, every alias would be initialized to null.
            /// </summary>
            static readonly CollectionCalls Collections = new CollectionCalls();
            static readonly ModelCalls Model = new ModelCalls();
            static readonly SchemaCalls Schema = new SchemaCalls();
            static readonly BuilderCalls Builder = new BuilderCalls();

            /// <summary>
            /// Several names, one object. For example, ListAccessor and TextComparer are the same
            /// CollectionCalls instance, so ReferenceEquals(ListAccessor, TextComparer) is true.
            /// </summary>
            internal static readonly CollectionCalls ListAccessor = Collections, EnumerableHelper = Collections,
                TextComparer = Collections, AttributeCollections = Collections;

            internal static readonly ModelCalls ModelAccessor = Model, ModelLookup = Model, EntityHierarchy = Model,
                EntityAccessor = Model, EntityMappingAccessor = Model, MappingAccessor = Model, KeyAccessor = Model,
                EntityItems = Model, ItemAccessor = Model, MappingInfo = Model, RelationAccessor = Model,
                AttributeAccessor = Model, ReferenceAccessor = Model, ReferenceTarget = Model, ComputedAccessor = Model;

            internal static readonly SchemaCalls TableFinder = Schema, TableAccessor = Schema, ColumnWriter = Schema,
                KeyFinder = Schema, NameBuilder = Schema, DocumentWriter = Schema;

            internal static readonly BuilderCalls TableChangeWriter = Builder, ColumnChangeWriter = Builder,
                ColumnSettings = Builder, PrimaryKeyWriter = Builder, LinkedColumnWriter = Builder;
        }

        private class CollectionCalls {
            /// <summary>
            /// Takes IList, so the same call serves both List&lt;T&gt; fields and the untyped
            /// ArrayList of TableKeyState.Columns.
            /// </summary>
            public void Add(IList list, object item) { list.Add(item); }
            public bool MoveNext(IEnumerator enumerator) { return enumerator.MoveNext(); }
            public void Dispose(System.IDisposable disposable) { disposable.Dispose(); }
            public int Count(ICollection collection) { return collection.Count; }
            public object GetItem(IList list, int index) { return list[index]; }
            public IEnumerable<SchemaItem> ToEnumerable(List<SchemaItem> items) { return items; }
            /// <summary>
            /// string.Equals compares ordinally and is case-sensitive, and null equals only null.
            /// Differ is its negation, so Differ(null, "") is true, whereas Views.Strings.Compare
            /// treats null as empty.
            /// </summary>
            public bool AreEqual(string a, string b) { return string.Equals(a, b); }
            public bool Differ(string a, string b) { return !AreEqual(a, b); }
            /// <summary>
            /// Goes through FindByName, which returns the first attribute whose name matches
            /// exactly, or null. So "amount" does not find "Amount".
            /// </summary>
            public bool ContainsName(List<SchemaItem> attributes, string name) { return FindByName(attributes, name) != null; }
            public SchemaItem FindByName(List<SchemaItem> attributes, string name) { return attributes.Find(a => a.Name == name); }
        }

        private class ModelCalls {
            /// <summary>
            /// Reads the static Current field, which the caller must set before building. If it is
            /// null, FindEntity and GetEntities throw a NullReferenceException.
            /// </summary>
            public VCLib.Model GetModel() { return VCLib.Model.Current; }
            /// <summary>
            /// Returns the first entity with exactly this name, or null if none matches.
            /// </summary>
            public EntityDefinition FindEntity(VCLib.Model model, string name) { return model.Entities.Find(e => e.Name == name); }
            public List<EntityDefinition> GetEntities(VCLib.Model model) { return model.Entities; }
            /// <summary>
            /// Compares Base by reference, so only direct children are found. In a chain A ← B ← C,
            /// asking for A gives B but not C.
            /// </summary>
            public List<EntityDefinition> GetDerivedEntities(List<EntityDefinition> entities, EntityDefinition entity) { return entities.FindAll(e => e.Base == entity); }
            public bool IsTableEntity(EntityDefinition entity) { return entity.IsTable; }
            public EntityDefinition GetBaseEntity(EntityDefinition entity) { return entity.Base; }
            public EntityMapping GetMapping(EntityDefinition entity) { return entity.Mapping; }
            public RelationSpec GetTable(EntityMapping mapping) { return mapping.Table; }
            public ColumnDefinition GetIdAttribute(EntityDefinition entity) { return entity.IdAttribute; }
            public List<SchemaItem> GetAttributes(EntityDefinition entity) { return entity.Attributes; }
            public ItemMapping GetMapping(SchemaItem item) { return item.Mapping; }
            public RelationSpec GetTable(ItemMapping mapping) { return mapping.Table; }
            public RelationSpec GetRefTable(ItemMapping mapping) { return mapping.RefTable; }
            public string GetColumnName(ItemMapping mapping) { return mapping.ColumnName; }
            public bool IsExcluded(ItemMapping mapping) { return mapping.Excluded; }
            /// <summary>
            /// True for a null spec or a null or empty name, so callers can test a mapping before
            /// reading its parts. GetFullName joins owner and name: Owner "dbo" and Name "PERSONS"
            /// give "dbo.PERSONS", and a null owner gives ".PERSONS".
            /// </summary>
            public bool IsEmpty(RelationSpec table) { return table == null || string.IsNullOrEmpty(table.Name); }
            public string GetFullName(RelationSpec table) { return table.Owner + "." + table.Name; }
            public string GetTableName(RelationSpec table) { return table.Name; }
            public string GetOwner(RelationSpec table) { return table.Owner; }
            public string GetName(SchemaItem item) { return item.Name; }
            public string GetEntityName(EntityDefinition entity) { return entity.Name; }
            public bool IsIgnored(SchemaItem item) { return item.Ignored; }
            public bool IsPersistent(SchemaItem item) { return item.Persistent; }
            public bool IsInherited(SchemaItem item) { return item.Inherited; }
            public bool IsVirtual(SchemaItem item) { return item.Virtual; }
            public bool IsPrimaryKey(SchemaItem item) { return item.PrimaryKey; }
            /// <summary>
            /// ColumnDefinition, ForeignKeyColumn and ComputedColumn are sibling subclasses of
            /// SchemaItem, so an item passes at most one of these three type tests.
            /// </summary>
            public bool IsValueAttribute(SchemaItem item) { return item is ColumnDefinition; }
            public bool IsReference(SchemaItem item) { return item is ForeignKeyColumn; }
            public bool IsComputed(SchemaItem item) { return item is ComputedColumn; }
            public bool IsTypeAttribute(SchemaItem item) { return item.TypeAttribute; }
            public bool IsRequired(SchemaItem item) { return item.Required; }
            public string GetDataType(ColumnDefinition attribute) { return attribute.DataType; }
            public int GetLength(ColumnDefinition attribute) { return attribute.Length; }
            public int GetPrecision(ColumnDefinition attribute) { return attribute.Precision; }
            public int GetScale(ColumnDefinition attribute) { return attribute.Scale; }
            public bool IsIdentity(ColumnDefinition attribute) { return attribute.Identity; }
            public ForeignKeyColumn GetReference(ColumnDefinition attribute) { return attribute.Reference; }
            /// <summary>
            /// Reads Target.Name, so a reference with a null Target throws here. GetTargetEntity
            /// instead returns the entity itself.
            /// </summary>
            public string GetTarget(ForeignKeyColumn reference) { return reference.Target.Name; }
            public EntityDefinition GetTargetEntity(ForeignKeyColumn reference) { return reference.Target; }
            public EntityDefinition GetTargetEntity(ComputedColumn attribute) { return attribute.Target; }
            public EntityDefinition GetReferencedEntity(ForeignKeyColumn reference) { return reference.Target; }
            public ForeignKeyColumn GetSource(ComputedColumn attribute) { return attribute.Source; }
        }

        private class SchemaCalls {
            /// <summary>
            /// Both name and owner must match, ordinally. So dbo.PERSONS and another owner's
            /// PERSONS are separate tables.
            /// </summary>
            public TableSchema FindTable(SchemaNode node, RelationSpec table) { return node.Tables.Find(t => t.Name == table.Name && t.Owner == table.Owner); }

            /// <summary>
            /// Returns the existing entry or appends one with the spec's name and owner. Repeated
            /// calls for the same table therefore yield one TableSchema, and all changes to that
            /// table collect in it.
            /// </summary>
            public TableSchema GetOrAddTable(SchemaNode node, RelationSpec table) {
                TableSchema found = FindTable(node, table);
                if (found == null) {
                    found = new TableSchema { Name = table.Name, Owner = table.Owner };
                    node.Tables.Add(found);
                }
                return found;
            }

            public ColumnSchema FindColumn(TableSchema table, string name) { return table.Columns.Find(c => c.Name == name); }
            public string GetName(TableSchema table) { return table.Name; }
            public string GetOwner(TableSchema table) { return table.Owner; }
            public void SetNullable(ColumnSchema column, bool nullable) { column.Nullable = nullable; }
            public void SetLength(ColumnSchema column, string length) { column.Length = length; }
            public void SetPrecision(ColumnSchema column, string precision) { column.Precision = precision; }
            public void SetScale(ColumnSchema column, string scale) { column.Scale = scale; }
            /// <summary>
            /// Both lookups use the same test on different lists. They match referenced table,
            /// referenced column and column; Name and RefOwner are not compared.
            /// </summary>
            public ForeignKeyRelation FindForeignKey(TableSchema table, string refTable, string refColumn, string column) { return FindKey(table.ForeignKeys, refTable, refColumn, column); }
            public ForeignKeyRelation FindDroppedForeignKey(TableSchema table, string refTable, string refColumn, string column) { return FindKey(table.DroppedForeignKeys, refTable, refColumn, column); }

            static ForeignKeyRelation FindKey(List<ForeignKeyRelation> keys, string refTable, string refColumn, string column) {
                return keys.Find(k => k.RefTable == refTable && k.RefColumn == refColumn && k.Column == column);
            }

            public ForeignKeyInfo FindForeignKeyInfo(TableSchema table, ForeignKeyInfo info) {
                // Matches on name, referenced table and cascade flag. The Columns lists are not
                // compared.
                return table.ForeignKeyInfos.Find(i => i.Name == info.Name && i.ReferencedTable == info.ReferencedTable && i.Cascade == info.Cascade);
            }

            /// <summary>
            /// refTable comes first in the arguments but last in the name. For example, ("PERSONS",
            /// "DOCUMENTS", "AUTHOR_ID") gives "FK_DOCUMENTS_AUTHOR_ID_PERSONS", and
            /// BuildKeyName("DOCUMENTS", "AUTHOR_ID") gives "FK_DOCUMENTS_AUTHOR_ID".
            /// </summary>
            public string BuildForeignKeyName(string refTable, string table, string column) { return "FK_" + table + "_" + column + "_" + refTable; }
            public string BuildRelationName(string table, string column) { return "REL_" + table + "_" + column; }
            public string BuildKeyName(string table, string column) { return "FK_" + table + "_" + column; }
            /// <summary>
            /// For example, "PERSONS" gives "PK_PERSONS".
            /// </summary>
            public string BuildPrimaryKeyName(string table) { return "PK_" + table; }

            /// <summary>
            /// Serializes the container to text, then parses that text into a new XmlDocument, so
            /// callers get a DOM they can edit or save. A new XmlSerializer is built on each call.
            /// </summary>
            public XmlDocument ToXmlDocument(SchemaContainer container) {
                XmlDocument document = new XmlDocument();
                using (StringWriter writer = new StringWriter()) {
                    new XmlSerializer(typeof(SchemaContainer)).Serialize(writer, container);
                    document.LoadXml(writer.ToString());
                }
                return document;
            }
        }

        private class BuilderCalls {
            /// <summary>
            /// A nested class can call the outer class's private static methods, so each forwarder
            /// hands straight back to SchemaUpdateBuilder.
            /// </summary>
            public void Append(SchemaNode node, EntityDefinition entity) { AppendTableChanges(node, entity); }
            public void Append(SchemaNode node, SchemaItem item, DBStructure.AttributeUpdType kind) { AppendColumnChange(node, item, kind); }
            public void Apply(ColumnSchema column, ColumnDefinition attribute) { ApplyColumnSize(column, attribute); }
            /// <summary>
            /// The class qualifier is required. Unqualified, SetPrimaryKey would resolve to this
            /// method itself and recurse without end.
            /// </summary>
            public void SetPrimaryKey(TableSchema table, ColumnSchema column) { SchemaUpdateBuilder.SetPrimaryKey(table, column); }
            public void AddLinkedColumn(TableSchema table, string column, string referenced, bool cascade) { AddForeignKeyInfo(table, column, referenced, cascade); }
        }
    }
}
