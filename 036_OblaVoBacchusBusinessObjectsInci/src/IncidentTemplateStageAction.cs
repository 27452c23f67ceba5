/*
 * Represents one action within an incident template stage: details, an owner person, a target
 * duration and a sort order. It is created blank, as a copy of another action, or from a reader
 * row. Its collection gives new actions temporary IDs through SetTempID, and reordering is
 * delegated to the parent IncidentTemplateStageActionCollection. GetParametersCollection shapes
 * the stored-procedure parameters for insert, modify and delete.
 */
using System;
using System.ComponentModel;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentTemplateStageAction : BacchusBusinessBase
    {
        /// <summary>
        /// Starts with a session-issued ID, which is replaced by Fetch for stored rows or by
        /// SetTempID for actions the collection adds.
        /// </summary>
        private IncidentTemplateStageAction()
        {
            SetID(CSLAUtils.Session.Session2.NewID);
            MarkAsChild();
            mSuspendIEditable = false;
        }

        /// <summary>
        /// Copies only duration, details, owner and sort order, so the new action keeps its own
        /// fresh ID and parent. Its archived-owner flag stays false.
        /// </summary>
        public IncidentTemplateStageAction(IncidentTemplateStageAction templateStageAction)
            : this()
        {
            CopyFromExistingTemplateStageAction(templateStageAction);
        }

        private void CopyFromExistingTemplateStageAction(IncidentTemplateStageAction templateStageAction)
        {
            mTargetDuration = templateStageAction.TargetDuration;
            mDetails = templateStageAction.Details;
            mOwnerPersonID = templateStageAction.OwnerPersonID;
            mSortOrder = templateStageAction.SortOrder;
        }

        #region Business Properties

        private int mTargetDuration;
        private string mDetails = string.Empty;
        private int mOwnerPersonID = -1;
        private int mSortOrder;
        /// <summary>
        /// Read-only flag, set only by Fetch from the OwnerIsDeleted column, and used by the
        /// collection's HasArchivedActionOwners.
        /// </summary>
        private bool mOwnerIsArchived;

        [Visibility(VisibilityTargets.Dialog)]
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

        [Visibility(VisibilityTargets.Dialog)]
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (mOwnerPersonID != value)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Changed through MoveAction, and used by ApplySortOnSortOrder as the key for an ascending
        /// sort.
        /// </summary>
        [Visibility(VisibilityTargets.Dialog, Internal = true, Category = "SortOrder")]
        public int SortOrder
        {
            get { return mSortOrder; }
            set
            {
                if (mSortOrder != value)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }

        [Visibility(VisibilityTargets.Dialog)]
        public int TargetDuration
        {
            get { return mTargetDuration; }
            set
            {
                if (mTargetDuration != value)
                {
                    mTargetDuration = value;
                    MarkDirtyNotify("TargetDuration", mTargetDuration);
                }
            }
        }

        public bool OwnerIsArchived
        {
            get { return mOwnerIsArchived; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The parent collection adjusts this action's SortOrder by offset and re-sorts. The Parent
        /// must be an IncidentTemplateStageActionCollection.
        /// </summary>
        public void MoveBy(int offset)
        {
            (Parent as IncidentTemplateStageActionCollection).MoveAction(this, offset);
        }

        #endregion

        #region Factory Methods

        public static IncidentTemplateStageAction NewIncidentTemplateStageAction()
        {
            return new IncidentTemplateStageAction();
        }

        public static IncidentTemplateStageAction NewIncidentTemplateStageAction(IncidentTemplateStageAction templateStageAction)
        {
            return new IncidentTemplateStageAction(templateStageAction);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// No criteria are produced, so this object is not fetched by criteria on its own. It is
        /// loaded through its collection.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return null;
        }

        protected override void ReFetch()
        {
        }

        public override string FriendlyName
        {
            get { return ID.ToString(); }
        }

        /// <summary>
        /// Finds the action with this ID among the parent stage's Actions. With no parent server
        /// object, the result is null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as IncidentTemplateStage).Actions.ItemByID(ID);
            }
            else
            {
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Lets the collection replace the ID with its counter value, which gives 1, 2, 3 and so on
        /// for successive additions.
        /// </summary>
        internal void SetTempID(int value)
        {
            SetID(value);
        }

        #region Data Access

        /// <summary>
        /// Returns object instead of the concrete type, but the instance is always an
        /// IncidentTemplateStageAction loaded from the current row.
        /// </summary>
        internal static object GetIncidentTemplateStageAction(CSLA.Data.SafeDataReader reader)
        {
            IncidentTemplateStageAction obj = new IncidentTemplateStageAction();
            obj.Fetch(reader);
            return obj;
        }

        /// <summary>
        /// Returns the data as an array of datafactory parameters
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(Common.BusinessBaseUpdateType updateType)
        {

            System.Collections.ArrayList p = new System.Collections.ArrayList();
            // Delete and Modify identify the row by @ID. Only Insert sends the parent stage ID, so
            // an action never moves to another stage on modify.
            if (updateType == Common.BusinessBaseUpdateType.Delete || updateType == Common.BusinessBaseUpdateType.Modify)
            {
                p.Add(DataAccess.ConnectionFactory.GetParameter("@ID", ID));
            }

            if (updateType == Common.BusinessBaseUpdateType.Insert)
            {
                p.Add(DataAccess.ConnectionFactory.GetParameter("@IncidentTemplateStageID", ParentID, string.Empty));
            }

            // Delete sends nothing beyond @ID.
            if (updateType != Common.BusinessBaseUpdateType.Delete)
            {
                p.Add(DataAccess.ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@Details", mDetails, string.Empty));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@SortOrder", mSortOrder));
                p.Add(DataAccess.ConnectionFactory.GetParameter("@TargetDuration", mTargetDuration));
            }
            return (IDataParameter[])p.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Fetches an object from the database
        /// </summary>
        private void Fetch(CSLA.Data.SafeDataReader reader)
        {
            // Both values set in the constructor are overwritten here by the stored parent and ID.
            SetParentID(reader.GetInt32("IncidentTemplateStageID"));
            SetID(reader.GetInt32("ID"));
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mDetails = reader.GetString("Details");
            mSortOrder = reader.GetInt32("SortOrder");
            mTargetDuration = reader.GetInt32("TargetDuration");
            // The OwnerIsDeleted column feeds OwnerIsArchived.
            mOwnerIsArchived = reader.GetBoolean("OwnerIsDeleted");
            MarkOld();
        }

        #endregion

    }
}
