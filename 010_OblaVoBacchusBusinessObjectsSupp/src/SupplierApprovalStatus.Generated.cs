using System;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using OblaVo.ExceptionManagement;
using OblaVo.Filters.Conditions;

using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Security.Common;

using DCT=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BOC=OblaVo.Bacchus.BusinessObjects.Common;
using BOCORE=OblaVo.Bacchus.BusinessObjects.CoreCommon;
using BOS=OblaVo.Bacchus.BusinessObjects.Security;
using BOD=OblaVo.Bacchus.BusinessObjects.Documents;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// SupplierApprovalStatus (editable root object).
    /// <para>
    /// Simple Generic Type 
    /// </para>
	/// </summary>
	/// <remarks>
	/// This is generated base class for <see cref="SupplierApprovalStatus"/> businessobject.
	/// This class is an editable root object (or aggregate root).
	/// </remarks>
	[Serializable]
	public class SupplierApprovalStatus : ManagedListItemBase
	{
		#region Business Methods
         
        /// <summary>
        /// Private parameterless Constructor for Data Portal or Serializer. It must not be used. Please use GetSupplierApprovalStatus() (Factory Method) or NewSupplierApprovalStatus() (Static Factory Method) to obtain SupplierApprovalStatus instances.
        /// </summary>
		private SupplierApprovalStatus():base(/* isChild is */ false){}
        
		/// <summary>
		/// Used only by NewSupplierApprovalStatus, so a new object carries its session ID from the
		/// start; the parameterless constructor is for fetched objects.
		/// </summary>
		private SupplierApprovalStatus(int ID) : base(ID,/* isChild is */ false){}

		
		
		/// <summary>
		/// Static Factory Method for a new SupplierApprovalStatus instance.
		/// </summary>
		/// <returns>SupplierApprovalStatus</returns>
		public static SupplierApprovalStatus NewSupplierApprovalStatus()
		{
			//call Contructor because only child classes should set isChild to true
            int ID = Session2.NewID;
			// isChild is false, which makes every new status an editable root saved on its own.
			SupplierApprovalStatus returnValue=new SupplierApprovalStatus(ID);
            return returnValue;
		}

		/// <summary>
		/// Static Factory Method for a SupplierApprovalStatus instance, if the object is already checked out then the existing object is returned.
		/// </summary>
		/// <returns>SupplierApprovalStatus</returns>
		public static SupplierApprovalStatus GetSupplierApprovalStatus(int id)
		{
            // Goes through the session, so an ID that is already checked out gives back the
            // existing instance.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(SupplierApprovalStatus))) as SupplierApprovalStatus;
		}


        /// <summary>
        /// Static Factory method to create a SupplierApprovalStatus instance with data from the data source.
        /// </summary>
        /// <param name="reader">SafeDataReader</param>
        /// <returns>Fetched SupplierApprovalStatus.</returns>
		internal static SupplierApprovalStatus GetSupplierApprovalStatus(SafeDataReader reader)
		{
			SupplierApprovalStatus returnValue=new SupplierApprovalStatus();
			// Security is not configured before reading the row.
			returnValue.Fetch(reader,/*configureSecurityBeforeFetch*/false);
            return returnValue;
		}

		
		/// <summary>
		/// Static method to return a collection of properties to be selected from the data source.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			// The type name chooses the selected columns and has to match the name the data layer
			// uses.
			return ManagedListItemBase.GetSelectProperties(typeof(SupplierApprovalStatus).Name,false);
		}
		#endregion
		#region Overridden Properties
        /// <summary>
        /// Access checks for this object use this securable type.
        /// </summary>
        protected override SecurableObjectType ObjectType
		{
			get
			{return SecurableObjectType.SupplierApprovalStatus;}
		}

        /// <summary>
        /// Places the object under the Administration module.
        /// </summary>
        protected override ModuleKey Module
		{
			get
			{return ModuleKey.Admin;}
		}
		
		
		#endregion
	}//end of SupplierApprovalStatus

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
