/*
 * Currency lookup mapped to table zCurrency, holding a display name and a short symbol and
 * exposing the Incidents that reference it through a named association.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zCurrency")]
    public class Currency : IncidentBaseObject
    {
        public Currency(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }
        
        private string fSymbol;
        /// <summary>
        /// The Symbol column is sized to five characters, against 200 for Name.
        /// </summary>
        [Size(5)]
        public string Symbol
        {
            get { return fSymbol; }
            set { SetPropertyValue("Symbol", ref fSymbol, value); }
        }

        /// <summary>
        /// Hidden from the report designer; the association name has to match the one on Incident's
        /// reference so XPO pairs the two ends.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentReferenceszCurrency", typeof(Incident))]
		public XPCollection<Incident> Incidents { get { return GetCollection<Incident>("Incidents"); } }

    }
}
