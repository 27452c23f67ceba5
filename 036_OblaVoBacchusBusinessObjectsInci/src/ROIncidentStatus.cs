/*
 * Read-only incident status reference item. GetROIncidentStatus builds one from a data reader row
 * through the inherited Fetch. NewROIncidentStatus copies one from an editable IncidentStatus.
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
	public class ROIncidentStatus : ReferenceItem
	{
		/// <summary>
		/// Passes false to ReferenceItem, the same flag GetSelectProperties passes below, so keep
		/// the two in step when changing either.
		/// </summary>
		protected ROIncidentStatus() : base(false) {}

		private ROIncidentStatus(ROIncidentStatus fromItem) : base(fromItem){}
		private ROIncidentStatus(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentStatus fromItem) : base(fromItem){}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("IncidentStatus", false);
		}

		internal static ROIncidentStatus GetROIncidentStatus(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROIncidentStatus incidentStatus = new ROIncidentStatus();
			incidentStatus.Fetch(reader, textBased);
			return incidentStatus;
		}

		/// <summary>
		/// Create a ROIncidentStatus from a IncidentStatus.
		/// </summary>
		/// <param name="status">IncidentStatus</param>
		/// <returns></returns>
		internal static ROIncidentStatus NewROIncidentStatus(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentStatus status)
		{
			return new ROIncidentStatus(status);
		}

		/// <summary>
		/// Read by the ReferenceItem base and equal to the name handed to GetSelectProperties; the
		/// two strings must stay the same.
		/// </summary>
		protected override string DBAlias
		{
			get{return "IncidentStatus";}
		}
	}
}
