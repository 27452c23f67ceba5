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
	/// SupplierApprovalBasis (editable root object).
    /// <para>
    /// Simple Generic Type 
    /// </para>
	/// </summary>
	/// <remarks>
	/// This is generated base class for <see cref="SupplierApprovalBasis"/> businessobject.
	/// This class is an editable root object (or aggregate root).
	/// </remarks>
	[Serializable]
	public class SupplierApprovalBasis : ManagedListItemBase
	{
		#region Business Methods
         
        /// <summary>
        /// Private parameterless Constructor for Data Portal or Serializer. It must not be used. Please use GetSupplierApprovalBasis() (Factory Method) or NewSupplierApprovalBasis() (Static Factory Method) to obtain SupplierApprovalBasis instances.
        /// </summary>
		private SupplierApprovalBasis():base(/* isChild is */ false){}
        
		/// <summary>
		/// Used only by NewSupplierApprovalBasis, so a new object carries its session ID from the
		/// start; the parameterless constructor is for objects that receive their ID from a fetch.
		/// </summary>
		private SupplierApprovalBasis(int ID) : base(ID,/* isChild is */ false){}

		
		
		/// <summary>
		/// Static Factory Method for a new SupplierApprovalBasis instance.
		/// </summary>
		/// <returns>SupplierApprovalBasis</returns>
		public static SupplierApprovalBasis NewSupplierApprovalBasis()
		{
			//call Contructor because only child classes should set isChild to true
            int ID = Session2.NewID;
			// isChild is false here, which makes every new basis an editable root that is saved on
			// its own, not through a parent.
			SupplierApprovalBasis returnValue=new SupplierApprovalBasis(ID);
            return returnValue;
		}

		/// <summary>
		/// Static Factory Method for a SupplierApprovalBasis instance, if the object is already checked out then the existing object is returned.
		/// </summary>
		/// <returns>SupplierApprovalBasis</returns>
		public static SupplierApprovalBasis GetSupplierApprovalBasis(int id)
		{
            // Goes through the session, so asking again for an ID that is already checked out
            // gives back the same instance rather than a second copy.
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(SupplierApprovalBasis))) as SupplierApprovalBasis;
		}


        /// <summary>
        /// Static Factory method to create a SupplierApprovalBasis instance with data from the data source.
        /// </summary>
        /// <param name="reader">SafeDataReader</param>
        /// <returns>Fetched SupplierApprovalBasis.</returns>
		internal static SupplierApprovalBasis GetSupplierApprovalBasis(SafeDataReader reader)
		{
			SupplierApprovalBasis returnValue=new SupplierApprovalBasis();
			// Security is not configured before the fetch; reading the row must not depend on it.
			returnValue.Fetch(reader,/*configureSecurityBeforeFetch*/false);
            return returnValue;
		}

		
		/// <summary>
		/// Static method to return a collection of properties to be selected from the data source.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			// The type name chooses the selected columns, so it has to match the name the data
			// layer uses for this type.
			return ManagedListItemBase.GetSelectProperties(typeof(SupplierApprovalBasis).Name,false);
		}
		#endregion
		#region Overridden Properties
        /// <summary>
        /// Access checks for this object use this securable type.
        /// </summary>
        protected override SecurableObjectType ObjectType
		{
			get
			{return SecurableObjectType.SupplierApprovalBasis;}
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
	}//end of SupplierApprovalBasis

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
