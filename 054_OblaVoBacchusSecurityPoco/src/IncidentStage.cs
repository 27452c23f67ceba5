/*
 * Holds a stage's creator, owner and stage type, plus its list of actions.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class IncidentStage : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }

        public int IncidentStageTypeID { get; set; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<IncidentStageAction> Actions;
    }
}
