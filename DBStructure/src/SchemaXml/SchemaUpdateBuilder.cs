/*
 * Builds XML descriptions of schema changes from an entity model. Each public builder makes a
 * SchemaContainer holding one SchemaNode, has writers reached through SingletonHolders fill that
 * node with tables, columns and keys, and turns the container into an XmlDocument. The table and
 * column routines work on a node passed in, fetching each table through GetOrAddTable on that
 * node, so several calls accumulate into one node. The update type decides which list of a
 * TableSchema receives a new column: Columns, AddedColumns, AlteredColumns, DroppedColumns or
 * RefTables. Private helpers size a column by its data type, set a single-column primary key and
 * record a foreign-key info entry.
 */
namespace SchemaXml {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using VCLib.Expressions;
    public static partial class SchemaUpdateBuilder {
        /// <summary>
        /// Builds the create-table XML for one entity found by name in the current model; whatever
        /// FindEntity returns is handed to TableChangeWriter.Append as it comes.
        /// </summary>
        public static System.Xml.XmlDocument BuildCreateTableXml(string entityName) {
            SchemaContainer container = new SchemaContainer();
            SchemaNode node = new SchemaNode();
            // The node is put into the container before it is filled; ToXmlDocument receives only
            // the container, so the node's content reaches the document through it.
            SingletonHolders.ListAccessor.Add(container.Nodes, node);
            SingletonHolders.TableChangeWriter.Append(node, SingletonHolders.ModelLookup.FindEntity(SingletonHolders.ModelAccessor.GetModel(), entityName));
            return SingletonHolders.DocumentWriter.ToXmlDocument(container);
        }
        
        /// <summary>
        /// Adds to node the table-level changes for an entity that passes IsTableEntity; any other
        /// entity adds nothing. There are three steps in order. The first gives a derived entity
        /// stored in its own table an id column that is both primary key and foreign key to the
        /// base table. The second writes the entity's own attributes. The third adds a type_ column
        /// when derived entities exist and the id lives in this table.
        /// </summary>
        public static void AppendTableChanges(SchemaNode node, EntityDefinition entity) {
            if (SingletonHolders.EntityAccessor.IsTableEntity(entity)) {
                ColumnDefinition idAttribute;
                TableSchema table;
                ColumnSchema idColumn;
                // The id/foreign-key column is considered only when there is a base entity and
                // this entity's table mapping is not empty. The Differ check then limits it to a
                // table whose full name differs from the base entity's. Example: base mapped to
                // dbo.A and derived to dbo.B gives B an id column linked to A; a derived entity
                // also mapped to dbo.A skips the block.
                if (((SingletonHolders.EntityAccessor.GetBaseEntity(entity) != null) 
                            && (SingletonHolders.RelationAccessor.IsEmpty(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity))) != true))) {
                    if (SingletonHolders.TextComparer.Differ(SingletonHolders.RelationAccessor.GetFullName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity))), SingletonHolders.RelationAccessor.GetFullName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(SingletonHolders.EntityAccessor.GetBaseEntity(entity)))))) {
                        idAttribute = SingletonHolders.KeyAccessor.GetIdAttribute(entity);
                        // The table is fetched only once the id column is known to be needed, so a
                        // derived entity sharing its base table does not get a table entry from
                        // this step.
                        table = SingletonHolders.TableFinder.GetOrAddTable(node, SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity)));
                        // Skipped when the table already holds a column with the id attribute's
                        // column name, so a second call on the same node adds neither the column,
                        // the key nor the foreign key again.
                        if ((SingletonHolders.TableAccessor.FindColumn(table, SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idAttribute))) == null)) {
                            // The third argument is false, the slot that elsewhere receives the
                            // not-required flag, so the id column is not nullable. ColumnSettings
                            // then applies the attribute's settings, and the column becomes the
                            // table's primary key before it is added.
                            idColumn = new ColumnSchema(SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idAttribute)), SingletonHolders.AttributeAccessor.GetDataType(idAttribute), false, null, false);
                            SingletonHolders.ColumnSettings.Apply(idColumn, idAttribute);
                            SingletonHolders.PrimaryKeyWriter.SetPrimaryKey(table, idColumn);
                            SingletonHolders.ListAccessor.Add(table.Columns, idColumn);
                            // The key links the derived table's id column to the same-named column
                            // in the base entity's table, using the table name and owner from the
                            // base mapping. Its name is built from the base table name, the
                            // derived table name and the column name.
                            SingletonHolders.ListAccessor.Add(table.ForeignKeys, new ForeignKeyRelation(SingletonHolders.NameBuilder.BuildForeignKeyName(SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(SingletonHolders.EntityAccessor.GetBaseEntity(entity)))), SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idAttribute))), SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(SingletonHolders.EntityAccessor.GetBaseEntity(entity)))), SingletonHolders.RelationAccessor.GetOwner(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(SingletonHolders.EntityAccessor.GetBaseEntity(entity)))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idAttribute)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idAttribute)), false));
                        }
                    }
                }
                // The enumerator is advanced through EnumerableHelper and disposed in finally, the
                // same shape a foreach gives.
                IEnumerator<SchemaItem> enumerator = SingletonHolders.EntityItems.GetAttributes(entity).GetEnumerator();
                try {
                    while (SingletonHolders.EnumerableHelper.MoveNext(enumerator)) {
                        SchemaItem item = enumerator.Current;
                        // An attribute whose name also appears among the base entity's attributes
                        // is skipped, since it belongs to the base table. With no base entity,
                        // every attribute is passed on, always with CreateTable as the update
                        // type.
                        if (((SingletonHolders.EntityAccessor.GetBaseEntity(entity) == null) 
                                    || (SingletonHolders.AttributeCollections.ContainsName(SingletonHolders.EntityItems.GetAttributes(SingletonHolders.EntityAccessor.GetBaseEntity(entity)), SingletonHolders.ItemAccessor.GetName(item)) != true))) {
                            SingletonHolders.ColumnChangeWriter.Append(node, item, DBStructure.AttributeUpdType.CreateTable);
                        }
                    }
                }
                finally {
                    // Disposal happens even when a writer throws mid-loop.
                    if ((enumerator != null)) {
                        SingletonHolders.EnumerableHelper.Dispose(enumerator);
                    }
                }
                // type_ is added only when at least one model entity derives from this one and the
                // entity's id attribute is mapped into this entity's own table, compared by full
                // name with AreEqual. A derived entity whose id sits in a base table therefore
                // gets no type_ column of its own.
                if (((SingletonHolders.ListAccessor.Count(SingletonHolders.EntityHierarchy.GetDerivedEntities(SingletonHolders.ModelAccessor.GetEntities(SingletonHolders.ModelAccessor.GetModel()), entity)) > 0) 
                            && SingletonHolders.TextComparer.AreEqual(SingletonHolders.RelationAccessor.GetFullName(SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(SingletonHolders.KeyAccessor.GetIdAttribute(entity)))), SingletonHolders.RelationAccessor.GetFullName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity)))))) {
                    TableSchema entityTable = SingletonHolders.TableFinder.GetOrAddTable(node, SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity)));
                    // An existing type_ column suppresses both the column and its foreign key, so
                    // repeated calls do not duplicate them.
                    if ((SingletonHolders.TableAccessor.FindColumn(entityTable, "type_") == null)) {
                        // The type_ column is int and not nullable. Its foreign key points at
                        // EntityID of T_ENTITIES under owner VCLib, exactly as the literals give
                        // them, and is named from T_ENTITIES, this table and type_.
                        ColumnSchema typeColumn = new ColumnSchema("type_", "int", false, null, false);
                        SingletonHolders.ListAccessor.Add(entityTable.Columns, typeColumn);
                        SingletonHolders.ListAccessor.Add(entityTable.ForeignKeys, new ForeignKeyRelation(SingletonHolders.NameBuilder.BuildForeignKeyName("T_ENTITIES", SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(entity))), "type_"), "T_ENTITIES", "VCLib", "EntityID", "type_", false));
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds XML for one attribute change. The entity is looked up by name, the attribute is
        /// found by name among its attributes, and both go to ColumnChangeWriter with updateType.
        /// Unlike BuildCreateTableXml, the node is constructed with an empty string.
        /// </summary>
        public static System.Xml.XmlDocument BuildSingleUpdateXml(string entityName, string attributeName, DBStructure.AttributeUpdType updateType) {
            SchemaContainer container = new SchemaContainer();
            SchemaNode node = new SchemaNode(string.Empty);
            // As in the other builders, the node is registered with the container before the
            // writer fills it.
            SingletonHolders.ListAccessor.Add(container.Nodes, node);
            SingletonHolders.ColumnChangeWriter.Append(node, SingletonHolders.AttributeCollections.FindByName(SingletonHolders.EntityItems.GetAttributes(SingletonHolders.ModelLookup.FindEntity(SingletonHolders.ModelAccessor.GetModel(), entityName)), attributeName), updateType);
            return SingletonHolders.DocumentWriter.ToXmlDocument(container);
        }
        
        /// <summary>
        /// Works like BuildSingleUpdateXml for several attribute names, writing every change into
        /// the same node so that one document carries them all. The entity is looked up again for
        /// each name. An empty sequence yields a container with one empty node, and a null
        /// attributeNames throws NullReferenceException at GetEnumerator.
        /// </summary>
        public static System.Xml.XmlDocument BuildMultiUpdateXml(string entityName, System.Collections.Generic.IEnumerable<string> attributeNames, DBStructure.AttributeUpdType updateType) {
            SchemaContainer container = new SchemaContainer();
            SchemaNode node = new SchemaNode(string.Empty);
            SingletonHolders.ListAccessor.Add(container.Nodes, node);
            IEnumerator<string> enumerator = attributeNames.GetEnumerator();
            try {
                while (SingletonHolders.EnumerableHelper.MoveNext(enumerator)) {
                    string attributeName = enumerator.Current;
                    SingletonHolders.ColumnChangeWriter.Append(node, SingletonHolders.AttributeCollections.FindByName(SingletonHolders.EntityItems.GetAttributes(SingletonHolders.ModelLookup.FindEntity(SingletonHolders.ModelAccessor.GetModel(), entityName)), attributeName), updateType);
                }
            }
            finally {
                if ((enumerator != null)) {
                    SingletonHolders.EnumerableHelper.Dispose(enumerator);
                }
            }
            // Reached only after the enumerator is disposed; the document reflects every name the
            // loop handled.
            return SingletonHolders.DocumentWriter.ToXmlDocument(container);
        }
        
        /// <summary>
        /// Turns one model item into column changes on node, according to updateType, and ignored
        /// items produce nothing. An item that is persistent, not inherited and not virtual, whose
        /// mapping is not excluded and whose mapped table is not empty, is handled as a value
        /// attribute, a reference or a type attribute. Otherwise, only a computed item under
        /// AddAttribute is handled, as a linked column on its source's table.
        /// </summary>
        public static void AppendColumnChange(SchemaNode node, SchemaItem item, DBStructure.AttributeUpdType updateType) {
            if ((SingletonHolders.ItemAccessor.IsIgnored(item) != true)) {
                if (((SingletonHolders.ItemAccessor.IsPersistent(item) == true) 
                            && ((SingletonHolders.ItemAccessor.IsInherited(item) != true) 
                            && ((SingletonHolders.ItemAccessor.IsVirtual(item) != true) 
                            && ((SingletonHolders.MappingInfo.IsExcluded(SingletonHolders.ItemAccessor.GetMapping(item)) != true) 
                            && (SingletonHolders.RelationAccessor.IsEmpty(SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(item))) != true)))))) {
                    // att_exists records whether the table already has a column with the item's
                    // column name. Value and type attributes are written only when it is false,
                    // while references still get their foreign key when it is true.
                    TableSchema table = SingletonHolders.TableFinder.GetOrAddTable(node, SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(item)));
                    bool att_exists = (SingletonHolders.TableAccessor.FindColumn(table, SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(item))) != null);
                    if (((SingletonHolders.ItemAccessor.IsValueAttribute(item) == true) 
                                && (att_exists != true))) {
                        // The direct cast relies on IsValueAttribute items being ColumnDefinition;
                        // any other type throws InvalidCastException here.
                        ColumnDefinition att = ((ColumnDefinition)(item));
                        // With a mapped RefTable, values go to a lookup table with Id and Value
                        // columns, and the main table keeps an int column pointing at it. Only
                        // CreateTable, AddAttribute and ConvertToRefTable act on this; other
                        // update types add nothing for such an attribute.
                        if ((SingletonHolders.MappingInfo.GetRefTable(SingletonHolders.ItemAccessor.GetMapping(item)) != null)) {
                            if (((updateType == DBStructure.AttributeUpdType.CreateTable) 
                                        || ((updateType == DBStructure.AttributeUpdType.AddAttribute) 
                                        || (updateType == DBStructure.AttributeUpdType.ConvertToRefTable)))) {
                                // The lookup table is created only when FindTable does not find it
                                // on the node, so several attributes sharing one RefTable produce
                                // its Id and Value columns once. The Value column takes the
                                // attribute's data type and settings, but it is used only when the
                                // table is new.
                                TableSchema lookupTable = SingletonHolders.TableFinder.FindTable(node, SingletonHolders.MappingInfo.GetRefTable(SingletonHolders.ItemAccessor.GetMapping(item)));
                                ColumnSchema valueColumn = new ColumnSchema("Value", SingletonHolders.AttributeAccessor.GetDataType(att), false, null, false);
                                SingletonHolders.ColumnSettings.Apply(valueColumn, att);
                                ColumnSchema col;
                                if ((lookupTable == null)) {
                                    lookupTable = SingletonHolders.TableFinder.GetOrAddTable(node, SingletonHolders.MappingInfo.GetRefTable(SingletonHolders.ItemAccessor.GetMapping(item)));
                                    // Id is int and not nullable, with a final flag of true that
                                    // no other column in this file gets. It becomes the lookup
                                    // table's primary key after both columns are added.
                                    ColumnSchema lookupIdColumn = new ColumnSchema("Id", "int", false, null, true);
                                    SingletonHolders.ListAccessor.Add(lookupTable.Columns, lookupIdColumn);
                                    SingletonHolders.ListAccessor.Add(lookupTable.Columns, valueColumn);
                                    SingletonHolders.PrimaryKeyWriter.SetPrimaryKey(lookupTable, lookupIdColumn);
                                }
                                // The main-table column is int whatever the attribute's own type,
                                // because it holds the lookup Id; it is nullable when the item is
                                // not required.
                                col = new ColumnSchema(SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(item)), "int", (SingletonHolders.ItemAccessor.IsRequired(item) != true), null, false);
                                // CreateTable puts the column in Columns and AddAttribute in
                                // AddedColumns. ConvertToRefTable instead wraps it in a
                                // RefTableLink named after the lookup table and adds that to
                                // RefTables.
                                if ((updateType == DBStructure.AttributeUpdType.CreateTable)) {
                                    SingletonHolders.ListAccessor.Add(table.Columns, col);
                                }
                                else if ((updateType == DBStructure.AttributeUpdType.AddAttribute)) {
                                    SingletonHolders.ListAccessor.Add(table.AddedColumns, col);
                                }
                                else if ((updateType == DBStructure.AttributeUpdType.ConvertToRefTable)) {
                                    RefTableLink reftable = new RefTableLink();
                                    reftable.Name = SingletonHolders.TableAccessor.GetName(lookupTable);
                                    reftable.Column = col;
                                    SingletonHolders.ListAccessor.Add(table.RefTables, reftable);
                                }
                                // In all three cases a foreign key from col to the lookup table's
                                // Id is added, and return skips the remaining branches. Example:
                                // attribute column color with RefTable Colors under CreateTable
                                // yields Colors(Id, Value), an int color column in Columns and a
                                // key from color to Colors.Id.
                                SingletonHolders.ListAccessor.Add(table.ForeignKeys, new ForeignKeyRelation(SingletonHolders.NameBuilder.BuildForeignKeyName(SingletonHolders.TableAccessor.GetName(lookupTable), SingletonHolders.TableAccessor.GetName(table), col.Name), SingletonHolders.TableAccessor.GetName(lookupTable), SingletonHolders.TableAccessor.GetOwner(lookupTable), "Id", col.Name, false));
                                return;
                            }
                        }
                        else {
                            // A plain value column takes the attribute's data type, is nullable
                            // when the item is not required, and receives updateType and the
                            // IsIdentity result as its last arguments.
                            ColumnSchema col = new ColumnSchema(SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(item)), SingletonHolders.AttributeAccessor.GetDataType(att), (SingletonHolders.ItemAccessor.IsRequired(item) != true), null, updateType, SingletonHolders.AttributeAccessor.IsIdentity(att));
                            SingletonHolders.ColumnSettings.Apply(col, att);
                            // A primary-key item is made non-nullable regardless of IsRequired and
                            // becomes the table's key.
                            if ((SingletonHolders.ItemAccessor.IsPrimaryKey(item) == true)) {
                                SingletonHolders.ColumnWriter.SetNullable(col, false);
                                SingletonHolders.PrimaryKeyWriter.SetPrimaryKey(table, col);
                            }
                            // When the attribute carries a reference, the column gets a
                            // ColumnRelation, named from the table and column names, that points
                            // at the reference's target.
                            if ((SingletonHolders.AttributeAccessor.GetReference(att) != null)) {
                                col.Relation = new ColumnRelation(SingletonHolders.NameBuilder.BuildRelationName(SingletonHolders.TableAccessor.GetName(table), col.Name), SingletonHolders.ReferenceAccessor.GetTarget(SingletonHolders.AttributeAccessor.GetReference(att)));
                            }
                            // The update type picks Columns, AddedColumns, AlteredColumns or
                            // DroppedColumns. ConvertToRefTable and any other value match none of
                            // them, so the column built above is not stored.
                            if ((updateType == DBStructure.AttributeUpdType.CreateTable)) {
                                SingletonHolders.ListAccessor.Add(table.Columns, col);
                                return;
                            }
                            else if ((updateType == DBStructure.AttributeUpdType.AddAttribute)) {
                                SingletonHolders.ListAccessor.Add(table.AddedColumns, col);
                                return;
                            }
                            else if ((updateType == DBStructure.AttributeUpdType.AlterAttribute)) {
                                SingletonHolders.ListAccessor.Add(table.AlteredColumns, col);
                                return;
                            }
                            else if ((updateType == DBStructure.AttributeUpdType.DropAttribute)) {
                                SingletonHolders.ListAccessor.Add(table.DroppedColumns, col);
                                return;
                            }
                        }
                    }
                    else if ((SingletonHolders.ItemAccessor.IsReference(item) == true)) {
                        // AlterAttribute is absent from this list, so altering a reference adds
                        // nothing.
                        if (((((updateType == DBStructure.AttributeUpdType.CreateTable) 
                                    || (updateType == DBStructure.AttributeUpdType.AddAttribute)) 
                                    || (updateType == DBStructure.AttributeUpdType.ConvertToRefTable)) 
                                    || (updateType == DBStructure.AttributeUpdType.DropAttribute))) {
                            // The cast relies on IsReference items being ForeignKeyColumn. The
                            // reference column copies the data type and settings of the target
                            // entity's id attribute so that it matches the key it points at, and
                            // ref_table is the target entity's mapped table.
                            ForeignKeyColumn reference = ((ForeignKeyColumn)(item));
                            ColumnDefinition idatt = SingletonHolders.KeyAccessor.GetIdAttribute(SingletonHolders.ReferenceAccessor.GetTargetEntity(reference));
                            RelationSpec ref_table = SingletonHolders.MappingAccessor.GetTable(SingletonHolders.EntityMappingAccessor.GetMapping(SingletonHolders.ReferenceAccessor.GetTargetEntity(reference)));
                            // The column is added only when absent. ConvertToRefTable matches none
                            // of the list branches, so for it only the key step below can take
                            // effect.
                            if ((att_exists != true)) {
                                ColumnSchema col = new ColumnSchema(SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(item)), SingletonHolders.AttributeAccessor.GetDataType(idatt), (SingletonHolders.ItemAccessor.IsRequired(item) != true), null, updateType, false);
                                SingletonHolders.ColumnSettings.Apply(col, idatt);
                                if ((updateType == DBStructure.AttributeUpdType.CreateTable)) {
                                    SingletonHolders.ListAccessor.Add(table.Columns, col);
                                }
                                else if ((updateType == DBStructure.AttributeUpdType.AddAttribute)) {
                                    SingletonHolders.ListAccessor.Add(table.AddedColumns, col);
                                }
                                else if ((updateType == DBStructure.AttributeUpdType.DropAttribute)) {
                                    SingletonHolders.ListAccessor.Add(table.DroppedColumns, col);
                                }
                            }
                            // DropAttribute records a dropped foreign key, and the other three
                            // types record an added one. Each is skipped when the target's table
                            // mapping is empty or a key with the same target table, target id
                            // column and reference column is already listed. The trailing flag is
                            // true only for the dropped entry.
                            if ((updateType == DBStructure.AttributeUpdType.DropAttribute)) {
                                if (((SingletonHolders.RelationAccessor.IsEmpty(ref_table) != true) 
                                            && (SingletonHolders.KeyFinder.FindDroppedForeignKey(table, SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idatt)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference))) == null))) {
                                    SingletonHolders.ListAccessor.Add(table.DroppedForeignKeys, new ForeignKeyRelation(SingletonHolders.NameBuilder.BuildForeignKeyName(SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(reference))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference))), SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.RelationAccessor.GetOwner(ref_table), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idatt)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference)), true));
                                }
                            }
                            else if (((SingletonHolders.RelationAccessor.IsEmpty(ref_table) != true) 
                                        && (SingletonHolders.KeyFinder.FindForeignKey(table, SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idatt)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference))) == null))) {
                                SingletonHolders.ListAccessor.Add(table.ForeignKeys, new ForeignKeyRelation(SingletonHolders.NameBuilder.BuildForeignKeyName(SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.RelationAccessor.GetTableName(SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(reference))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference))), SingletonHolders.RelationAccessor.GetTableName(ref_table), SingletonHolders.RelationAccessor.GetOwner(ref_table), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(idatt)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference)), false));
                            }
                            // On CreateTable, the target entity's attributes are scanned for a
                            // computed column whose source has this reference's name and whose
                            // target entity has the referenced entity's name. The first match
                            // registers a linked column from this reference's column to the
                            // referenced entity's id column, nullable when the item is not
                            // required, and ends the method.
                            if ((updateType == DBStructure.AttributeUpdType.CreateTable)) {
                                foreach (SchemaItem att in SingletonHolders.EnumerableHelper.ToEnumerable(SingletonHolders.EntityItems.GetAttributes(SingletonHolders.ReferenceAccessor.GetTargetEntity(reference)))) {
                                    if (((SingletonHolders.ItemAccessor.IsComputed(att) == true) 
                                                && ((SingletonHolders.TextComparer.AreEqual(SingletonHolders.ItemAccessor.GetName(SingletonHolders.ComputedAccessor.GetSource(((ComputedColumn)(att)))), SingletonHolders.ItemAccessor.GetName(reference)) == true) 
                                                && (SingletonHolders.TextComparer.AreEqual(SingletonHolders.EntityAccessor.GetEntityName(SingletonHolders.ReferenceAccessor.GetTargetEntity(((ComputedColumn)(att)))), SingletonHolders.EntityAccessor.GetEntityName(SingletonHolders.ReferenceTarget.GetReferencedEntity(reference))) == true)))) {
                                        SingletonHolders.LinkedColumnWriter.AddLinkedColumn(table, SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(reference)), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(SingletonHolders.KeyAccessor.GetIdAttribute(SingletonHolders.ReferenceTarget.GetReferencedEntity(reference)))), (SingletonHolders.ItemAccessor.IsRequired(item) != true));
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else if (((SingletonHolders.ItemAccessor.IsTypeAttribute(item) == true) 
                                && (att_exists != true))) {
                        // A type attribute becomes an int column, nullable when not required, with
                        // a final flag of false. Only CreateTable, AddAttribute and DropAttribute
                        // place it; other update types leave it out.
                        ColumnSchema col = new ColumnSchema(SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(item)), "int", (SingletonHolders.ItemAccessor.IsRequired(item) != true), null, updateType, false);
                        if ((updateType == DBStructure.AttributeUpdType.CreateTable)) {
                            SingletonHolders.ListAccessor.Add(table.Columns, col);
                            return;
                        }
                        else if ((updateType == DBStructure.AttributeUpdType.AddAttribute)) {
                            SingletonHolders.ListAccessor.Add(table.AddedColumns, col);
                            return;
                        }
                        else if ((updateType == DBStructure.AttributeUpdType.DropAttribute)) {
                            SingletonHolders.ListAccessor.Add(table.DroppedColumns, col);
                            return;
                        }
                    }
                }
                else if (((SingletonHolders.ItemAccessor.IsComputed(item) == true) 
                            && (updateType == DBStructure.AttributeUpdType.AddAttribute))) {
                    // Computed items reach this point only when the persistence conditions above
                    // fail and the type is AddAttribute. The as cast with its null check skips
                    // items that are not ComputedColumn. The linked column goes on the table of
                    // the computed column's source and pairs the source's column with the
                    // referenced entity's id column, nullable when the source is not required.
                    ComputedColumn computed = (item as ComputedColumn);
                    if ((computed != null)) {
                        SingletonHolders.LinkedColumnWriter.AddLinkedColumn(SingletonHolders.TableFinder.GetOrAddTable(node, SingletonHolders.MappingInfo.GetTable(SingletonHolders.ItemAccessor.GetMapping(SingletonHolders.ComputedAccessor.GetSource(computed)))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(SingletonHolders.ComputedAccessor.GetSource(computed))), SingletonHolders.MappingInfo.GetColumnName(SingletonHolders.ItemAccessor.GetMapping(SingletonHolders.KeyAccessor.GetIdAttribute(SingletonHolders.ReferenceTarget.GetReferencedEntity(SingletonHolders.ComputedAccessor.GetSource(computed))))), (SingletonHolders.ItemAccessor.IsRequired(SingletonHolders.ComputedAccessor.GetSource(computed)) != true));
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets size facets from the data type. varchar, string and char get a length, 255 when the
        /// attribute reports -1. decimal and float get a precision and scale, 31 and 10 for -1, and
        /// all values are stored as strings. Example: decimal with precision 18 and scale -1 gives
        /// "18" and "10". Any other type is left untouched.
        /// </summary>
        private static void ApplyColumnSize(ColumnSchema column, ColumnDefinition attribute) {
            if (((SingletonHolders.TextComparer.AreEqual(SingletonHolders.AttributeAccessor.GetDataType(attribute), "varchar") 
                        || SingletonHolders.TextComparer.AreEqual(SingletonHolders.AttributeAccessor.GetDataType(attribute), "string")) 
                        || SingletonHolders.TextComparer.AreEqual(SingletonHolders.AttributeAccessor.GetDataType(attribute), "char"))) {
                SingletonHolders.ColumnWriter.SetLength(column, ((SingletonHolders.AttributeAccessor.GetLength(attribute) == -1) 
                                ? "255" : SingletonHolders.AttributeAccessor.GetLength(attribute).ToString()));
            }
            else {
                if ((SingletonHolders.TextComparer.AreEqual(SingletonHolders.AttributeAccessor.GetDataType(attribute), "decimal") 
                            || SingletonHolders.TextComparer.AreEqual(SingletonHolders.AttributeAccessor.GetDataType(attribute), "float"))) {
                    SingletonHolders.ColumnWriter.SetPrecision(column, ((SingletonHolders.AttributeAccessor.GetPrecision(attribute) == -1) 
                                    ? "31" : SingletonHolders.AttributeAccessor.GetPrecision(attribute).ToString()));
                    SingletonHolders.ColumnWriter.SetScale(column, ((SingletonHolders.AttributeAccessor.GetScale(attribute) == -1) 
                                    ? "10" : SingletonHolders.AttributeAccessor.GetScale(attribute).ToString()));
                }
            }
        }
        
        /// <summary>
        /// Creates the primary key on first use with KeyType 1. It rebuilds the key's name and
        /// column list only when the list is not exactly one entry with this column's name. Calling
        /// it twice with the same column leaves the key unchanged. Calling it with another column
        /// replaces the first one instead of forming a composite key.
        /// </summary>
        private static void SetPrimaryKey(TableSchema table, ColumnSchema column) {
            if ((table.PrimaryKey == null)) {
                table.PrimaryKey = new TableKeyState();
                table.PrimaryKey.KeyType = 1;
            }
            // The short-circuiting || reads entry 0 only when the count is exactly 1, so the index
            // and the KeyEntry cast never meet an empty list.
            if (((SingletonHolders.ListAccessor.Count(table.PrimaryKey.Columns) != 1) 
                        || SingletonHolders.TextComparer.Differ(((KeyEntry)(SingletonHolders.ListAccessor.GetItem(table.PrimaryKey.Columns, 0))).Name, column.Name))) {
                table.PrimaryKey.Name = SingletonHolders.NameBuilder.BuildPrimaryKeyName(SingletonHolders.TableAccessor.GetName(table));
                // A fresh one-slot list is assigned instead of clearing the old one, so any
                // reference to the previous list keeps its former entries.
                table.PrimaryKey.Columns = new System.Collections.ArrayList(1);
                KeyEntry entry = new KeyEntry();
                entry.Name = column.Name;
                SingletonHolders.ListAccessor.Add(table.PrimaryKey.Columns, entry);
            }
        }
        
        /// <summary>
        /// Builds a one-column ForeignKeyInfo whose name comes from the table and column names and
        /// which carries the referenced table and the cascade flag.
        /// </summary>
        private static void AddForeignKeyInfo(TableSchema table, string columnName, string referencedTable, bool cascade) {
            ForeignKeyInfo info = new ForeignKeyInfo();
            KeyEntry entry = new KeyEntry();
            entry.Name = columnName;
            SingletonHolders.ListAccessor.Add(info.Columns, entry);
            info.Name = SingletonHolders.NameBuilder.BuildKeyName(SingletonHolders.TableAccessor.GetName(table), columnName);
            info.ReferencedTable = referencedTable;
            info.Cascade = cascade;
            // The entry is added only when FindForeignKeyInfo finds no match for it on the table,
            // so repeated calls with the same column and target do not duplicate it.
            if ((SingletonHolders.KeyFinder.FindForeignKeyInfo(table, info) == null)) {
                SingletonHolders.ListAccessor.Add(table.ForeignKeyInfos, info);
            }
        }
    }
}
