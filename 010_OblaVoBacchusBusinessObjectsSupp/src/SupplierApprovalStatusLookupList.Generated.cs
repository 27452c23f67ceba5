using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;


using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Suppliers;


using DCT=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BOC=OblaVo.Bacchus.BusinessObjects.Common;
using BOS=OblaVo.Bacchus.BusinessObjects.Security;
using BOD=OblaVo.Bacchus.BusinessObjects.Documents;
using BOCORE=OblaVo.Bacchus.BusinessObjects.CoreCommon;
using BOSUP=OblaVo.Bacchus.BusinessObjects.Suppliers;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// SupplierApprovalStatusLookupList ReadOnly collection type.
	/// </summary>
	/// <remarks>
	/// This class is a ReadOnly collection type and NonGenericReadOnlyRootCollection.
    /// <para>
    /// IsHierarchical behaviour : False
    /// </para><para>
    /// SortMembers : Description 
    /// </para><para>
    /// GetListCriteria behaviour: Default criteria created, not dynamic
    /// </para>
	/// </remarks>
	[Serializable]
    public class SupplierApprovalStatusLookupList : BacchusLookupCollectionBase
	{
		#region Business Properties and Methods
		/// <summary>
		/// Returns a readonly child by index.
		/// </summary>
		/// <value>The ROSupplierApprovalStatus</value>
        public ROSupplierApprovalStatus this[int index]
		{
  			get
			{
                // Returns null when the item is not an ROSupplierApprovalStatus.
                return List[index] as ROSupplierApprovalStatus;
			}
		}
		#endregion
		#region Factory Methods
		/// <summary>
		/// Factory method. Creates a new collection of <see cref="SupplierApprovalStatusLookupList"/> objects.
		/// </summary>
		public static SupplierApprovalStatusLookupList NewSupplierApprovalStatusLookupList()
		{
			SupplierApprovalStatusLookupList col=new SupplierApprovalStatusLookupList();
            // "SupplierApprovalStatus" is the editable list's channel too, which keeps this lookup
            // in step with edits.
            col.RegisterToChannel("SupplierApprovalStatus");
            return col;
		}

        /// <summary>
        /// Factory method. Loads a <see cref="SupplierApprovalStatusLookupList"/> object.
        /// </summary>
        public static SupplierApprovalStatusLookupList GetSupplierApprovalStatusLookupList()
        {
            // With no condition, the whole set is loaded.
            SupplierApprovalStatusLookupList returnValue=Session2.Instance().GetList(
                new DefaultCriteria(typeof(SupplierApprovalStatusLookupList))) as SupplierApprovalStatusLookupList;
            returnValue.RegisterToChannel("SupplierApprovalStatus");
            return returnValue;
        }

		/// <summary>
		/// Factory method. Loads a <see cref="SupplierApprovalStatusLookupList"/> collection.
		/// </summary>
		public static SupplierApprovalStatusLookupList GetSupplierApprovalStatusLookupList(Condition condition)
		{
            // Dynamic criteria apply the condition, so the result is filtered.
            SupplierApprovalStatusLookupList returnValue=Session2.Instance().GetList(
                new DynamicCriteria(condition,typeof(SupplierApprovalStatusLookupList))) as SupplierApprovalStatusLookupList;
            returnValue.RegisterToChannel("SupplierApprovalStatus");
            return returnValue;
		}

		#endregion
		#region Overridden Properties

		public override bool IsHierarchical
		{
			// The list is flat.
			get { return false; }
		}

		#endregion
		#region Overridden Methods

		protected override FieldCollection GetSelectFields()
		{
			// Must pick the columns that ROSupplierApprovalStatus reads.
			return ROSupplierApprovalStatus.GetSelectProperties();
		}

		/// <summary>
		/// Populates the collection with data from the specified IDataReader.
		/// </summary>
		/// <param name="reader">The SafeDataReader object to read data from.</param>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// textBased is passed on unchanged.
			return  ROSupplierApprovalStatus.GetROSupplierApprovalStatus(reader,textBased);
		}

		protected override string FetchContext
		{
			get {return "SupplierApprovalStatus";}
		}

		protected override string FetchSprocName
		{
			// Stored procedure name used for the fetch; it must exist exactly as written.
			get { return "SelectSupplierApprovalStatuses"; }
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Builds a read-only copy only from a SupplierApprovalStatus; for any other object it
			// returns null.
			return typeof(SupplierApprovalStatus).IsAssignableFrom(updatedObject.GetType()) ?
				ROSupplierApprovalStatus.NewROSupplierApprovalStatus(updatedObject as SupplierApprovalStatus) as IReferenceItem : null;
		}
		#endregion
	}//end of SupplierApprovalStatusLookupList

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
