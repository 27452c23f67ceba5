namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
    /// <summary>
    /// Defines the possible sort options for a Classification List
    /// </summary>
    public enum ClassificationListSortType
    {
        /// <summary>
        /// Sort by code value
        /// </summary>
        Code = 1,

        /// <summary>
        /// Sort by classification/name value
        /// </summary>
        Classification = 2,

        /// <summary>
        /// Sort based on the manual given values
        /// </summary>
        Manual = 3
    }
}
