/*
 * Severity lookup mapped to table zSeverity, holding a name and the Incidents rated with it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zSeverity")]
    public class Severity : IncidentBaseObject
    {
        public Severity(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        /// <summary>
        /// Hidden in reports; XPO pairs this collection with Incident's severity reference by
        /// association name.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentReferenceszSeverity", typeof(Incident))]
		public XPCollection<Incident> Incidents { get { return GetCollection<Incident>("Incidents"); } }


    }
}
