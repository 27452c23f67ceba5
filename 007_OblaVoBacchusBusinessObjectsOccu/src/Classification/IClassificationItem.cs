namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
    /// <summary>
    /// Object defines the base properties of a Classification Item
    /// </summary>
    public interface IClassificationItem
    {
        /// <summary>
        /// Item ID being Wrapped
        /// </summary>
        int ItemID { get; }

        /// <summary>
        /// Details of what List Name the item exists in
        /// </summary>
        string ListName { get; }

        /// <summary>
        /// Name of the item
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// List code of the item
        /// </summary>
        string Code { get; }
    }
}
