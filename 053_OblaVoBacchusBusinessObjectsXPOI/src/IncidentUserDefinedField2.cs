/*
 * Value for a user-defined incident field, stored in table yIncidentUserDefinedField2 with a short
 * name, a much longer calculated path, and the Incidents that reference the value.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.Xpo.Common.Security;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("yIncidentUserDefinedField2")]
    public class IncidentUserDefinedField2 : IncidentBaseObject
    {
        public IncidentUserDefinedField2(Session session) : base(session) { }
        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        private string fCalculatedPath;
        /// <summary>
        /// CalculatedPath gets 2000 characters, ten times the Name column, and SetPropertyValue
        /// records each change so XPO saves it.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return fCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref fCalculatedPath, value); }
        }

        /// <summary>
        /// Not shown in reports; paired with Incident's reference by the association name.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentReferencesyIncidentUserDefinedField2", typeof(Incident))]
        public XPCollection<Incident> Incidents { get { return GetCollection<Incident>("Incidents"); } }

    }
}
