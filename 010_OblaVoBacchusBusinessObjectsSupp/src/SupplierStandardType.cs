/*
 * Represents one supplier standard type as a managed list item, and its private constructors leave
 * the static factories as the only way to get one. A new item is stamped with Session2.NewID, an
 * existing one is loaded by ID through the session's GetObject with a DefaultCriteria, and during
 * a list fetch one is filled from the reader's current row. It also gives the base class its
 * select fields, its securable object type and the Purchasing module.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	using System;
	using CSLA.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.CSLAUtils.Session;
	using OblaVo.QueryBuilder;

	[Serializable]

	public class SupplierStandardType : ManagedListItemBase
	{
		#region Factory Methods

		private SupplierStandardType()
			: base( true )
		{ /* require use of factory method */ }
		
		private SupplierStandardType(int ID)
			: base(ID, true)
		{ /* require use of factory method */
		}

		public static SupplierStandardType NewSupplierStandardType()
		{
            return new SupplierStandardType(Session2.NewID);
		}

		public static SupplierStandardType GetSupplierStandardType(int ID)
		{
            return Session2.Instance().GetObject (
                new DefaultCriteria (ID, typeof(SupplierStandardType))) as SupplierStandardType;
		}

		/// <summary>
		/// SupplierStandardTypeList.PopulateObject calls this once per row. It uses the
		/// parameterless constructor rather than a new session ID, and then lets Fetch read the
		/// row.
		/// </summary>
		internal static SupplierStandardType GetSupplierStandardType( SafeDataReader reader)
		{
			SupplierStandardType supplierStandardType = new SupplierStandardType();
			supplierStandardType.Fetch( reader, false );
			return supplierStandardType;
		}

        public static FieldCollection GetSelectProperties ()
        {
            // The field set is looked up by the class name "SupplierStandardType", so renaming the
            // class changes the key passed to the base lookup.
            FieldCollection fieldcoll = GetSelectProperties (typeof(SupplierStandardType).Name, true);

            return fieldcoll;
        }

        #endregion
	
		protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			// Ties this item to its own securable object type, separate from the other supplier
			// list items.
			get {return OblaVo.Bacchus.Security.Common.SecurableObjectType.SupplierStandardType;}
		}

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get {return OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.Purchasing;}
		}
	}
}
