/*
 * Supplies a read-only lookup of ROSupplierStandardType entries loaded through Session2.GetList.
 * It loads either unfiltered, with a DefaultCriteria that names only the type, or filtered, with a
 * DynamicCriteria carrying a condition. Every factory registers the result on the
 * "SupplierStandardType" channel, the same name the editable SupplierStandardTypeList uses. The
 * overrides hand the base class the select fields, the per-row read-only builder, the fetch
 * context, the stored procedure name and a way to turn an updated SupplierStandardType into a
 * lookup entry.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	using System;
	using CSLA.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using Session = OblaVo.CSLAUtils.Session;

	[Serializable]

	public class SupplierStandardTypeLookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods

		private SupplierStandardTypeLookupList()
		{ /* require use of factory method */ }

		public ROSupplierStandardType this[int index]
		{
			get
			{
				// Gives null instead of throwing if the entry is not an ROSupplierStandardType.
				return List[index] as ROSupplierStandardType;
			}
		}

		public static SupplierStandardTypeLookupList NewSupplierStandardTypeLookupList()
		{
			SupplierStandardTypeLookupList coll = new SupplierStandardTypeLookupList();
			coll.RegisterToChannel("SupplierStandardType");
			return coll;
		}

		public static SupplierStandardTypeLookupList GetSupplierStandardTypeLookupList()
		{
            // This DefaultCriteria is the read-only base's type-only criteria, not the editable
            // list's criteria that takes a condition.
            SupplierStandardTypeLookupList lookUpList = Session.Session2.Instance().GetList(new OblaVo.Bacchus.BusinessObjects.Common.BacchusReadOnlyCollectionBase2.DefaultCriteria(typeof(SupplierStandardTypeLookupList))) as SupplierStandardTypeLookupList;
			lookUpList.RegisterToChannel("SupplierStandardType");
			return lookUpList;
		}

		public static SupplierStandardTypeLookupList GetSupplierStandardTypeLookupList(OblaVo.Filters.Conditions.Condition condition)
		{
            // DynamicCriteria carries the caller's condition; registration on the result assumes
            // GetList returned this type, or the as-cast leaves null and the next line throws.
            SupplierStandardTypeLookupList lookUpList = Session.Session2.Instance().GetList(new BacchusReadOnlyCollectionBase2.DynamicCriteria(condition, typeof(SupplierStandardTypeLookupList))) as SupplierStandardTypeLookupList;
			
			lookUpList.RegisterToChannel("SupplierStandardType");
			return lookUpList;
		}
		#endregion

        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
            return ROSupplierStandardType.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged to the read-only item's reader factory.
            return ROSupplierStandardType.GetROSupplierStandardType(reader, textBased );
        }

        protected override string FetchContext
        {
            get
            {
                return "SupplierStandardType";
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectSupplierStandardTypes";
            }
        }

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is SupplierStandardType)
                return ROSupplierStandardType.NewROSupplierStandardType(updatedObject as SupplierStandardType);

            return null;
        }
    }
}
