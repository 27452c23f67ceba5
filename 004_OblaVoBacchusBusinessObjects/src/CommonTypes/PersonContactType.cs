namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// Defines the kind of a person contact
    /// </summary>
    public enum PersonContactType
    {
        /// <summary>
        /// Employee type contact
        /// </summary>
        Employee = 0,

        /// <summary>
        /// Customer type contact
        /// </summary>
        Customer,

        /// <summary>
        /// Supplier type contact
        /// </summary>
        Supplier
    }
}
