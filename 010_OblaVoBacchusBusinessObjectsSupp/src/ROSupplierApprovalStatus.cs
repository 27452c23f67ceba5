/*
 * Holds a read-only reference item for a supplier approval status, filled from a reader row or
 * copied from an editable SupplierApprovalStatus. Like the approval-basis item, its parameterless
 * constructor and GetSelectProperties pass false to the base, and it exposes no CalculatedPath.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROSupplierApprovalStatus : ReferenceItem
	{
		private ROSupplierApprovalStatus() 
			: base(false) { }

		private ROSupplierApprovalStatus(ROSupplierApprovalStatus fromItem)
			: base(fromItem) { }

		private ROSupplierApprovalStatus(SupplierApprovalStatus fromItem)
			: base(fromItem) { }

		internal static ROSupplierApprovalStatus GetROSupplierApprovalStatus(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then fills it from the current row;
			// textBased is passed through.
			ROSupplierApprovalStatus aROSupplierApprovalStatus = new ROSupplierApprovalStatus();
			aROSupplierApprovalStatus.Fetch(reader, textBased);
			return aROSupplierApprovalStatus;
		}

		internal static ROSupplierApprovalStatus NewROSupplierApprovalStatus(SupplierApprovalStatus status)
		{
			return new ROSupplierApprovalStatus(status);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("SupplierApprovalStatus", false);
		}
	}
}
