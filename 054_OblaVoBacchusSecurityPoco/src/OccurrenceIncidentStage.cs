/*
 * Holds a stage's creator and owner person IDs plus its list of actions.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Poco
{
    public class OccurrenceIncidentStage : SecurityPoco, ISecurableRecord
    {
        public int CreatedByPersonID { get; set; }
        public int OwnerPersonID { get; set; }

        /// <summary>
        /// Null until assigned.
        /// </summary>
        public List<OccurrenceIncidentStageAction> Actions;
    }
}
