namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// Date used when fetching attendees.
    /// </summary>
    public enum AttendeeFetchDate : int
    {
        /// <summary>
        /// Zero means no date filter applies.
        /// </summary>
        None = 0,
        Renewable = 1,
        Targeted = 2,
    }
}
