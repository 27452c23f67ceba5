using System;
using System.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// Read-only business class which determines whether the supplier passed
	/// to it by ID has any dependent documents.
	/// </summary>
	public class SupplierRefStatusRO : BacchusReadOnlyBase
    {
		#region Business Properties and Methods

        /// <summary>
        /// This stays at the enum's default value until a fetch sets it.
        /// </summary>
        private SupplierRefStatus mSupplierRefStatus;

        public SupplierRefStatusRO() { /* empty constructor for the factory method*/ }

        /// <summary>
        /// Get or set the ref status
        /// </summary>
        public SupplierRefStatus RefStatus
        {
            get { return this.mSupplierRefStatus; }
            set { this.mSupplierRefStatus = value; }
        }

		#endregion

		#region Factory Methods		
		/// <summary>
		/// Get the Supplier Conflict status
		/// </summary>
        public static SupplierRefStatusRO GetConflictStatus(int supplierID)
        {
			// This is null if the session returns some other type.
			SupplierRefStatusRO supplierRefStatusRO =
                Session2.Instance().GetObject(
                new Criteria(supplierID)) as SupplierRefStatusRO;

            return supplierRefStatusRO;
        }
		#endregion

		#region Data Access (Server Code)

        /// <summary>
        /// ADO.Net 2.0 implementation of the framework DataPortal_Fetch
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    // The opened connection is passed in but not used. ReferenceChecker does the
                    // lookup on its own.
                    Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// ADO.NET 2.0
        /// </summary>
        private void Fetch(IDbConnection conn, Criteria criteria)
		{
            ReferenceChecker checker = new ReferenceChecker();

			// Any reference to the supplier from elsewhere counts. The result is only HasRefs or
			// NoRefs, with no count.
			if (checker.FlatItemHasReferences("Supplier",
                criteria.SupplierID))
			{
				RefStatus = SupplierRefStatus.HasRefs;
			}
			else
			{
				RefStatus = SupplierRefStatus.NoRefs;
			}
        }
        #endregion

		#region Serialization

		/// <summary>
		/// Overloaded <see cref="CriteriaBase"/> class
		/// </summary>
		[Serializable()]
		private new class Criteria : CriteriaBase
		{
			public int mSupplierID;
			
			public Criteria(int supplierID)
				: base(typeof(SupplierRefStatusRO))
			{
				mSupplierID = supplierID;
			}

			public int SupplierID
			{
				get { return mSupplierID; }
			}
		}

		#endregion
	}    
}
