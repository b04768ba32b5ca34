#region using ---------------------------------------------


#endregion

namespace DBStructure
{
  /// <summary>
  /// Each member names one kind of schema change a database update applies to a table or column.
  /// </summary>
  public enum AttributeUpdType
  {
    CreateTable,     // new table distributed, or reference filled
    AddAttribute,    // new attribute in not distrubuted class
    ConvertToRefTable,  // old table - newly computed references
    AlterAttribute, // e.g. tiny(1) bool -> int
    /// <summary>
    /// Used when a column remains in the database but its attribute no longer exists.
    /// </summary>
    DropAttribute,   // attribute does not exist more; must be eliminated in DB
  }



} // namespace DBStructure { ===========================
