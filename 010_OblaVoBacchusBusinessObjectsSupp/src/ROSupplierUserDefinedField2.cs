/*
 * Holds a read-only reference item for supplier user-defined field 2, filled from a reader row or
 * copied from an editable SupplierUserDefinedField2. Its parameterless constructor and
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
	public class ROSupplierUserDefinedField2 : ReferenceItem
	{
		private ROSupplierUserDefinedField2() 
			: base(true) { }

		private ROSupplierUserDefinedField2(ROSupplierUserDefinedField2 fromItem)
			: base(fromItem) { }

		private ROSupplierUserDefinedField2(SupplierUserDefinedField2 fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierUserDefinedField2 GetROSupplierUserDefinedField2(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the current row.
			ROSupplierUserDefinedField2 aROSupplierUserDefinedField2 = new ROSupplierUserDefinedField2();
			aROSupplierUserDefinedField2.Fetch(reader, textBased);
			return aROSupplierUserDefinedField2;
		}

		internal static ROSupplierUserDefinedField2 NewROSupplierUserDefinedField2(SupplierUserDefinedField2 user2)
		{
			return new ROSupplierUserDefinedField2(user2);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// Each user-defined field class passes its own class name here.
			return GetSelectProperties("SupplierUserDefinedField2", true);
		}
	}
}
