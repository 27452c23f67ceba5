/*
 * Holds the incident template's stage workflow items and moves them between the database, custom
 * serialization and live incidents. Reader-built lists are flagged with mFetchedFromReader, and
 * that flag decides two things on deserialization: whether children get temporary IDs and whether
 * deleted items are restored. GetObjectData and SafeDeserialize share one set of key names,
 * StageWorkflowN and DeletedStageWorkflowN, with counts written before the items. ApplyValuesTo
 * pushes each template item onto the matching incident stage workflow, and the factories build
 * empty, copied or reader-filled lists.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.DataAccess;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// A workflow list with custom ISerializable handling on top of the base list's behaviour.
    /// </summary>
    [Serializable]
    [ActiveObjects.RegisterNotify("___ALL_EVENTS___")]
    public class OccurrenceIncidentTemplateStageWorkflowsCollection :
        Core.Workflow.WorkflowItemsListBase<OccurrenceIncidentTemplateStageWorkflowsCollection,
            OccurrenceIncidentTemplateStageWorkflow>, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Set only after the StageWorkflowsCount entry has been read, and exposed to the base
        /// through RunDeserialization.
        /// </summary>
        bool mRunDeserializationHelper;
        /// <summary>
        /// True only for lists built by the reader factory, or restored from data where the flag
        /// was true.
        /// </summary>
        bool mFetchedFromReader;

        private OccurrenceIncidentTemplateStageWorkflowsCollection()
        {
            RegisterAndSubscribe();
        }

        /// <summary>
        /// Chains to the private constructor, so registration and subscription happen before any
        /// entries are read.
        /// </summary>
        public OccurrenceIncidentTemplateStageWorkflowsCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : this()
        {
            SafeDeserialize(info);
        }

        /// <summary>
        /// Entries are handled in the order the enumerator gives them. The
        /// DeletedStageWorkflowsCount case reads mFetchedFromReader, so that flag must be read
        /// first. GetObjectData adds it as the first entry.
        /// </summary>
        void SafeDeserialize(System.Runtime.Serialization.SerializationInfo info)
        {
            System.Runtime.Serialization.SerializationInfoEnumerator myEnumerator = info.GetEnumerator();
            myEnumerator.Reset();
            while (myEnumerator.MoveNext())
            {
                System.Runtime.Serialization.SerializationEntry entry = myEnumerator.Current;

                switch (entry.Name)
                {
                    case "StageWorkflowsCount":

                        int stageWorkflowsCount = info.GetInt32("StageWorkflowsCount");
                        for (int i = 0; i < stageWorkflowsCount; ++i)
                        {
                            OccurrenceIncidentTemplateStageWorkflow newChild =
                                ((OccurrenceIncidentTemplateStageWorkflow)
                                    info.GetValue(string.Format("StageWorkflow{0}", i),
                                        typeof (OccurrenceIncidentTemplateStageWorkflow)));
                            // Only lists that were not fetched from a reader get index-based
                            // temporary IDs. For example, three children get IDs 0, 1 and 2.
                            if (!mFetchedFromReader)
                            {
                                newChild.SetTempID(i);
                            }

                            Add(newChild);
                        }

                        // Leaves mCounter at the last index. With three children it is 2, the
                        // highest temporary ID given above.
                        mCounter = Count - 1;
                        mRunDeserializationHelper = true;
                        break;

                    case "DeletedStageWorkflowsCount":
                        // Deleted items are restored only for reader-fetched lists. Otherwise the
                        // entries are skipped and DeletedList stays empty.
                        if (!mFetchedFromReader)
                        {
                            break;
                        }

                        int deletedStagesCount = info.GetInt32("DeletedStageWorkflowsCount");
                        for (int j = 0; j < deletedStagesCount; ++j)
                        {
                            OccurrenceIncidentTemplateStageWorkflow deletedChild =
                                ((OccurrenceIncidentTemplateStageWorkflow)
                                    info.GetValue(string.Format("DeletedStageWorkflow{0}", j),
                                        typeof (OccurrenceIncidentTemplateStageWorkflow)));

                            DeletedList.Add(deletedChild);
                        }
                        break;

                    case "mFetchedFromReader":
                        mFetchedFromReader = info.GetBoolean("mFetchedFromReader");
                        break;
                }
            }
        }

        /// <summary>
        /// False until a StageWorkflowsCount entry is deserialized, even if that count is zero.
        /// </summary>
        protected override bool RunDeserialization
        {
            get { return mRunDeserializationHelper; }
        }

        internal void UpdateStageType(int stageID, int stageTypeID)
        {
            var workflow = GetWorkflowItemByRelatedItemID(stageID);

            // If not foundm it might mean that it was deleted - no need to get worried!
            if (workflow != null)
            {
                workflow.StageTypeID = stageTypeID;
            }
        }

        /// <summary>
        /// Appends, in the order of existing, whatever the factory builds from each of its items.
        /// The items of existing are not added themselves.
        /// </summary>
        internal void Add(OccurrenceIncidentTemplateStageWorkflowsCollection existing)
        {
            foreach (OccurrenceIncidentTemplateStageWorkflow incidentStageExisting in existing)
            {
                OccurrenceIncidentTemplateStageWorkflow incidentStageNew =
                    OccurrenceIncidentTemplateStageWorkflow.NewOccurrenceIncidentTemplateStageWorkflow(
                        incidentStageExisting);
                Add(incidentStageNew);
            }
        }

        internal OccurrenceIncidentTemplateStageWorkflow AddNewOccurrenceIncidentTemplateStageWorkflow(int stageID,
            int stageTypeID)
        {
            OccurrenceIncidentTemplateStageWorkflow flow =
                OccurrenceIncidentTemplateStageWorkflow.NewOccurrenceIncidentTemplateStageWorkflow(stageID, stageTypeID);
            AssignWorkflow(flow);
            Add(flow);
            return flow;
        }

        /// <summary>
        /// Unlike the Add variant, this does not call AssignWorkflow. Placement is left to
        /// InsertWorkflowItem, keyed by insertStageID.
        /// </summary>
        internal OccurrenceIncidentTemplateStageWorkflow InsertNewOccurrenceIncidentTemplateStageWorkflow(int stageID,
            int stageTypeID, int insertStageID)
        {
            OccurrenceIncidentTemplateStageWorkflow flow =
                OccurrenceIncidentTemplateStageWorkflow.NewOccurrenceIncidentTemplateStageWorkflow(stageID, stageTypeID);
            InsertWorkflowItem(flow, insertStageID);
            return flow;
        }

        internal static OccurrenceIncidentTemplateStageWorkflowsCollection NewOccurrenceIncidentTemplateStageWorkflowsCollection()
        {
            return new OccurrenceIncidentTemplateStageWorkflowsCollection();
        }

        /// <summary>
        /// Writes counts before items so SafeDeserialize can loop. For example, two live items and
        /// one deleted item give StageWorkflow0, StageWorkflow1 and DeletedStageWorkflow0.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("mFetchedFromReader", mFetchedFromReader);

            info.AddValue("StageWorkflowsCount", Count);

            for (int i = 0; i < Count; ++i)
            {
                info.AddValue(string.Format("StageWorkflow{0}", i), this[i]);
            }

            info.AddValue("DeletedStageWorkflowsCount", DeletedList.Count);

            for (int i = 0; i < DeletedList.Count; ++i)
            {
                info.AddValue(string.Format("DeletedStageWorkflow{0}", i), DeletedList[i]);
            }
        }

        internal void ApplyValuesTo(OccurrenceIncident incident, int startIndex)
        {
            // Retrieve the order of the very first workflow (we need just one for
            // the roll up). We need to substract 1 because startIndex is 0-based and the work flow list is
            // 1 based.
            double currentOrder = startIndex > 0 ? incident.StageWorkflows[startIndex -1].WorkflowOrder : 0;

            // Loop through
            foreach (OccurrenceIncidentTemplateStageWorkflow templateWorkflow in this)
            {
                // Get both the stage and the corresponding workflow
                OccurrenceIncidentStage incidentStage = incident.Stages.First(p => p.WorkflowStageId == templateWorkflow.StageID);
                // The incident stage is matched by WorkflowStageId. First throws
                // InvalidOperationException when no stage matches a template's StageID.
                OccurrenceIncidentStageWorkflow workflow = incident.StageWorkflows.GetWorkflowItemByRelatedItemID(incidentStage.ID);
                    
                // Apply the template workflow to the incident workflow
                templateWorkflow.ApplyValuesTo(workflow, (int) currentOrder);

                // Call csla's application service
                workflow.BeginEdit();
                // BeginEdit followed at once by ApplyEdit commits the values just applied as one
                // edit level.
                workflow.ApplyEdit();

                // Update index
                startIndex++;
            }
        }

        /// <summary>
        /// The flag is set after Fetch, so it is already true by the time this list is serialized.
        /// </summary>
        internal static OccurrenceIncidentTemplateStageWorkflowsCollection GetOccurrenceIncidentTemplateStageWorkflowsCollection(Csla.Data.SafeDataReader reader)
        {
            OccurrenceIncidentTemplateStageWorkflowsCollection ic = new OccurrenceIncidentTemplateStageWorkflowsCollection();

            ic.Fetch(reader);
            ic.mFetchedFromReader = true;
            return ic;
        }

        /// <summary>
        /// Calls SetNew on each child in the live list. Items in DeletedList are left unchanged.
        /// </summary>
        public void MarkForUpgrade()
        {
            foreach (OccurrenceIncidentTemplateStageWorkflow child in this)
            {
                child.SetNew();
            }
        }

        protected override OccurrenceIncidentTemplateStageWorkflow PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            return OccurrenceIncidentTemplateStageWorkflow.NewOccurrenceIncidentTemplateStageWorkflow(reader);
        }
    }
}
