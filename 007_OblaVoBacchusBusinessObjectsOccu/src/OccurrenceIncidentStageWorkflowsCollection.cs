/*
 * Keeps the workflow entries attached to the stages of an occurrence incident and checks them for
 * concurrent change. A collection is created empty, loaded through Session.Instance().GetList with
 * the parent's ID, or filled from a reader the caller already holds. Each row becomes an
 * OccurrenceIncidentStageWorkflow via PopulateChildObject. After a load by parent ID a checksum is
 * stored, and CheckConcurrency compares it with the checksum of the collection on the server-side
 * incident, flagging the parent when they differ. Entries can be added empty, added from a stage,
 * or inserted next to another stage, and ResolveTempStageIDs later rewrites their stage IDs.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Collections.Generic;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Business Class OccurrenceIncidentStageWorkflowsCollection.
    /// </summary>
    [Serializable()]
    [ActiveObjects.Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentStageWorkflowsCollection : WorkflowItemsListBase<OccurrenceIncidentStageWorkflowsCollection, OccurrenceIncidentStageWorkflow>
    {
        #region -- Constructors and factory methods

        /// <summary>
        /// The private constructor leaves the static New and Get methods of this class as the only
        /// way to obtain an instance.
        /// </summary>
        private OccurrenceIncidentStageWorkflowsCollection() { /* require use of factory methods */ }

        /// <summary>
        /// Adds a new empty OccurrenceIncidentStageWorkflow.
        /// </summary>
        /// <remarks>The object is added onto the collection</remarks>
        public OccurrenceIncidentStageWorkflow AddNewEmptyOccurrenceIncidentStageWorkflow()
        {
            // The entry gets stage ID -1 and an empty description instead of values from a stage.
            // Unlike the stage-based add, no AssignWorkflow call is made here.
            OccurrenceIncidentStageWorkflow newOccurrenceIncidentStageWorkflow = OccurrenceIncidentStageWorkflow.NewOccurrenceIncidentStageWorkflow(-1, string.Empty);
            Add(newOccurrenceIncidentStageWorkflow);
            return newOccurrenceIncidentStageWorkflow;
        }

        /// <summary>
        /// stage must be non-null, since its ID and StageTypeDescription are read straight away.
        /// AssignWorkflow runs on the entry before Add, so the entry reaches the list only after
        /// that step.
        /// </summary>
        internal OccurrenceIncidentStageWorkflow AddNewOccurrenceIncidentStageWorkflow(OccurrenceIncidentStage stage)
        {
            OccurrenceIncidentStageWorkflow newOccurrenceIncidentStageWorkflow = OccurrenceIncidentStageWorkflow.NewOccurrenceIncidentStageWorkflow(stage.ID, stage.StageTypeDescription);
            AssignWorkflow(newOccurrenceIncidentStageWorkflow);
            Add(newOccurrenceIncidentStageWorkflow);
            return newOccurrenceIncidentStageWorkflow;
        }

        /// <summary>
        /// InsertWorkflowItem places the entry according to insertStageID instead of appending it
        /// with Add. This path makes no AssignWorkflow call.
        /// </summary>
        internal OccurrenceIncidentStageWorkflow InsertNewOccurrenceIncidentStageWorkflow(int stageId, string stageTypeDescription, int insertStageID)
        {
            OccurrenceIncidentStageWorkflow newOccurrenceIncidentStageWorkflow = OccurrenceIncidentStageWorkflow.NewOccurrenceIncidentStageWorkflow(stageId, stageTypeDescription);
            InsertWorkflowItem(newOccurrenceIncidentStageWorkflow, insertStageID);
            return newOccurrenceIncidentStageWorkflow;
        }

        /// <summary>
        /// Each key is looked up as a related item ID, and the matching entry takes the value as
        /// its StageID. For example, {-3: 120} moves the entry found by -3 to stage 120. Keys with
        /// no matching entry are skipped without error, and an empty dictionary changes nothing.
        /// </summary>
        internal void ResolveTempStageIDs(Dictionary<int, int> resolvedIDs)
        {
            foreach (KeyValuePair<int, int> mapping in resolvedIDs)
            {
                OccurrenceIncidentStageWorkflow workflow = GetWorkflowItemByRelatedItemID(mapping.Key);
                if (workflow != null)
                {
                    workflow.StageID = mapping.Value;
                }
            }
        }

        /// <summary>
        /// Walks back from the entry's index while the preceding entries share its WorkflowOrder,
        /// and returns the index where that run starts. With orders [1, 2, 2, 2] and the entry at
        /// index 3, it accepts 2 and 1, stops at 0 because order 1 differs, and returns 1. If
        /// IndexOf gives -1, the loop never runs and -1 is returned.
        /// </summary>
        private int GetFirstGroupIndex(OccurrenceIncidentStageWorkflow workflow)
        {
            int firstGroupIndex = IndexOf(workflow);

            for (int i = firstGroupIndex - 1; i > -1; i--)
            {
                OccurrenceIncidentStageWorkflow prevWorkflow = this[i];
                if (prevWorkflow.WorkflowOrder != workflow.WorkflowOrder)
                    break;
                else
                    firstGroupIndex = i;
            }

            return firstGroupIndex;
        }

        /// <summary>
        /// Returns an empty collection with no checksum taken, since no Fetch runs.
        /// </summary>
        internal static OccurrenceIncidentStageWorkflowsCollection NewOccurrenceIncidentStageWorkflowsCollection()
        {
            return new OccurrenceIncidentStageWorkflowsCollection();
        }

        internal static OccurrenceIncidentStageWorkflowsCollection GetOccurrenceIncidentStageWorkflowsCollection(IBacchusGenericBusinessBase parent)
        {
            // Only the parent's ID is used; the parent must be non-null.
            return GetOccurrenceIncidentStageWorkflowsCollection(parent.ID);
        }

        internal static OccurrenceIncidentStageWorkflowsCollection GetOccurrenceIncidentStageWorkflowsCollection(int parentID)
        {
            // The GetList result is cast, so the session must hand back this collection type for a
            // DefaultCriteria built from parentID.
            return (OccurrenceIncidentStageWorkflowsCollection)Session.Instance().GetList(new DefaultCriteria(parentID, typeof(OccurrenceIncidentStageWorkflowsCollection)));
        }

        internal static OccurrenceIncidentStageWorkflowsCollection GetOccurrenceIncidentStageWorkflowsCollection(Csla.Data.SafeDataReader reader)
        {
            // Fills a fresh collection from the given reader through the reader overload of Fetch,
            // not through the Fetch(int) override below.
            OccurrenceIncidentStageWorkflowsCollection OccurrenceIncidentStageWorkflowsCollection = new OccurrenceIncidentStageWorkflowsCollection();

            OccurrenceIncidentStageWorkflowsCollection.Fetch(reader);
            return OccurrenceIncidentStageWorkflowsCollection;
        }

        #endregion
        #region -- Persistence methods, SQL

        protected override void Fetch(int parentID)
        {
            // The checksum is taken after base.Fetch so that mChecksum describes the entries just
            // loaded, which is the value CheckConcurrency compares with the server copy.
            base.Fetch(parentID);
            CalculateChecksum();
        }

        /// <summary>
        /// Checks the concurrency of workflows.  If the server list's checksum differ from the current list,
        /// a concurrency rule is added to the parent object's rule manager so that the parent object will
        /// be invalidated.
        /// </summary>
        /// <param name="parentObject"></param>
        /// <param name="serverCollection"></param>
        protected override void CheckConcurrency(IBacchusGenericBusinessBase parentObject, OccurrenceIncidentStageWorkflowsCollection serverCollection)
        {
            // A null server collection skips the check. When the checksums differ, parentObject is
            // cast to OccurrenceIncident, so any other parent type throws InvalidCastException at
            // that point.
            if (serverCollection != null && serverCollection.mChecksum != mChecksum)
                ((OccurrenceIncident)parentObject).SetStageWorkflowCollectionConcurrencyRule();
        }

        protected override OccurrenceIncidentStageWorkflowsCollection GetServerCollection(IBacchusGenericBusinessBase parentServerObject)
        {
            // The server-side parent must be an OccurrenceIncident; its StageWorkflows is the
            // collection whose checksum is compared.
            return ((OccurrenceIncident)parentServerObject).StageWorkflows;
        }

        protected override OccurrenceIncidentStageWorkflow PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            // Each reader row becomes one child through the entry type's own reader factory.
            return OccurrenceIncidentStageWorkflow.GetOccurrenceIncidentStageWorkflow(reader);
        }

         /// <summary>
         /// Stored procedure name supplied to the base class for its load.
         /// </summary>
         protected override string FetchSprocName
        {
            get
            {
                return "SelectOccurrenceIncidentStageWorkflowsByIncidentID";
            }
        }

        #endregion

    }
}
