/*
 * Represents one supplier user-defined field 2 value as a managed list item, and its private
 * constructors leave the static factories as the only way to get one. A new item takes
 * Session2.NewID, an existing one is loaded by ID through the session's GetObject with a
 * DefaultCriteria, and during a list fetch one is filled from a reader row. It also gives the base
 * class its select fields, its securable object type and the Purchasing module.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
    using System;
    using CSLA.Data;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.QueryBuilder;
    using Session = OblaVo.CSLAUtils.Session;

	[Serializable]

	public class SupplierUserDefinedField2 : ManagedListItemBase
	{
		#region Factory Methods

		private SupplierUserDefinedField2()
			: base( true )
		{ /* require use of factory method */ }
		
		private SupplierUserDefinedField2(int ID)
			: base(ID, true)
		{ /* require use of factory method */
		}

		public static SupplierUserDefinedField2 NewSupplierUserDefinedField2()
		{
            // The fresh ID comes from Session2.NewID and goes to the ID-taking base constructor.
            return new SupplierUserDefinedField2(Session.Session2.NewID);
		}

		public static SupplierUserDefinedField2 GetSupplierUserDefinedField2(int id)
		{
            return Session.Session2.Instance().GetObject(new DefaultCriteria(id, typeof(SupplierUserDefinedField2))) as SupplierUserDefinedField2;
		}

		/// <summary>
		/// Internal, so only code in this assembly, such as
		/// SupplierUserDefinedField2sList.PopulateObject, builds items from reader rows. It uses
		/// the parameterless constructor and then Fetch reads the row.
		/// </summary>
		internal static SupplierUserDefinedField2 GetSupplierUserDefinedField2( SafeDataReader reader)
		{
			SupplierUserDefinedField2 supplierUserDefinedField2 = new SupplierUserDefinedField2();
			supplierUserDefinedField2.Fetch( reader, false );
			return supplierUserDefinedField2;
		}

        public static FieldCollection GetSelectProperties()
        {
            // The field set is keyed by the class name "SupplierUserDefinedField2", so renaming
            // the class changes the lookup key.
            return GetSelectProperties(typeof(SupplierUserDefinedField2).Name, true);
        }

        #endregion

        protected override SecurableObjectType ObjectType
        {
            get
            {
                // Gives this field its own securable object type, distinct from
                // SupplierUserDefinedField1.
                return SecurableObjectType.SupplierUserDefinedField2;
            }
        }

        protected override CommonTypes.ModuleKey Module
        {
            get
            {
                return CommonTypes.ModuleKey.Purchasing;
            }
        }        
	}
}
