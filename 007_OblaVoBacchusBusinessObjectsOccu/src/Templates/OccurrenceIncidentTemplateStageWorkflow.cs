/*
 * Represents one stage in an occurrence incident template's workflow as a child object. It holds
 * the stage ID, stage type ID, workflow order and sort order, which are fields kept by its base
 * class. An instance can be created from IDs, copied from another instance, filled from a reader
 * row, or rebuilt by custom serialization. That serialization writes named values in GetObjectData
 * and reads them back by name, restoring the ID and the dirty, new and deleted flags.
 * GetParametersCollection supplies stored-procedure parameters for insert and modify and hands
 * delete to the base. ApplyValuesTo copies the orders onto an OccurrenceIncidentStageWorkflow,
 * shifting the workflow order by a delta.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    [Serializable()]
    public class OccurrenceIncidentTemplateStageWorkflow : OccurrenceIncidentTemplateStageWorkflowBase<OccurrenceIncidentTemplateStageWorkflow>, ISerializable
    {
        #region variables

        /// <summary>
        /// Filled from the StageDescription column. GetObjectData does not write it, so it is empty
        /// after deserialization.
        /// </summary>
        [NonSerialized]
        string mDisplayValue = string.Empty;
        #endregion

        #region constructors

        private OccurrenceIncidentTemplateStageWorkflow()
        {
            MarkAsChild();
        }

        private OccurrenceIncidentTemplateStageWorkflow(int stageID, int stageTypeID)
            : this()
        {
            mStageID = stageID;
            mStageTypeID = stageTypeID;
        }

        /// <summary>
        /// The copy takes the stage, the type and both orders, but not the ID.
        /// </summary>
        private OccurrenceIncidentTemplateStageWorkflow(OccurrenceIncidentTemplateStageWorkflow existing)
            : this()
        {
            mStageID = existing.StageID;
            mStageTypeID = existing.StageTypeID;
            mWorkflowOrder = existing.WorkflowOrder;
            mSortOrder = existing.SortOrder;
        }

        public OccurrenceIncidentTemplateStageWorkflow(SerializationInfo info, StreamingContext context)
            : this()
        {
            // MarkOld resets the new and dirty state first, so a flag is raised again only when
            // its serialized value is true.
            this.MarkOld();
            SafeDeserialize(info);
        }

        #endregion

        #region De/Serialization Methods

        private void SafeDeserialize(SerializationInfo info)
        {
            // Only known entry names are read, so Version is skipped, and a missing entry leaves
            // its field at the default.
            SerializationInfoEnumerator infos = info.GetEnumerator();
            infos.Reset();

            while (infos.MoveNext())
            {
                SerializationEntry infoValue = infos.Current;
                switch (infoValue.Name)
                {
                    case "StageID":
                        mStageID = info.GetInt32("StageID");
                        break;
                    case "StageTypeID":
                        mStageTypeID = info.GetInt32("StageTypeID");
                        break;
                    case "WorkflowOrder":
                        mWorkflowOrder = info.GetInt32("WorkflowOrder");
                        break;
                    case "SortOrder":
                        mSortOrder = info.GetInt32("SortOrder");
                        break;
                    case "ID":
                        SetID(info.GetInt32("ID"));
                        break;
                    case "IsDirty":
                        if (info.GetBoolean("IsDirty"))
                            MarkDirty();
                        break;
                    case "IsNew":
                        if (info.GetBoolean("IsNew"))
                            MarkNew();
                        break;
                    case "IsDeleted":
                        if (info.GetBoolean("IsDeleted"))
                            MarkDeleted();
                        break;
                }
            }
        }

        #endregion //De/Serialization Methods

        internal void SetTempID(int value)
        {
            SetID(value);
        }

        /// <summary>
        /// The related item is the stage this row points to, not the workflow row itself.
        /// </summary>
        public override int RelatedItemID { get { return StageID; } }

        public override string DisplayValue { get { return mDisplayValue; } }

        #region factory methods

        internal static OccurrenceIncidentTemplateStageWorkflow NewOccurrenceIncidentTemplateStageWorkflow(int stageID, int stageTypeID)
        {
            return new OccurrenceIncidentTemplateStageWorkflow(stageID, stageTypeID);
        }

        internal static OccurrenceIncidentTemplateStageWorkflow NewOccurrenceIncidentTemplateStageWorkflow(OccurrenceIncidentTemplateStageWorkflow workflow)
        {
            return new OccurrenceIncidentTemplateStageWorkflow(workflow);
        }

        internal static OccurrenceIncidentTemplateStageWorkflow NewOccurrenceIncidentTemplateStageWorkflow(SafeDataReader reader)
        {
            OccurrenceIncidentTemplateStageWorkflow workflow = new OccurrenceIncidentTemplateStageWorkflow();
            workflow.Fetch(reader, true);

            return workflow;
        }

        #endregion

        #region ISerializable Methods

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Version is written as 1 but SafeDeserialize never reads it.
            info.AddValue("Version", 1);
            info.AddValue("StageID", mStageID);
            info.AddValue("StageTypeID", mStageTypeID);
            info.AddValue("WorkflowOrder", mWorkflowOrder);
            info.AddValue("SortOrder", mSortOrder);
            info.AddValue("IsDirty", IsDirty);
            info.AddValue("IsDeleted", IsDeleted);
            info.AddValue("IsNew", IsNew);
            info.AddValue("ID", ID);
        }

        #endregion 

        #region methods
        
        internal void ApplyValuesTo(OccurrenceIncidentStageWorkflow newWorkflow, int workflowDelta)
        {
            // Example: with WorkflowOrder 2 and workflowDelta 3 the target gets 5, while SortOrder
            // is copied unchanged.
            newWorkflow.WorkflowOrder = mWorkflowOrder + workflowDelta;
            newWorkflow.SortOrder = mSortOrder;
        }
        
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> Params = new Collection<IDataParameter>();

            // Delete returns the base parameters before any of the ones below are built.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            // Insert sends the template from ParentID plus the stage, Modify sends ID instead, and
            // both then add the two orders. Example: an insert yields TemplateID, TemplateStageID,
            // WorkflowOrder and SortOrder.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                Params.Add(ConnectionFactory.GetParameter("TemplateID", this.ParentID, -1));
                Params.Add(ConnectionFactory.GetParameter("TemplateStageID", this.mStageID, -1));
            }

            if (updateType == BusinessBaseUpdateType.Modify)
                Params.Add(ConnectionFactory.GetParameter("ID", this.ID, -1));

            Params.Add(ConnectionFactory.GetParameter("WorkflowOrder", this.mWorkflowOrder, -1));
            Params.Add(ConnectionFactory.GetParameter("SortOrder", this.mSortOrder, -1));

            return Params;
        }

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            // The base reads its columns first, and then the ID and the display text are set here.
            base.FetchViaColumnNames(reader);

            SetID(reader.GetInt32("ID"));
            mDisplayValue = reader.GetString("StageDescription");
        }

        #endregion

        protected override OccurrenceIncidentTemplateStageWorkflow GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // The cast throws if the parent server object is not a template. The match is found by
            // this object's ID in the parent's StageWorkflows.
            var parent = (OccurrenceIncidentTemplate)parentServerObject;
            OccurrenceIncidentTemplateStageWorkflow existingObject = parent.StageWorkflows.ItemByID(this.ID);

            return existingObject;
        }
    }
}
