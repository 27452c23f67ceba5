/*
 * Holds a read-only reference item for supplier user-defined field 8, filled from a reader row or
 * copied from an editable SupplierUserDefinedField8. Its parameterless constructor and
 * GetSelectProperties pass true to the base, and CalculatedPath returns the inherited mFullName.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROSupplierUserDefinedField8 : ReferenceItem
	{
		private ROSupplierUserDefinedField8() 
			: base(true) { }

		private ROSupplierUserDefinedField8(ROSupplierUserDefinedField8 fromItem)
			: base(fromItem) { }

		private ROSupplierUserDefinedField8(SupplierUserDefinedField8 fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierUserDefinedField8 GetROSupplierUserDefinedField8(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the current row.
			ROSupplierUserDefinedField8 aROSupplierUserDefinedField8 = new ROSupplierUserDefinedField8();
			aROSupplierUserDefinedField8.Fetch(reader, textBased);
			return aROSupplierUserDefinedField8;
		}

		internal static ROSupplierUserDefinedField8 NewROSupplierUserDefinedField8(SupplierUserDefinedField8 user8)
		{
			return new ROSupplierUserDefinedField8(user8);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// Each user-defined field class passes its own class name here.
			return GetSelectProperties("SupplierUserDefinedField8", true);
		}
	}
}
