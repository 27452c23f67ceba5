/*
 * Holds a read-only reference item for a supplier standard type, filled from a reader row or
 * copied from an editable SupplierStandardType through the internal factories. Its parameterless
 * constructor and GetSelectProperties both pass true to the base, and CalculatedPath returns the
 * inherited mFullName.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROSupplierStandardType : ReferenceItem
	{
		private ROSupplierStandardType() 
			: base(true) { }

		private ROSupplierStandardType(ROSupplierStandardType fromItem)
			: base(fromItem) { }

		private ROSupplierStandardType(SupplierStandardType fromItem)
			: base(fromItem) { }

		public string CalculatedPath
		{
			get
			{
				return mFullName;
			}
		}

		internal static ROSupplierStandardType GetROSupplierStandardType(SafeDataReader reader, bool textBased)
		{
			// An empty item is created first, and Fetch then reads the current row, passing
			// textBased on unchanged.
			ROSupplierStandardType aROSupplierStandardType = new ROSupplierStandardType();
			aROSupplierStandardType.Fetch(reader, textBased);
			return aROSupplierStandardType;
		}

		internal static ROSupplierStandardType NewROSupplierStandardType(SupplierStandardType standardType)
		{
			return new ROSupplierStandardType(standardType);
		}

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("SupplierStandardType", true);
		}
	}
}
