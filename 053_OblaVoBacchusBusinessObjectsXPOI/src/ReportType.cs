/*
 * Report type lookup mapped to table zReportType, with a name and the OccurrenceIncidents filed
 * under it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zReportType")]
    public class ReportType : IncidentBaseObject
    {
        public ReportType(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

		/// <summary>
		/// This collection carries no ReportBrowsable(false), so it stays visible to the report
		/// designer.
		/// </summary>
		[Association(@"OccurrenceIncidentReferenceszReportType", typeof(OccurrenceIncident))]
		public XPCollection<OccurrenceIncident> OccurrenceIncidents { get { return GetCollection<OccurrenceIncident>("OccurrenceIncidents"); } }

    }
}
