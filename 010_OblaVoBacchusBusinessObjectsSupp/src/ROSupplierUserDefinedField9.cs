/*
 * Holds a read-only reference item for supplier user-defined field 9, filled from a reader row or
 * copied from an editable SupplierUserDefinedField9. Its parameterless constructor and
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
	public class ROSupplierUserDefinedField9 : ReferenceItem
	{
		private ROSupplierUserDefinedField9() 
			:base(true) { }

		private ROSupplierUserDefinedField9(ROSupplierUserDefinedField9 fromItem)
			: base(fromItem) { }

		private ROSupplierUserDefinedField9(SupplierUserDefinedField9 fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierUserDefinedField9 GetROSupplierUserDefinedField9(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the current row.
			ROSupplierUserDefinedField9 aROSupplierUserDefinedField9 = new ROSupplierUserDefinedField9();
			aROSupplierUserDefinedField9.Fetch(reader, textBased);
			return aROSupplierUserDefinedField9;
		}

		internal static ROSupplierUserDefinedField9 NewROSupplierUserDefinedField9(SupplierUserDefinedField9 user9)
		{
			return new ROSupplierUserDefinedField9(user9);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// Each user-defined field class passes its own class name here.
			return GetSelectProperties("SupplierUserDefinedField9", true);
		}
	}
}
