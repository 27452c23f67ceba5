/*
 * Holds an incident's creator, owner, raiser, source type, target department and status as integer
 * IDs, plus its note and stage lists.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class Incident : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }

        public int IncidentSourceTypeID { get; set; }
        public int RaisingPersonID { get; set; }
        public int RaisedAgainstDepartmentID { get; set; }
        public int StatusID { get; set; }

        /// <summary>
        /// Public fields with no initializer; both stay null until assigned.
        /// </summary>
        public List<IncidentNote> Notes;
        public List<IncidentStage> Stages;
    }
}
