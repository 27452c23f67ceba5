/*
 * Read-only person record: identity, user, job and email details, plus the linked department,
 * customer and supplier, each exposed through its own interface.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IROPerson
	{
		int               ID			        { get; }
		bool              IsUser			{ get; }
		string            Title			{ get; }
		string            Number			{ get; }
		string            Name			{ get; }
		string            JobTitle		{ get; }
		bool              IsArchived		{ get; }
		string            PrimaryEmail		{ get; }
		string            UserName		{ get; }
		string            UserPrincipleName	{ get; }
		IDepartment       Department		{ get; }
		ICustomer         Customer		{ get; }
		ISupplier         Supplier		{ get; }	
	}
}
