namespace OblaVo.Bacchus.Core.Utilities
{
    /// <summary>
    /// Finds the ID of a reference list item from its text, for a caller setting data fields by
    /// name (handed in by the importing program).
    /// </summary>
    public interface IReferenceListItemResolver
    {
        /// <returns>The item's ID, or a negative value when no item matches.</returns>
        int GetItemID(int listID, string fieldName, string value, string columnName);
    }
}
