/*
 * Labels a supplier from raw SQL that reads Name from ySupplier for the stored id. The leaf query
 * is the same text as the root query.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class SupplierFriendlyNameFetcher : FriendlyNameFetcher
	{
		protected int mSupplierId;

		#region Constructor
		
		
		public SupplierFriendlyNameFetcher(int supplierId)
		{
			mSupplierId = supplierId;
		}

		protected override string RootIdentifierSql
		{
			get
			{
				return string.Format("SELECT [Name] FROM [ySupplier] WHERE [ID] = {0}", mSupplierId);
			}
		}

		protected override string LeafIdentifierSql
		{
			get
			{
				// doesn't apply to Supplier
				return RootIdentifierSql;
			}
		}
		
		#endregion
		
	}
}
