/*
 * Duration unit lookup mapped to table zDurationUnit, carrying a 200-character name and the
 * Incidents that point at it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zDurationUnit")]
    public class DurationUnit : IncidentBaseObject
    {
        public DurationUnit(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        /// <summary>
        /// Kept out of reports; XPO joins this collection to Incident's reference property by the
        /// association name.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentReferenceszDurationUnit", typeof(Incident))]
		public XPCollection<Incident> Incidents { get { return GetCollection<Incident>("Incidents"); } }


    }
}
