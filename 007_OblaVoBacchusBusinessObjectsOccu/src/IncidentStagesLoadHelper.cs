/*
 * Loads the stage collection and the stage workflow collection for a single incident in one fetch
 * and exposes both read-only. GetStageInfo hands the incident ID to the session inside a
 * DefaultCriteria, and DataPortal_Fetch reads that ID back to load each collection.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Core;

using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class IncidentStagesLoadHelper : BacchusReadOnlyBase<IncidentStagesLoadHelper>
    {
        #region " constructors methods and business methods "


        private OccurrenceIncidentStagesCollection mStages;
        private OccurrenceIncidentStageWorkflowsCollection mStageWorkflows;

        /// <summary>
        /// Private so that instances come only from GetStageInfo.
        /// </summary>
        private IncidentStagesLoadHelper() { }

        /// <summary>
        /// Null until DataPortal_Fetch has run.
        /// </summary>
        public OccurrenceIncidentStagesCollection Stages
        {
            get
            {
                return this.mStages;
            }
        }

        public OccurrenceIncidentStageWorkflowsCollection StageWorkflows
        {
            get
            {
                return this.mStageWorkflows;
            }
        }


        public static IncidentStagesLoadHelper GetStageInfo(int incidentID)
        {
            return (IncidentStagesLoadHelper)Bacchus.Core.Components.Session.Instance().GetObject(
                new DefaultCriteria(incidentID, typeof(IncidentStagesLoadHelper)));
        }

        /// <summary>
        /// The cast expects the DefaultCriteria built by GetStageInfo; both collections are keyed
        /// by the same incident ID.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            DefaultCriteria crit = (DefaultCriteria)criteria;


            this.mStages = OccurrenceIncidentStagesCollection.GetOccurrenceIncidentStagesCollection(crit.ID);
            this.mStageWorkflows = OccurrenceIncidentStageWorkflowsCollection.GetOccurrenceIncidentStageWorkflowsCollection(crit.ID);
        }

        #endregion
    }
}
