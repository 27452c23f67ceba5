/*
 * Result values telling whether a customer has references or has none.
 */
namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	public enum CustomerRefStatus
	{
		HasRefs,
		NoRefs
    }
}
