/*
 * Holds a read-only reference item for a supplier category, filled from a reader row or copied
 * from an editable SupplierCategory. Its constructor and select columns pass true to the base, and
 * CalculatedPath exposes the inherited mFullName.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROSupplierCategory : ReferenceItem
	{
		private ROSupplierCategory() 
			: base(true) { }

		private ROSupplierCategory(ROSupplierCategory fromItem)
			: base(fromItem) { }

		private ROSupplierCategory(SupplierCategory fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierCategory GetROSupplierCategory(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the reader's current
			// row.
			ROSupplierCategory aROSupplierCategory = new ROSupplierCategory();
			aROSupplierCategory.Fetch(reader, textBased);
			return aROSupplierCategory;
		}

		internal static ROSupplierCategory NewROSupplierCategory(SupplierCategory supplierCategory)
		{
			return new ROSupplierCategory(supplierCategory);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// The true flag matches the one passed by the parameterless constructor.
			return GetSelectProperties("SupplierCategory", true);
		}
	}
}
