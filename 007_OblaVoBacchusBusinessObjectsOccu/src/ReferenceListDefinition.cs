namespace OblaVo.Bacchus.Core.Utilities
{
    /// <summary>
    /// List definitions the product ships; the six system tables (Person, Asset, Customer, Supplier,
    /// Country, Department) come first and Occurrence last, so user-defined reference lists have
    /// higher IDs.
    /// </summary>
    public enum ReferenceListDefinition
    {
        Occurrence = 7
    }
}
