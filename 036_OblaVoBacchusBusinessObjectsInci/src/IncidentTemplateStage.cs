/*
 * Holds one stage of an incident template: its type, owner, target duration, details, ordering and
 * its own collection of template actions, saved as a child of the template. A stage is either read
 * from a row by GetIncidentTemplateStage, which also loads its actions, or built new with a
 * session-issued ID, optionally copying another stage's type, owner, duration, details and
 * actions. Validation flags a missing stage type and a type already used elsewhere in the parent
 * collection, with rule keys prefixed by the ID. On save, GetParametersCollection picks the fields
 * to send for each update type, and DoUpdateChildCollections saves the actions with the same
 * update arguments.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Security;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using System.Linq;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable]
    public class IncidentTemplateStage : WorkflowItem
    {
        #region BusinessProperties

        /// <summary>
        /// The constructor creates this empty, and Fetch replaces it with the loaded collection;
        /// the Actions setter swaps it without marking the stage dirty.
        /// </summary>
        [AutoObserve, AutoDispose]
        private IncidentTemplateStageActionCollection mActions;

        /// <summary>
        /// -1 is the unset value here, and it is also the default value passed to GetParameter for
        /// these fields.
        /// </summary>
        private int mTargetDuration = -1;
        private int mOwnerPersonID = -1;
        private int mStageTypeID;
        private int mWorkflowOrder;
        private int mSortOrder;
        private bool mShowActionsWhenEmpty;
        /// <summary>
        /// Filled from the OwnerIsDeleted column and never changed afterwards.
        /// </summary>
        private bool mOwnerIsArchived;

        private string mDetails = string.Empty;
        private string mStageTypeName = string.Empty;
        private string mOwnerPersonName = string.Empty;

        [Visibility(VisibilityTargets.LIST)]
        public int OwnerPersonID
        {
            get { return this.mOwnerPersonID; }
            set
            {
                // Like the other persisted setters, this one marks the object dirty only when the
                // value actually changes, so assigning the same value leaves it clean.
                if (this.mOwnerPersonID != value)
                {
                    this.mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", this.mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Display text only: it is not sent in GetParametersCollection, and its setter does not
        /// mark the object dirty.
        /// </summary>
        public string OwnerPersonName
        {
            get { return this.mOwnerPersonName; }
            set { this.mOwnerPersonName = value; }
        }

        public bool OwnerIsArchived
        {
            get { return mOwnerIsArchived; }
        }

        public bool HasArchivedActionOwners
        {
            // Delegates to the action collection, so the answer depends on the actions loaded or
            // added to this stage.
            get { return mActions.HasArchivedActionOwners(); }
        }

        [Visibility(VisibilityTargets.LIST)]
        public int TargetDuration
        {
            get { return this.mTargetDuration; }
            set
            {
                if (this.mTargetDuration != value)
                {
                    this.mTargetDuration = value;
                    MarkDirtyNotify("TargetDuration", this.mTargetDuration);
                }
            }
        }

        public int StageTypeID
        {
            get { return this.mStageTypeID;   }
            set
            {
                if (value != this.mStageTypeID)
                {
                    this.mStageTypeID = value;
                    MarkDirtyNotify("StageTypeID", this.mStageTypeID);
                }
            }
        }

        /// <summary>
        /// Display text only, like OwnerPersonName: only StageTypeID is persisted.
        /// </summary>
        [Visibility(VisibilityTargets.LIST)]
        [SystemKeyField("StageTypeID")]
        public string StageTypeName
        {
            get { return this.mStageTypeName; }
            set { this.mStageTypeName = value; }
        }

        [Visibility(VisibilityTargets.LIST)]
        public bool ShowActionsWhenEmpty
        {
            get { return mShowActionsWhenEmpty; }
            set
            {
                if (value != this.mShowActionsWhenEmpty)
                {
                    this.mShowActionsWhenEmpty = value;
                    MarkDirtyNotify("ShowActionsWhenEmpty", mShowActionsWhenEmpty);
                }
            }
        }

        /// <summary>
        /// The stage is shown by its type name.
        /// </summary>
        public override string DisplayName
        {
            get { return StageTypeName; }
        }

        [Visibility(VisibilityTargets.LIST, Category = "SortOrder", Internal=true)]
        public override int WorkflowOrder
        {
            get { return mWorkflowOrder; }
            set
            {
                if (this.mWorkflowOrder != value)
                {
                    this.mWorkflowOrder = value;
                    MarkDirtyNotify("WorkflowOrder", this.mWorkflowOrder);
                }
            }
        }

        [Visibility(VisibilityTargets.LIST, Category = "SortOrder", Internal = true)]
        public override int SortOrder
        {
            get { return this.mSortOrder; }
            set
            {
                if (this.mSortOrder != value)
                {
                    this.mSortOrder = value;
                    MarkDirtyNotify("SortOrder", this.mSortOrder);
                }
            }
        }
        
        [Visibility(VisibilityTargets.LIST)]
        public IncidentTemplateStageActionCollection Actions
        {
            get { return this.mActions; }
            set { this.mActions = value; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Every instance, including the ones later filled by Fetch, first gets a fresh session ID
        /// and an empty action collection; Fetch then overwrites both.
        /// </summary>
        public IncidentTemplateStage()
        {
            this.SetID(OblaVo.CSLAUtils.Session.Session2.NewID);
            this.mActions = new IncidentTemplateStageActionCollection();
            this.mSuspendIEditable = false;
            MarkAsChild();
            RegisterToObjects();
        }

        /// <summary>
        /// Assigns the field directly, so the setter's change notification is skipped.
        /// </summary>
        public IncidentTemplateStage(int targetDuration) : this()
        {
            mTargetDuration = targetDuration;
        }

        public IncidentTemplateStage(IncidentTemplateStage templateStage)
            : this()
        {
            CopyFromExistingTemplateStage(templateStage);
        }

        /// <summary>
        /// WorkflowOrder, SortOrder and ShowActionsWhenEmpty are not copied, so the copy keeps
        /// their defaults and its own new ID. Each source action is passed to
        /// AddActionBasedOnExisting on the new collection.
        /// </summary>
        private void CopyFromExistingTemplateStage(IncidentTemplateStage templateStage)
        {
            this.mStageTypeID = templateStage.StageTypeID;
            this.mStageTypeName = templateStage.StageTypeName;
            this.mTargetDuration = templateStage.TargetDuration;
            this.mOwnerPersonID = templateStage.OwnerPersonID;
            this.mOwnerPersonName = templateStage.OwnerPersonName;
            this.mDetails = templateStage.Details;
            foreach (IncidentTemplateStageAction action in templateStage.Actions)
            {
                this.mActions.AddActionBasedOnExisting(action);
            }
        }

        public static IncidentTemplateStage NewIncidentTemplateStage()
        {
            return new IncidentTemplateStage();
        }

        public static IncidentTemplateStage NewIncidentTemplateStage(IncidentTemplateStage templateStage)
        {
            return new IncidentTemplateStage(templateStage);
        }

        #endregion
        [Visibility(VisibilityTargets.LIST)]
        public string Details
        {
            get { return mDetails; }
            set
            {
                if (mDetails != value)
                {
                    mDetails = value;
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        /// <summary>
        /// Equality is by reference: two distinct stages with the same type are not equal, although
        /// they share a hash code.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            // Example: a stage type ID of 5 hashes the string "IncidentTemplateStage/5".
            return ("IncidentTemplateStage/" + mStageTypeID.ToString()).GetHashCode();
        }

        /// <summary>
        /// Only Details is applied, as the incident stage's Summary.
        /// </summary>
        public void ApplyValuesTo(IncidentStage incidentStage)
        {
            incidentStage.Summary = Details;
        }
 
        #region IReferenceable Members

        public override string FriendlyName
        {
            get { return "Incident Template Stage"; }
        }

        #endregion

        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Returns null, so no criteria object exists for fetching a stage by itself.
        /// </summary>
        protected override CriteriaBase NewCriteria()
        {
            return null;
        }

        internal static IncidentTemplateStage GetIncidentTemplateStage(SafeDataReader reader)
        {
            IncidentTemplateStage child = new IncidentTemplateStage();
            child.Fetch(reader);
            return child;
        }

        /// <summary>
        /// Returns false when no type is chosen (-1), when there is no parent, or when the parent
        /// is not an IncidentTemplateStageCollection; otherwise the parent decides.
        /// </summary>
        private bool IsDuplicateIncidentStageType()
        {
            if (this.mStageTypeID != -1 && this.Parent != null)
            {
                IncidentTemplateStageCollection parent = this.Parent as IncidentTemplateStageCollection;
                return (parent != null) ? parent.IsStageTypeDuplicate(this) : false;
            }
            else return false;
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // A parent with a negative ID has no stored stages to compare against, so null is
            // returned; otherwise the stage with the same ID is looked up in the server template's
            // Stages.
            return parentServerObject.ID >= 0 ? (parentServerObject as IncidentTemplate).Stages.ItemByID(this.ID) : null;
        }

        protected override void CheckSimpleRules()
        {
            // Rule keys include the ID, so each stage gets its own
            // broken-rule entries.
            BrokenRules.Assert(string.Format("{0}StageTypeMissing", ID), "You must specify a type for this stage", "StageTypeID", this.StageTypeID == -1);
            // The duplicate check is re-evaluated on each rule pass, so changing another stage's
            // type can clear or raise this rule only when this stage is checked again.
            BrokenRules.Assert(string.Format("{0}StageTypeNotUnique", ID), 
                "The specified Stage Type has already been used in this template", "StageTypeID", this.IsDuplicateIncidentStageType());
            base.CheckSimpleRules();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            System.Collections.ArrayList parameters = new System.Collections.ArrayList();

            // Example: Insert sends IncidentTemplateID plus the seven field values, Modify sends
            // ID plus those seven, and Delete sends only ID.
            if (updateType == BusinessBaseUpdateType.Modify || updateType == BusinessBaseUpdateType.Delete)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
            }

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter("@IncidentTemplateID", this.ParentID, string.Empty, "Sql"));
            }
            if (updateType != BusinessBaseUpdateType.Delete)
            {
                parameters.Add(ConnectionFactory.GetParameter("@TargetDuration", this.mTargetDuration, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@OwnerPersonID", this.mOwnerPersonID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@Details", this.mDetails, string.Empty, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@StageTypeID", this.mStageTypeID, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@WorkflowOrder", this.mWorkflowOrder, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@SortOrder", this.mSortOrder, -1, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("@ShowActionsWhenEmpty", this.mShowActionsWhenEmpty, false, "Sql"));
            }

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        private void Fetch(SafeDataReader reader)
        {
            // Parent ID and ID are set before the actions are loaded below, so the stage passed to
            // that call already carries its stored identity.
            SetParentID(reader.GetInt32("IncidentTemplateID"));
            SetID(reader.GetInt32("ID"));
            mTargetDuration = reader.GetInt32("TargetDuration");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            this.mDetails = reader.GetString("Details");
            mStageTypeID = reader.GetInt32("StageTypeID");
            mStageTypeName = reader.GetString("StageTypeName");
            mWorkflowOrder = reader.GetInt32("WorkflowOrder");
            mSortOrder = reader.GetInt32("SortOrder");
            mShowActionsWhenEmpty = reader.GetBoolean("ShowActionsWhenEmpty");
            mOwnerIsArchived = reader.GetBoolean("OwnerIsDeleted");
            // Each fetched stage loads its own actions here, so reading many stages issues one
            // action load per stage.
            mActions = IncidentTemplateStageActionCollection.GetIncidentTemplateStageActionCollection(this);
            // Marks the stage as existing and clean, so later saves modify the row rather than
            // insert it.
            MarkOld();
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Actions are saved with this stage as their parent and with the same update
            // arguments; the null check covers a collection cleared through the Actions setter.
            if (mActions != null)
                mActions.Update(this, args);
        }
    }
}
