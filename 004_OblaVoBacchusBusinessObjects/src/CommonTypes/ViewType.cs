namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// View types available in the views collection of an object
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// No type specified
        /// </summary>
        None,

        ListView,

        /// <summary>
        /// Calendar view for a month
        /// </summary>
        CalendarView,

        /// <summary>
        /// Monthly aggregate calendar grid
        /// </summary>
        YearLongCalendarGrid
    }
}
