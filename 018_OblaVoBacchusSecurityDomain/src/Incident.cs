/*
 * Maps an incident record whose people, source type, department and status are stored as plain
 * integer IDs. It owns its notes and stages through associations answered by the Incident
 * references on IncidentNote and IncidentStage.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
    public class Incident : XPLiteObject
    {
        [Key()]
        public int ID { get; set; }

        public int CreatedByPersonID { get; set; }

        public int OwnerPersonID { get; set; }
        
        public int IncidentSourceTypeID { get; set; }
        
        public int RaisingPersonID { get; set; }
        
        public int RaisedAgainstDepartmentID { get; set; }
        
        public int StatusID { get; set; }

        /// <summary>
        /// Both collections are loaded by XPO on first access.
        /// </summary>
        [Association()]
        public XPCollection<IncidentNote> Notes
        {
            get { return GetCollection<IncidentNote>("Notes"); }
        }

        [Association()]
        public XPCollection<IncidentStage> Stages
        {
            get { return GetCollection<IncidentStage>("Stages"); }
        }

        public Incident(Session session)
            : base(session) { }

    }
}
