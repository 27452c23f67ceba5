/*
 * Represents one supplier user-defined field 1 value as a managed list item, and its private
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

	public class SupplierUserDefinedField1 : ManagedListItemBase
	{
		#region Factory Methods

		private SupplierUserDefinedField1()
			: base( true )
		{ /* require use of factory method */ }
		
		private SupplierUserDefinedField1(int ID)
			: base(ID, true)
		{ /* require use of factory method */
		}

		public static SupplierUserDefinedField1 NewSupplierUserDefinedField1()
		{
            // The fresh ID comes from Session2.NewID and goes to the ID-taking base constructor.
            return new SupplierUserDefinedField1(Session.Session2.NewID);
		}

		public static SupplierUserDefinedField1 GetSupplierUserDefinedField1(int id)
		{
            return Session.Session2.Instance().GetObject(new DefaultCriteria(id, typeof(SupplierUserDefinedField1))) as SupplierUserDefinedField1;
		}

		/// <summary>
		/// Public here, so code outside the assembly can also build an item from a reader row. It
		/// uses the parameterless constructor and then Fetch reads the row.
		/// </summary>
		public static SupplierUserDefinedField1 GetSupplierUserDefinedField1( SafeDataReader reader)
		{
			SupplierUserDefinedField1 supplierUserDefinedField1 = new SupplierUserDefinedField1();
			supplierUserDefinedField1.Fetch( reader, false );
			return supplierUserDefinedField1;
		}

        public static FieldCollection GetSelectProperties()
        {
            // The field set is keyed by the class name "SupplierUserDefinedField1", so renaming
            // the class changes the lookup key.
            return GetSelectProperties(typeof(SupplierUserDefinedField1).Name, true);
        }

        #endregion

        protected override SecurableObjectType ObjectType
        {
            get
            {
                // Gives this field its own securable object type, distinct from
                // SupplierUserDefinedField2.
                return SecurableObjectType.SupplierUserDefinedField1;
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
