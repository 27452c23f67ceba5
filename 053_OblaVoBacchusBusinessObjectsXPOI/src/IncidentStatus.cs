/*
 * Incident status lookup mapped to table zIncidentStatus, holding a name and the Incidents
 * currently set to it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zIncidentStatus")]
    public class IncidentStatus : IncidentBaseObject
    {
        public IncidentStatus(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        /// <summary>
        /// Hidden in reports; XPO links this collection to Incident's status reference through the
        /// shared association name.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentReferenceszIncidentStatus", typeof(Incident))]
		public XPCollection<Incident> Incidents { get { return GetCollection<Incident>("Incidents"); } }


    }
}
