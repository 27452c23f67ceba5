/*
 * Read-only severity reference item that SeverityLookupList builds from reader rows, and from
 * updated Severity objects through NewROSeverity. It passes false to both the base constructor and
 * GetSelectProperties.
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
	public class ROSeverity : ReferenceItem
	{
		/// <summary>
		/// False matches the flag in GetSelectProperties, as it does for Severity itself.
		/// </summary>
		protected ROSeverity() : base(false) {}

		private ROSeverity(ROSeverity fromItem) : base(fromItem){}
		private ROSeverity(OblaVo.Bacchus.BusinessObjects.Incidents.Severity fromItem) : base(fromItem){}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Severity", false);
		}

		internal static ROSeverity GetROSeverity(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROSeverity severity = new ROSeverity();
			severity.Fetch(reader, textBased);
			return severity;
		}

		/// <summary>
		/// Create a ROSeverity from a Severity.
		/// </summary>
		/// <param name="severity">Severity</param>
		/// <returns></returns>
		internal static ROSeverity NewROSeverity(OblaVo.Bacchus.BusinessObjects.Incidents.Severity severity)
		{
			return new ROSeverity(severity);
		}

		/// <summary>
		/// Has to equal the table name handed to GetSelectProperties.
		/// </summary>
		protected override string DBAlias
		{
			get{return "Severity";}
		}
	}
}
