using System;
using System.Collections;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.Security.Common;


using DCT=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BOC=OblaVo.Bacchus.BusinessObjects.Common;
using BOS=OblaVo.Bacchus.BusinessObjects.Security;
using BOD=OblaVo.Bacchus.BusinessObjects.Documents;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
    /// SupplierApprovalBasisList (editable list).
    /// <para>
    /// Simple Generic Type 
    /// </para><para>
    /// This is a root list.
    /// </para>
    /// </summary>
    /// <remarks>
    ///	This class derives from Csla framework's ActiveRootCollectionBase.
    ///	This class is a editable root collection (aggregate root container).
    /// </remarks>
	[Serializable]
	public class SupplierApprovalBasisList : ManagedListBase
	{
		#region Business Methods
		
		/// <summary>
		/// Gets a SupplierApprovalBasis item from the collection.
		/// </summary>
		/// <value>The SupplierApprovalBasis item.</value>
        public SupplierApprovalBasis this[int index]
		{
  			// The "as" cast returns null, not an exception, when the item at the index is of a
  			// different type; an index out of range still throws.
  			get { return List[index] as SupplierApprovalBasis; }
		}
		#endregion
		
		#region Factory Methods
		
		/// <summary>
		/// Factory method. Adds a <see cref="SupplierApprovalBasis"/> object to a <see cref="SupplierApprovalBasisList"/> collection.
		/// </summary>
		public void Add(SupplierApprovalBasis approvalBasis)
		{
			base.Add(approvalBasis);
		}
		
		/// <summary>
		/// Factory method. Removes a <see cref="SupplierApprovalBasis"/> object from a <see cref="SupplierApprovalBasisList"/> collection.
		/// </summary>
		public void Remove(SupplierApprovalBasis approvalBasis)
		{
			base.Remove(approvalBasis);
		}
		
		public bool Contains(SupplierApprovalBasis item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Factory method. Creates a new collection of <see cref="SupplierApprovalBasis"/> objects.
		/// </summary>
		public static SupplierApprovalBasisList NewSupplierApprovalBasisList()
		{
			SupplierApprovalBasisList col=new SupplierApprovalBasisList();
            // The channel name must match the one the lookup list registers with,
            // "SupplierApprovalBasis", so the editable list and the lookup list share one channel.
            col.RegisterToChannel("SupplierApprovalBasis");
            return col;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="SupplierApprovalBasisList"/> collection.
		/// </summary>
		public static SupplierApprovalBasisList GetSupplierApprovalBasisList()
		{
			// A null condition loads the list with no search filter.
			return GetSupplierApprovalBasisList(null);
		}

        /// <summary>
        /// Factory method. Loads a <see cref="SupplierApprovalBasisList"/> collection.
        /// </summary>
        public static SupplierApprovalBasisList GetSupplierApprovalBasisList(Condition searchCondition)
        {
            SupplierApprovalBasisList returnValue=(Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(SupplierApprovalBasisList))) as SupplierApprovalBasisList);
            // Registration happens after the fetch; if GetList gives back something that is not
            // this type, the cast gives null and this call throws.
            returnValue.RegisterToChannel("SupplierApprovalBasis");
            return returnValue;
        }
		
		#endregion
        #region Overridden Methods

        /// <summary>
        /// Returns a new root object with a session ID and does not put it in the list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return SupplierApprovalBasis.NewSupplierApprovalBasis();
        }

        protected override FieldCollection GetSelectFields()
        {
            return SupplierApprovalBasis.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return SupplierApprovalBasis.GetSupplierApprovalBasis(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewSupplierApprovalBasisList();
        }

        /// <summary>
        /// Must stay the same as the channel name and the lookup list's FetchContext.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "SupplierApprovalBasis";
        }
       
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // Filters on the parent ID path, so only the children of parentItem are loaded.
            return SupplierApprovalBasisList.GetSupplierApprovalBasisList(
                new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // A parentID of -1 means top-level items, those whose parent ID path is null, not a
            // search for a parent with ID -1.
            if(parentID==-1)
            {
                return SupplierApprovalBasisList.GetSupplierApprovalBasisList(new SimpleCondition(GetParentIDPath(),Operator.IsNull));
            }
            return SupplierApprovalBasisList.GetSupplierApprovalBasisList(
                new SimpleCondition(GetParentIDPath(),"=",parentID));
        }

        #endregion
		#region Constructor
        /// <summary>
        /// Private, so lists come only from the factory methods, which always register the channel.
        /// </summary>
        private SupplierApprovalBasisList(){}
		#endregion
	}//end of SupplierApprovalBasisList

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
