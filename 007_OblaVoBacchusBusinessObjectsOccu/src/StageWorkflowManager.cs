using System;
using System.ComponentModel;
using System.Linq;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Observer;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Represents a helper class for working with incidents
    /// </summary>
    public class StageWorkflowManager
    {
        /// <summary>
        /// Sort key used for both workflow scans; the order depends on this property and not on
        /// WorkflowOrder.
        /// </summary>
        const string CWorkflowSortOrderProperty = "WorkflowSortOrder";

        /// <summary>
        /// Determines whether the stage can be started or not. Assumes that the stage passed in belongs to the item workflow passed in.
        /// </summary>
        /// <param name="stages">The stages collection. This will be scanned to see if certain stages are closed or not</param>
        /// <param name="workflowItems">The incident workflow items. Workflow rules are determined by this collection</param>
        /// <param name="stageID">The ID of the stage that needs to be checked</param>
        /// <returns><c>True</c> if the stage can be started; otherwise <c>False</c></returns>
        public static bool CanStageStart(OccurrenceIncidentStagesCollection stages, OccurrenceIncidentStageWorkflowsCollection workflowItems, int stageID)
        {
            OccurrenceIncidentStageWorkflow workflowItem = workflowItems.GetWorkflowItemByRelatedItemID(stageID);
            SortedBindingList<OccurrenceIncidentStageWorkflow> selected = new SortedBindingList<OccurrenceIncidentStageWorkflow>(workflowItems);
            // The backward scan assumes WorkflowSortOrder keeps earlier WorkflowOrder values
            // before later ones.
            selected.ApplySort(CWorkflowSortOrderProperty, ListSortDirection.Ascending);

            int idx = selected.IndexOf(workflowItem);
            // If the workflow item is not in the sorted list, IndexOf gives -1 and the loop does
            // not run, so the result is true.
            for (int i = idx - 1; i > -1; i--)
            {
                OccurrenceIncidentStageWorkflow thisItem = selected[i];
                if (thisItem.WorkflowOrder != workflowItem.WorkflowOrder)
                {
                    OccurrenceIncidentStage thisStage = stages.ItemByID(thisItem.StageID);
                    if (thisStage != null && !thisStage.Closed)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the workflow by starting further stages
        /// </summary>
        /// <param name="stages">The stages collection. This will be scanned to see if certain stages are closed or not</param>
        /// <param name="workflowItems">The incident workflow items. Workflow rules are determined by this collection</param>
        /// <param name="closedStageID">The ID of the stage that has just been closed</param>
        public static void UpdateWorkflow(OccurrenceIncidentStagesCollection stages, OccurrenceIncidentStageWorkflowsCollection workflowItems, int closedStageID)
        {
            OccurrenceIncidentStageWorkflow workflowItem = workflowItems.GetWorkflowItemByRelatedItemID(closedStageID);
            SortedBindingList<OccurrenceIncidentStageWorkflow> selected = new SortedBindingList<OccurrenceIncidentStageWorkflow>(workflowItems);
            selected.ApplySort(CWorkflowSortOrderProperty, ListSortDirection.Ascending);
            // Stays true unless another open stage at the same order is found.
            bool startNewStep = true;

            for (int i = 0; i < selected.Count; i++)
            {
                // Looks at the other stages at the same level. The closed stage itself is skipped
                // by ID.
                if (selected[i].WorkflowOrder == workflowItem.WorkflowOrder && selected[i].ID != workflowItem.ID)
                {
                    OccurrenceIncidentStage thisStage = stages.ItemByID(selected[i].StageID);
                    if (thisStage == null || thisStage.Closed)
                        continue;
                    else
                    {
                        startNewStep = false;
                        break;
                    }
                }
                else
                {
                    // Items are sorted, so the scan ends at the first higher order.
                    if(selected[i].WorkflowOrder > workflowItem.WorkflowOrder)
                        break;
                }
            }

            if (startNewStep)
            {
                // Starts only the next level. For example, closing the last open stage at order 2
                // calls CanStart on every stage at order 3 and leaves order 4 alone.
                for (int i = selected.IndexOf(workflowItem); i < selected.Count; i++)
                {
                    if (selected[i].WorkflowOrder == workflowItem.WorkflowOrder + 1)
                    {
                        OccurrenceIncidentStage thisStage = stages.ItemByID(selected[i].StageID);
                        if(thisStage!=null)
                            thisStage.CanStart();
                    }
                    else if(selected[i].WorkflowOrder > workflowItem.WorkflowOrder + 1)
                        break;
                }
            }
        }

        /// <summary>
        /// Single throws unless exactly one workflow item references oldId.
        /// </summary>
        internal static void UpdateStageId(int oldId, int ID, OccurrenceIncidentStageWorkflowsCollection workflowItems)
        {
            OccurrenceIncidentStageWorkflow workflowItem = workflowItems.Single(w => w.StageID == oldId);
            workflowItem.StageID = ID;
        }
    }
}
