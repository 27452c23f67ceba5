/*
 * Read-only work order number reference item. It is built from a reader row by the inherited Fetch
 * or copied from an editable WorkOrderNumber. Like the root cause and resolution items, it passes
 * true to both the base constructor and GetSelectProperties, and it presents the inherited full
 * name as CalculatedPath.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class ROWorkOrderNumber : ReferenceItem
	{
		/// <summary>
		/// The true flag mirrors the one given to GetSelectProperties and to the editable
		/// WorkOrderNumber base.
		/// </summary>
		protected ROWorkOrderNumber() : base(true) {}

		private ROWorkOrderNumber(ROWorkOrderNumber fromItem) : base(fromItem){}
		private ROWorkOrderNumber(OblaVo.Bacchus.BusinessObjects.Incidents.WorkOrderNumber fromItem) : base(fromItem){}

		/// <summary>
		/// Returns the base's mFullName as stored.
		/// </summary>
		public string CalculatedPath
		{
			get{return mFullName;}
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("WorkOrderNumber", true);
		}

		internal static ROWorkOrderNumber GetROWorkOrderNumber(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROWorkOrderNumber workOrderNumber = new ROWorkOrderNumber();
			workOrderNumber.Fetch(reader, textBased);
			return workOrderNumber;
		}

		/// <summary>
		/// Create a ROWorkOrderNumber from a WorkOrderNumber.
		/// </summary>
		/// <param name="workOrderNumber">WorkOrderNumber</param>
		/// <returns></returns>
		internal static ROWorkOrderNumber NewROWorkOrderNumber(OblaVo.Bacchus.BusinessObjects.Incidents.WorkOrderNumber workOrderNumber)
		{
			return new ROWorkOrderNumber(workOrderNumber);
		}

		/// <summary>
		/// Must equal the WorkOrderNumber table name used when selecting fields.
		/// </summary>
		protected override string DBAlias
		{
			get{return "WorkOrderNumber";}
		}
	}
}
