/*
 * Models one stage entry in an incident's stage workflow: a child object that links an incident to
 * a stage and carries its workflow order and sort order. The generic base reads a row by column
 * name, builds the save parameters and copies refreshed values. The concrete class adds
 * construction, display members and the lookup of its stored counterpart on the parent incident.
 * New entries get a fresh ID and are marked as children. Incident and stage IDs are sent only on
 * insert, so later saves change only the order fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class OccurrenceIncidentStageWorkflow : OccurrenceIncidentStageWorkflowBase<OccurrenceIncidentStageWorkflow>
    {
        #region Constructor

        private OccurrenceIncidentStageWorkflow()
        {
            SetID(NewID);
            // Marking the entry as a child ties its saving to the parent rather than to itself.
            MarkAsChild();
        }

        private OccurrenceIncidentStageWorkflow(int stageID, string stageDescription)
            : this()
        {
            mStageID = stageID;
            mStageDescription = stageDescription;
        }

        #endregion

        #region IWorkflowItem Members

        public int StageID
        {
            get { return base.StageID; }
            // The internal setter writes the same field that the base getter returns, which lets
            // code in this assembly change the stage, while the base property stays read-only.
            internal set { mStageID = value; }
        }

        public override int RelatedItemID
        {
            get
            {
                // The related item of a workflow entry is its stage, so both values are the same.
                return StageID;
            }
        }

        public override string DisplayValue
        {
            get
            {
                return mStageDescription;
            }
        }

        public string StageName
        {
            get
            {
                // Returns only the last segment of the stage description path, as given by
                // PathUtilities.GetPathLeaf.
                return PathUtilities.GetPathLeaf(StageDescription);
            }
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentStageWorkflow NewOccurrenceIncidentStageWorkflow(int stageID, string stageDescription)
        {
            return new OccurrenceIncidentStageWorkflow(stageID, stageDescription);
        }

        internal static OccurrenceIncidentStageWorkflow GetOccurrenceIncidentStageWorkflow(SafeDataReader reader)
        {
            // Fetch replaces both constructor values with the row's stage ID and description.
            OccurrenceIncidentStageWorkflow result = new OccurrenceIncidentStageWorkflow(-1, "");
            result.Fetch(reader, true);
            return result;
        }

        protected override OccurrenceIncidentStageWorkflow GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            // Only a parent that already has a non-negative ID can hold a stored counterpart. That
            // counterpart is then found by this entry's own ID among the incident's stage
            // workflows; otherwise the result is null.
            if (parentServerObject.ID >= 0)
            {
                return (parentServerObject as OccurrenceIncident).StageWorkflows.ItemByID(ID);
            }
            return null;
        }
        #endregion
    }

    [Serializable]
    public abstract class OccurrenceIncidentStageWorkflowBase<T> : WorkflowItemBase<T> where T : OccurrenceIncidentStageWorkflowBase<T>
    {
        #region Business Methods

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Columns are read by name whatever textBased says, so true is passed to the base.
            // ResetChildCollections runs last, after every value is in place.
            FetchViaColumnNames(reader);
            base.Fetch(reader, true);
            ResetChildCollections();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32("ID"));
            base.SetParentID(reader.GetInt32("IncidentID"));
            mStageID = reader.GetInt32("StageID");
            mStageDescription = reader.GetString("StageDescription");
            mWorkflowOrder = reader.GetInt32("WorkflowOrder");
            mSortOrder = reader.GetInt32("SortOrder");
            // Copies the 8-byte row version into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        protected override void ReFetch()
        {
        }

        #endregion

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            // A new collection is built here instead of extending the base one, so only the
            // parameters added below are sent.
            Collection<IDataParameter> paramCollection = new Collection<IDataParameter>();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramCollection.Add(ConnectionFactory.GetParameter("ID", this.ID));
            }
            paramCollection.Add(ConnectionFactory.GetParameter("WorkflowOrder", mWorkflowOrder));
            paramCollection.Add(ConnectionFactory.GetParameter("SortOrder", mSortOrder));
            // The incident and stage are sent only on insert, so a Modify sends just the ID and
            // the two order fields.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                paramCollection.Add(ConnectionFactory.GetParameter("IncidentID", ParentID));
                paramCollection.Add(ConnectionFactory.GetParameter("StageID", mStageID));
            }
            return paramCollection;
        }

        #region Validation Rules

        protected override void CopyValuesFrom(T refreshed)
        {
            // A null refreshed object leaves every value as it was.
            if (refreshed != null)
            {
                mStageID = refreshed.StageID;
                mStageDescription = refreshed.StageDescription;
                mWorkflowOrder = refreshed.WorkflowOrder;
                mSortOrder = refreshed.SortOrder;
            }
        }

        protected override void AddClientSideRules()
        {
            // Limits StageDescription to 2000 characters.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("StageDescription", "", 2000));
        }

        #endregion

        #region Attributes
        /// <summary>
        /// Starts at -1 until a constructor, fetch or copy sets a stage.
        /// </summary>
        protected int mStageID = -1;
        protected string mStageDescription = string.Empty;
        #endregion

        #region Business Properties and Methods

        public virtual int StageID
        {
            get { return mStageID; }
        }

        [Visibility(VisibilityTargets.Core)]
        public virtual string StageDescription
        {
            get { return mStageDescription; }
            set 
            {
                if (value != mStageDescription)
                {
                    mStageDescription = value;
                    PropertyHasChanged("StageDescription");
                }
            }
        }

        #endregion
    }
}
