// Stand-in for the maker's metamodel library VCLib, which can't be had: the current model and
// the entity definitions that the schema-update builder reads, as plain public fields.
namespace VCLib
{
    using System.Collections.Generic;
    using VCLib.Expressions;

    public class Model
    {
        /// <summary>The model the application works with; the caller sets it.</summary>
        public static Model Current;

        public List<EntityDefinition> Entities = new List<EntityDefinition>();
    }
}

namespace VCLib.Expressions
{
    using System.Collections.Generic;

    /// <summary>A table spec: a table name and its owner (schema).</summary>
    public class RelationSpec
    {
        public string Name;
        public string Owner;
    }

    public class EntityMapping
    {
        public RelationSpec Table;
    }

    public class EntityDefinition
    {
        public string Name;
        public EntityDefinition Base;
        public bool IsTable = true;
        public EntityMapping Mapping = new EntityMapping();
        public ColumnDefinition IdAttribute;
        public List<SchemaItem> Attributes = new List<SchemaItem>();
    }

    public class ItemMapping
    {
        public RelationSpec Table;
        /// <summary>The lookup table that holds the values, or null.</summary>
        public RelationSpec RefTable;
        public string ColumnName;
        public bool Excluded;
    }

    public class SchemaItem
    {
        public string Name;
        public ItemMapping Mapping = new ItemMapping();
        public bool Ignored;
        public bool Persistent = true;
        public bool Inherited;
        public bool Virtual;
        public bool PrimaryKey;
        public bool Required;
        public bool TypeAttribute;
    }

    /// <summary>A value attribute; -1 leaves a size unset.</summary>
    public class ColumnDefinition : SchemaItem
    {
        public string DataType;
        public int Length = -1;
        public int Precision = -1;
        public int Scale = -1;
        public bool Identity;
        public ForeignKeyColumn Reference;
    }

    /// <summary>A reference to another entity.</summary>
    public class ForeignKeyColumn : SchemaItem
    {
        public EntityDefinition Target;
    }

    /// <summary>An attribute computed through a reference.</summary>
    public class ComputedColumn : SchemaItem
    {
        public ForeignKeyColumn Source;
        public EntityDefinition Target;
    }
}
