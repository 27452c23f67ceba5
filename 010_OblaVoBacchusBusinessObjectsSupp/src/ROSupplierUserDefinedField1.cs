/*
 * Holds a read-only reference item for supplier user-defined field 1, filled from a reader row or
 * copied from an editable SupplierUserDefinedField1. Its parameterless constructor and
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
	public class ROSupplierUserDefinedField1 : ReferenceItem
	{
		private ROSupplierUserDefinedField1() 
			: base(true) { }

		private ROSupplierUserDefinedField1(ROSupplierUserDefinedField1 fromItem)
			: base(fromItem) { }

		private ROSupplierUserDefinedField1(SupplierUserDefinedField1 fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierUserDefinedField1 GetROSupplierUserDefinedField1(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the current row.
			ROSupplierUserDefinedField1 aROSupplierUserDefinedField1 = new ROSupplierUserDefinedField1();
			aROSupplierUserDefinedField1.Fetch(reader, textBased);
			return aROSupplierUserDefinedField1;
		}

		internal static ROSupplierUserDefinedField1 NewROSupplierUserDefinedField1(SupplierUserDefinedField1 user1)
		{
			return new ROSupplierUserDefinedField1(user1);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// The name passed here must match the one the loading code expects for field 1.
			return GetSelectProperties("SupplierUserDefinedField1", true);
		}
	}
}
