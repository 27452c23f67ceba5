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
    /// SupplierApprovalStatusList (editable list).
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
	public class SupplierApprovalStatusList : ManagedListBase
	{
		#region Business Methods
		
		/// <summary>
		/// Gets a SupplierApprovalStatus item from the collection.
		/// </summary>
		/// <value>The SupplierApprovalStatus item.</value>
        public SupplierApprovalStatus this[int index]
		{
  			// The cast returns null for an item of another type; an index out of range still
  			// throws.
  			get { return List[index] as SupplierApprovalStatus; }
		}
		#endregion
		
		#region Factory Methods
		
		/// <summary>
		/// Factory method. Adds a <see cref="SupplierApprovalStatus"/> object to a <see cref="SupplierApprovalStatusList"/> collection.
		/// </summary>
		public void Add(SupplierApprovalStatus approvalStatus)
		{
			base.Add(approvalStatus);
		}
		
		/// <summary>
		/// Factory method. Removes a <see cref="SupplierApprovalStatus"/> object from a <see cref="SupplierApprovalStatusList"/> collection.
		/// </summary>
		public void Remove(SupplierApprovalStatus approvalStatus)
		{
			base.Remove(approvalStatus);
		}
		
		public bool Contains(SupplierApprovalStatus item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Factory method. Creates a new collection of <see cref="SupplierApprovalStatus"/> objects.
		/// </summary>
		public static SupplierApprovalStatusList NewSupplierApprovalStatusList()
		{
			SupplierApprovalStatusList col=new SupplierApprovalStatusList();
            // Must match the channel name the lookup list registers with, so both lists share one
            // channel.
            col.RegisterToChannel("SupplierApprovalStatus");
            return col;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="SupplierApprovalStatusList"/> collection.
		/// </summary>
		public static SupplierApprovalStatusList GetSupplierApprovalStatusList()
		{
			// A null condition means no search filter.
			return GetSupplierApprovalStatusList(null);
		}

        /// <summary>
        /// Factory method. Loads a <see cref="SupplierApprovalStatusList"/> collection.
        /// </summary>
        public static SupplierApprovalStatusList GetSupplierApprovalStatusList(Condition searchCondition)
        {
            SupplierApprovalStatusList returnValue=(Session2.Instance().GetList(
                new DefaultCriteria(searchCondition, typeof(SupplierApprovalStatusList))) as SupplierApprovalStatusList);
            // If GetList gives back another type, the cast gives null and this call throws.
            returnValue.RegisterToChannel("SupplierApprovalStatus");
            return returnValue;
        }
		
		#endregion
        #region Overridden Methods

        /// <summary>
        /// Creates a root object with a session ID; the caller adds it to the list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return SupplierApprovalStatus.NewSupplierApprovalStatus();
        }

        protected override FieldCollection GetSelectFields()
        {
            return SupplierApprovalStatus.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return SupplierApprovalStatus.GetSupplierApprovalStatus(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewSupplierApprovalStatusList();
        }

        protected override string GetFetchContext()
        {
            // Must stay the same as the channel name and the lookup list's FetchContext.
            return "SupplierApprovalStatus";
        }
       
        protected override IList DoFetchChildren(IReferenceItem parentItem)
        {
            // The parent is ignored: every call loads the full status list, unlike the approval
            // basis list, which filters by parent.
            return SupplierApprovalStatusList.GetSupplierApprovalStatusList();
        }

        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            // parentID is ignored as well, so -1 is not treated differently here.
            return SupplierApprovalStatusList.GetSupplierApprovalStatusList();
        }

        #endregion
		#region Constructor
        /// <summary>
        /// Private, so lists come only from the factory methods, which register the channel.
        /// </summary>
        private SupplierApprovalStatusList(){}
		#endregion
	}//end of SupplierApprovalStatusList

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
