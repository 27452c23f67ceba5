/*
 * Holds a read-only reference item for a supplier approval basis, filled from a reader row or
 * copied from an editable SupplierApprovalBasis. Unlike the category, standard-type and
 * user-defined-field items, both its parameterless constructor and GetSelectProperties pass false
 * to the base, and it has no CalculatedPath property.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROSupplierApprovalBasis : ReferenceItem
	{
		private ROSupplierApprovalBasis() 
			: base(false) { }

		private ROSupplierApprovalBasis(ROSupplierApprovalBasis fromItem)
			: base(fromItem) { }

		private ROSupplierApprovalBasis(SupplierApprovalBasis fromItem)
			: base(fromItem) { }

		internal static ROSupplierApprovalBasis GetROSupplierApprovalBasis(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the reader's current
			// row.
			ROSupplierApprovalBasis aROSupplierApprovalBasis = new ROSupplierApprovalBasis();
			aROSupplierApprovalBasis.Fetch(reader, textBased);
			return aROSupplierApprovalBasis;
		}

		internal static ROSupplierApprovalBasis NewROSupplierApprovalBasis(SupplierApprovalBasis basis)
		{
			return new ROSupplierApprovalBasis(basis);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("SupplierApprovalBasis", false);
		}
	}
}
