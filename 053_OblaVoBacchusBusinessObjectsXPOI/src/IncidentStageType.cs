/*
 * Stage type lookup mapped to table zIncidentStageType, with a name and the IncidentStage rows
 * classified by it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("zIncidentStageType")]
    public class IncidentStageType : IncidentBaseObject
    {
        public IncidentStageType(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        /// <summary>
        /// Lists IncidentStage records that reference this type; the association name binds it to
        /// the matching reference property on IncidentStage.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"IncidentStageReferenceszIncidentStageType", typeof(IncidentStage))]
		public XPCollection<IncidentStage> IncidentStages { get { return GetCollection<IncidentStage>("IncidentStages"); } }


    }
}
