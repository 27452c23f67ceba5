/*
 * Three reference levels with explicit int values 0, 1 and 2.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    public enum SupplierRefStatus : int
    {
        NoRefs = 0,
        HasRefs = 1,
        HasRefsAndActions = 2
    }
}
