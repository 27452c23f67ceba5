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
	/// SupplierApprovalBasisLookupList ReadOnly collection type.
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
	public class SupplierApprovalBasisLookupList : BacchusLookupCollectionBase
	{
		#region Constructors and Factory Methods
		/// <summary>
		/// Private, so every instance comes from a factory method and is registered on the channel.
		/// </summary>
		private SupplierApprovalBasisLookupList()
		{
			//Prevent direct creation
			//User factory method to create.
		}

		/// <summary>
		/// Factory method. Creates a new collection of <see cref="SupplierApprovalBasisLookupList"/> objects.
		/// </summary>
		public static SupplierApprovalBasisLookupList NewSupplierApprovalBasisLookupList()
		{
			SupplierApprovalBasisLookupList col=new SupplierApprovalBasisLookupList();
            // "SupplierApprovalBasis" is the channel the editable list also uses, which is how the
            // lookup list hears of changes to the editable objects.
            col.RegisterToChannel("SupplierApprovalBasis");
            return col;
		}

        /// <summary>
        /// Factory method. Loads a <see cref="SupplierApprovalBasisLookupList"/> object.
        /// </summary>
        public static SupplierApprovalBasisLookupList GetSupplierApprovalBasisLookupList()
        {
            // The default criteria take no condition, so the whole set is loaded.
            SupplierApprovalBasisLookupList returnValue=Session2.Instance().GetList(
                new DefaultCriteria(typeof(SupplierApprovalBasisLookupList))) as SupplierApprovalBasisLookupList;
            returnValue.RegisterToChannel("SupplierApprovalBasis");
            return returnValue;
        }

		/// <summary>
		/// Factory method. Loads a <see cref="SupplierApprovalBasisLookupList"/> collection.
		/// </summary>
		public static SupplierApprovalBasisLookupList GetSupplierApprovalBasisLookupList(Condition condition)
		{
            // Dynamic criteria carry the given condition, so the result is the filtered subset,
            // not the default full list.
            SupplierApprovalBasisLookupList returnValue=Session2.Instance().GetList(
                new DynamicCriteria(condition,typeof(SupplierApprovalBasisLookupList))) as SupplierApprovalBasisLookupList;
            returnValue.RegisterToChannel("SupplierApprovalBasis");
            return returnValue;
		}
		#endregion
		#region Business Properties and Methods
		/// <summary>
		/// Returns a readonly child by index.
		/// </summary>
		/// <value>The ROSupplierApprovalBasis</value>
		public ROSupplierApprovalBasis this[int index]
		{
			get
			{
				// Returns null when the item is not an ROSupplierApprovalBasis.
				return List[index] as ROSupplierApprovalBasis;
			}
		}

		/// <summary>
		/// Determines whether a <see cref="ROSupplierApprovalBasis"/> item is in the collection by reference.
		/// </summary>
		/// <param name="item">The ROSupplierApprovalBasis item.</param>
		/// <returns>
		/// 	<c>true</c> if the ROSupplierApprovalBasis is a member of the collection.
		/// </returns>
		public bool Contains(ROSupplierApprovalBasis item)
		{
			// Matches by reference, so an equal copy of an item is not found.
			return base.Contains(item);
		}
		#endregion
		#region Overridden Properties

		public override bool IsHierarchical
		{
			// The list is flat; items are not arranged by parent.
			get { return false; }
		}

		#endregion
		#region Overridden Methods

		protected override FieldCollection GetSelectFields()
		{
			// Must pick the columns that ROSupplierApprovalBasis reads when it populates.
			return ROSupplierApprovalBasis.GetSelectProperties();
		}

		/// <summary>
		/// Populates the collection with data from the specified IDataReader.
		/// </summary>
		/// <param name="reader">The SafeDataReader object to read data from.</param>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// textBased is passed on unchanged to the read-only factory.
			return  ROSupplierApprovalBasis.GetROSupplierApprovalBasis(reader,textBased);
		}

		protected override string FetchContext
		{
			get {return "SupplierApprovalBasis";}
		}

		protected override string FetchSprocName
		{
			// Stored procedure name used for the fetch; it must exist in the database exactly as
			// written.
			get { return "SelectSupplierApprovalBasises"; }
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Builds a read-only copy only from a SupplierApprovalBasis or a subclass; for any
			// other updated object it returns null.
			return typeof(SupplierApprovalBasis).IsAssignableFrom(updatedObject.GetType()) ?
				ROSupplierApprovalBasis.NewROSupplierApprovalBasis(updatedObject as SupplierApprovalBasis) as IReferenceItem : null;
		}
		#endregion
	}//end of SupplierApprovalBasisLookupList

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
