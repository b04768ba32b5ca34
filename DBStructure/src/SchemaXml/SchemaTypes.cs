/*
 * Plain classes that XmlSerializer writes as a schema-update document. A SchemaContainer holds
 * nodes, and each node holds tables. Each table keeps its columns, foreign keys, lookup-table
 * links and primary key in separate lists. Public fields and parameterless constructors are what
 * XmlSerializer needs to write and read these types. Every list starts empty rather than null, so
 * builders can add to it without a check.
 */
namespace SchemaXml {
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>The root of a schema-update document: its nodes of table changes.</summary>
    public class SchemaContainer {
        public List<SchemaNode> Nodes = new List<SchemaNode>();
    }

    public class SchemaNode {
        public string Name;
        public List<TableSchema> Tables = new List<TableSchema>();

        /// <summary>
        /// XmlSerializer needs this constructor to read a node back. Name stays null until the
        /// reader sets it.
        /// </summary>
        public SchemaNode() {
        }

        public SchemaNode(string name) {
            Name = name;
        }
    }

    /// <summary>A table and the changes to it, each kind of change in its own list.</summary>
    public class TableSchema {
        public string Name;
        public string Owner;
        public List<ColumnSchema> Columns = new List<ColumnSchema>();
        public List<ColumnSchema> AddedColumns = new List<ColumnSchema>();
        public List<ColumnSchema> AlteredColumns = new List<ColumnSchema>();
        public List<ColumnSchema> DroppedColumns = new List<ColumnSchema>();
        public List<ForeignKeyRelation> ForeignKeys = new List<ForeignKeyRelation>();
        public List<ForeignKeyRelation> DroppedForeignKeys = new List<ForeignKeyRelation>();
        public List<RefTableLink> RefTables = new List<RefTableLink>();
        public List<ForeignKeyInfo> ForeignKeyInfos = new List<ForeignKeyInfo>();
        /// <summary>
        /// Null until a key is set. XmlSerializer writes no element for a null field, so a table
        /// without a key gets no key element.
        /// </summary>
        public TableKeyState PrimaryKey;
    }

    public class ColumnSchema {
        public string Name;
        public string DataType;
        public bool Nullable;
        public string Default;
        public DBStructure.AttributeUpdType UpdateType;
        public bool Identity;
        /// <summary>
        /// Sizes are held as strings, so a size that stays null is left out of the XML rather than
        /// written as a number.
        /// </summary>
        public string Length;
        public string Precision;
        public string Scale;
        public ColumnRelation Relation;

        public ColumnSchema() {
        }

        /// <summary>
        /// Defaults UpdateType to CreateTable. For example, new ColumnSchema("ID", "int", false,
        /// null, true) gets UpdateType CreateTable and Identity true.
        /// </summary>
        public ColumnSchema(string name, string dataType, bool nullable, string defaultValue, bool identity)
            : this(name, dataType, nullable, defaultValue, DBStructure.AttributeUpdType.CreateTable, identity) {
        }

        public ColumnSchema(string name, string dataType, bool nullable, string defaultValue, DBStructure.AttributeUpdType updateType, bool identity) {
            Name = name;
            DataType = dataType;
            Nullable = nullable;
            Default = defaultValue;
            UpdateType = updateType;
            Identity = identity;
        }
    }

    public class ColumnRelation {
        public string Name;
        public string Target;

        public ColumnRelation() {
        }

        public ColumnRelation(string name, string target) {
            Name = name;
            Target = target;
        }
    }

    public class ForeignKeyRelation {
        public string Name;
        public string RefTable;
        public string RefOwner;
        public string RefColumn;
        public string Column;
        public bool Drop;

        public ForeignKeyRelation() {
        }

        public ForeignKeyRelation(string name, string refTable, string refOwner, string refColumn, string column, bool drop) {
            Name = name;
            RefTable = refTable;
            RefOwner = refOwner;
            RefColumn = refColumn;
            Column = column;
            Drop = drop;
        }
    }

    /// <summary>A lookup table that an existing column's values move into.</summary>
    public class RefTableLink {
        public string Name;
        public ColumnSchema Column;
    }

    public class TableKeyState {
        public string Name;
        public int KeyType;
        /// <summary>
        /// An ArrayList declares no item type. This attribute tells XmlSerializer that its items
        /// are KeyEntry objects; without it, serializing a KeyEntry in the list fails.
        /// </summary>
        [XmlArrayItem(typeof(KeyEntry))]
        public ArrayList Columns = new ArrayList();
    }

    public class KeyEntry {
        public string Name;
    }

    public class ForeignKeyInfo {
        public string Name;
        /// <summary>
        /// A typed list, so XmlSerializer needs no item attribute here, unlike
        /// TableKeyState.Columns.
        /// </summary>
        public List<KeyEntry> Columns = new List<KeyEntry>();
        public string ReferencedTable;
        public bool Cascade;
    }
}
