/*
 * A supplier category as an editable managed list item, created with a session-issued ID or loaded
 * by ID through Session2 or from a reader row. CanDelete refuses any category whose ID matches a
 * SystemSupplierCategory value. Security checks treat it as SUPPLIER_CATEGORY within the Admin
 * module.
 */
using System;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    [Serializable()]
    public class SupplierCategory : ManagedListItemBase
	{
		#region Construction and Initialisation 
		private SupplierCategory() : base(true)
		{
			/* require use of factory method */
		}
		
		private SupplierCategory(int ID) : base(ID, true)
		{
		}

        public static SupplierCategory 
            NewSupplierCategory()
		{
			return new SupplierCategory(Session2.NewID);
        }

        public static SupplierCategory 
            GetSupplierCategory(int ID)
		{
			return Session2.Instance().GetObject(
                   new DefaultCriteria(ID, typeof(SupplierCategory))) as SupplierCategory;
		}
		
		internal static SupplierCategory
            GetSupplierCategory(SafeDataReader reader)
		{
			SupplierCategory supplierCategory = new SupplierCategory();
            supplierCategory.Fetch(reader, false);
			return supplierCategory;
		}
        
        #endregion

        #region Properties / Methods
        /// <summary>
        /// Hides the inherited static method by passing this type's name to the base overload.
        /// </summary>
        new public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties(typeof(SupplierCategory).Name, true);
        }
        #endregion
		
		#region Overrides
        /// <summary>
        /// Returns false when ID equals any SystemSupplierCategory value; for example, if one
        /// member's value is 3, category 3 cannot be deleted. Every other ID returns true.
        /// </summary>
        public override bool CanDelete()
        {
            foreach (int value in Enum.GetValues(typeof(SystemSupplierCategory)))
            {
                if (value == ID) return false;
            }

            return true;
        }
        #endregion

        #region IBacchusBusinessBase Implementation
		protected override SecurableObjectType ObjectType { get {return SecurableObjectType.SUPPLIER_CATEGORY;}}
		protected override ModuleKey Module { get {return ModuleKey.Admin;}}
        #endregion	
	}
}
