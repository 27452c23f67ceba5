/*
 * Models one action inside an incident stage as a CSLA child object. An action is created blank,
 * created from a template action (which copies only the owner), or loaded from a reader row. It
 * reaches its owning stage through the parent collection to decide whether it can be completed,
 * reopened or counted as overdue. Setters mark the object dirty only when a value really changes.
 * On save, the transaction captured in DoBeforeUpdate is the one CheckNumberUnique queries on.
 * AssignServerDefaults fills in the creator, the completer and the can-start date, and
 * GetParametersCollection builds the stored-procedure parameters for insert or modify.
 */
using System;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents {

    [Serializable()]
    public class IncidentStageAction : OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase {

        #region Business Methods

        #region Property Declarations and overrides

        /// <summary>
        /// Held only so the number-uniqueness query can run on the update's transaction. The
        /// attributes keep it out of serialization and out of undo snapshots.
        /// </summary>
        [NonSerialized]
        [NotUndoable()]
        private IDbTransaction mCheckNumberTransaction;
        private int mOwnerPersonID = -1;
        /// <summary>
        /// A value of -1 means no number has been assigned yet; CheckNumberUnique then asks the
        /// owning stage for one.
        /// </summary>
        private int mNumber = -1;
        private string mOwnerPersonName = string.Empty;
        private string mDetails = string.Empty;
        /// <summary>
        /// Starts empty. The true flag makes an empty date count as the minimum date, and Fetch
        /// passes the same setting back when it reads the column.
        /// </summary>
        private SmartDate mTargetDate = new SmartDate(true);
        private string mResponseDetails = string.Empty;
        private SmartDate mCompletedDate = new SmartDate(true);
        private int mCompletedByPersonID = -1;
        private string mCompletedByPersonName = string.Empty;
        /// <summary>
        /// A value of -1 means the creator is unset, and AssignServerDefaults replaces it with the
        /// current user.
        /// </summary>
        private int mCreatedByPersonID = -1;
        private SmartDate mCanStartDate = new SmartDate(true);

        /// <summary>
        /// Each new instance is marked as a child and takes a fresh ID from Session2.NewID; Fetch
        /// later overwrites that ID with the stored one.
        /// </summary>
        private IncidentStageAction() {
            MarkAsChild();
            SetID(OblaVo.CSLAUtils.Session.Session2.NewID);
        }

        #endregion

        /// <summary>
        /// Comes from ParentID, which Fetch sets from the IncidentStageID column; it is passed to
        /// the uniqueness query and to the insert and modify parameters.
        /// </summary>
        public int IncidentStageID {
            get {
                return ParentID;
            }
        }

        /// <summary>
        /// Gets or sets the Number.
        /// </summary>
        /// <value>The Number.</value>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        public int Number {
            get {
                return mNumber;
            }
            set {
                // Assigning the current value is a no-op, so no dirty flag and no change
                // notification are raised.
                if (value != mNumber) {
                    mNumber = value;
					MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        /// <summary>
        /// Gets the Number.
        /// </summary>
        /// <value>The Number.</value>
        public object ActionNumber {
            get {
                return mNumber;
            }
        }

        public int OwnerPersonID {
            get {
                return mOwnerPersonID;
            }
            set {
                if (value != mOwnerPersonID) {
                    mOwnerPersonID = value;
					MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("OwnerPersonID")]
        public string OwnerPersonName {
            get {
                return mOwnerPersonName;
            }
            // The setter does not mark the object dirty, and the name is not among the saved
            // parameters; only OwnerPersonID is written.
            set {
                mOwnerPersonName = value;
            }
        }

        /// <summary>
        /// Gets or sets the Details.
        /// </summary>
        /// <value>The Details.</value>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        public string Details {
            get {
                return mDetails;
            }
            set {
                if (value != mDetails) {
                    mDetails = value;
					MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        /// <summary>
        /// Gets or sets the TargetDate.
        /// </summary>
        /// <value>The TargetDate.</value>
        public string TargetDate {
            get {
                // The shared date format is applied before every read, so Text reflects the
                // current format.
                CommonTypes.DateFormat.ApplyFormat(mTargetDate);
                return mTargetDate.Text;
            }
            set {
                // The incoming text is compared with the stored text; an unchanged value leaves
                // the object clean.
                if (value != mTargetDate.Text) {
                    mTargetDate.Text = value;
					MarkDirtyNotify("TargetDate", mTargetDate);
                }
            }
        }

        /// <summary>
        /// Gets the TargetDate.
        /// </summary>
        /// <value>The TargetDate.</value>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        public DateTime TargetDateTime {
            get {
                return mTargetDate.Date;
            }
        }

        /// <summary>
        /// Gets or sets the ResponseDetails.
        /// </summary>
        /// <value>The ResponseDetails.</value>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        public string ResponseDetails {
            get {
                return mResponseDetails;
            }
            set {
                if (value != mResponseDetails) {
                    mResponseDetails = value;
					MarkDirtyNotify("ResponseDetails", mResponseDetails);
                }
            }
        }

        /// <summary>
        /// Gets or sets the CompletedDate.
        /// </summary>
        /// <value>The CompletedDate.</value>
        public string CompletedDate {
            get {
                CommonTypes.DateFormat.ApplyFormat(mCompletedDate);
                return mCompletedDate.Text;
            }
            set {
                if (value != mCompletedDate.Text) {
                    mCompletedDate.Text = value;
					MarkDirtyNotify("CompletedDate", mCompletedDate);
                }
            }
        }

        /// <summary>
        /// Gets the CompletedDate.
        /// </summary>
        /// <value>The CompletedDate.</value>
        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        [OblaVo.Bacchus.Traceability.ActionSubType(OblaVo.Bacchus.Traceability.ActionName.CompletedDateChanged)]
        public DateTime CompletedDateTime {
            get {
                return mCompletedDate.Date;
            }
        }

        public int CompletedByPersonID {
            get {
                return mCompletedByPersonID;
            }
            set {
                if (value != mCompletedByPersonID) {
                    mCompletedByPersonID = value;
					MarkDirtyNotify("CompletedByPersonID", mCompletedByPersonID);
                }
            }
        }

        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        [OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyField("CompletedByPersonID")]
        public string CompletedByPersonName {
            get {
                return mCompletedByPersonName;
            }
        }

        [OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.View)]
        public int CreatedByPersonID {
            get {
                return mCreatedByPersonID;
            }
        }

        #endregion

        /// <summary>
        /// Returns whether this action can be marked as completed
        /// </summary>
        /// <value></value>
        public bool CanComplete {
            get {
                // An action can be completed only while it is still open and its stage's workflow
                // status is CanStart; a detached action therefore can never be completed.
                return !Completed && OwningStageCanStart;
            }
        }

        /// <summary>
        /// Returns whether this action has been marked as completed
        /// </summary>
        /// <value></value>
        internal bool Completed {
            get {
                // Completion rests solely on CompletedDate being non-empty, so clearing that date
                // makes the action open again.
                return !mCompletedDate.IsEmpty;
            }
        }

        /// <summary>
        /// Returns whether this action can be reopened
        /// </summary>
        /// <value></value>
        public bool CanReOpen {
            get {
                return !OwningStageClosed && Completed;
            }
        }

        public bool OwningStageClosed {
            get {
                // Walks from the action to its collection and then to the stage. If either link is
                // missing or of another type, the action counts as not closed.
                IncidentStageActionsCollection actions = this.Parent as IncidentStageActionsCollection;
                if (actions != null) {
                    IncidentStage stage = actions.Parent as IncidentStage;
                    if (stage != null) {
                        return stage.Closed;
                    }
                }
                return false;
            }
        }

        public bool OwningStageCanStart {
            get {
                // Returns false when the action is detached, which also makes CanComplete false.
                IncidentStageActionsCollection actions = this.Parent as IncidentStageActionsCollection;
                if (actions != null) {
                    IncidentStage stage = actions.Parent as IncidentStage;
                    if (stage != null) {
                        return stage.WorkflowStatus == CommonTypes.WorkflowStatus.CanStart;
                    }
                }
                return false;
            }
        }

        public void RemoveFromCollection() {
			IncidentStageActionsCollection actions = this.Parent as IncidentStageActionsCollection;
			if (actions != null) {
				// Does nothing when the action is not in an IncidentStageActionsCollection.
				actions.Remove(this);					
			}
		}

        /// <summary>
        /// Returns whether this action is open and past its target date
        /// </summary>
        /// <value></value>
        internal bool IsOverdue {
            get {
                // Open actions with no target date are never overdue.
                if (!Completed && !mTargetDate.IsEmpty) {
                    DateTime target = mTargetDate.Date;
                    // If the target carries a time of day, the action becomes overdue the moment
                    // the current time passes it.
                    if (target.TimeOfDay.Ticks > 0) {
                        return target.CompareTo(DateTime.Now) < 0;
                    }
                    // A date-only target becomes overdue the day after it. For a target of day 10,
                    // target+1 is day 11; on day 10 that is later than today, so the action is not
                    // overdue, and from day 11 onward it is.
                    return target.AddDays(1).CompareTo(DateTime.Today) < 1;
                }
                return false;
            }
        }

        public override string FriendlyName {
            get {
                IncidentStage stage = GetParentStage();
                // When there is no parent stage the prefix is empty; number 3 then gives " - 3".
                return  string.Format("{0} - {1}", (stage != null) ? stage.IncidentStageTypeName : "", mNumber);
            }
        }

		#region Factory Methods

		internal static IncidentStageAction NewIncidentStageAction() {
			return new IncidentStageAction();
		}

		internal static IncidentStageAction NewIncidentStageAction(IncidentTemplateStageAction templateAction) {
			IncidentStageAction action = new IncidentStageAction();
			// Only the owner is copied. The number stays -1, so one is assigned when the action is
			// saved.
			action.OwnerPersonID = templateAction.OwnerPersonID;
			return action;
		}

		internal static IncidentStageAction GetIncidentStageAction(SafeDataReader reader) {
			IncidentStageAction action = new IncidentStageAction();
			// Fetch marks the loaded object old, so it starts as an existing, unchanged record.
			action.Fetch(reader);
			return action;
		}

		internal void MarkActionDirty() {
			// Lets other types in the assembly flag this action for saving without changing any
			// property.
			MarkDirty();
		}

		#endregion

		#region Fetch

		/// <summary>
		/// Fetch the object from the reader.
		/// </summary>
		private void Fetch(SafeDataReader reader) {
			// Fields are assigned directly rather than through the setters, so loading raises no
			// dirty marks or notifications.
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("IncidentStageID"));
			mNumber = reader.GetInt32("Number");
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mDetails = reader.GetString("Details");
			mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
			mResponseDetails = reader.GetString("ResponseDetails");
			mCompletedDate = reader.GetSmartDate("CompletedDate", this.mCompletedDate.EmptyIsMin);
			mCompletedByPersonID = reader.GetInt32("CompletedByPersonID");
			mCompletedByPersonName = reader.GetString("CompletedByPersonName");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			this.mCanStartDate = reader.GetSmartDate("CanStartDate", this.mTargetDate.EmptyIsMin);
			// Copies eight bytes of the Version column into VersionString.
			reader.GetBytes("Version", 0, VersionString, 0, 8);

			// Must run last, because it sets permissions from the final ID and then calls MarkOld.
			ApplySecurity();
		}

        private void ApplySecurity() {
            OblaVo.Bacchus.ServiceClient.SecurityClient client = OblaVo.Bacchus.ServiceClient.SecurityClient.GetInstance();
            // The cast throws if the current thread's identity is not a BacchusIdentity.
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            // Permissions are fetched per instance from the security service, keyed by session,
            // user and this action's ID.
            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(identity.SessionID, this, OblaVo.Bacchus.Security.Common.SecurableObjectType.IncidentStageAction, identity.UserID, ID);
            mCanView = true;
            this.MarkOld();
        }
        #endregion

        #region DataPortal

        protected override void DoBeforeUpdate(UpdateEventArgs args) {
            // The transaction is stored before the base logic runs so the uniqueness query can
            // join it.
            mCheckNumberTransaction = args.Transaction;
            base.DoBeforeUpdate(args);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
            if (parentServerObject != null) {
                // Finds the server-side twin by ID in the parent stage's action collection; with
                // no parent server object the result is null.
                return (parentServerObject as IncidentStage).IncidentStageActionsCollection.ItemByID(ID);
            }
            return null;
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj) {
			// Values flow from dbObj into this instance. CreatedByPersonID is not copied, and
			// nothing changes when dbObj is not an IncidentStageAction.
			IncidentStageAction action = dbObj as IncidentStageAction;
			if (action != null) {
                this.mOwnerPersonID = action.OwnerPersonID;
                this.mOwnerPersonName = action.OwnerPersonName;
				this.mNumber = action.Number;
				this.mDetails = action.Details;
				this.mTargetDate.Text = action.TargetDate;
				this.mResponseDetails = action.ResponseDetails;
				this.mCompletedDate.Text = action.CompletedDate;
				this.mCompletedByPersonID = action.CompletedByPersonID;
				this.mCompletedByPersonName = action.CompletedByPersonName;
                mCanStartDate = action.mCanStartDate;
			}
        }

        protected override void CheckDelayedRules() {
            // The number is settled before the base delayed rules run.
            CheckNumberUnique();
            base.CheckDelayedRules();
        }

        private void CheckNumberUnique() {
            if (mNumber == -1) {
                // A detached action gets -1 back from GetActionNumber, and the loop then checks -1
                // itself.
                mNumber = GetActionNumber();
            }
            int count;
            // The number is bumped until the query returns zero. For example, if 3 and 4 are
            // already taken in the stage, the loop tries 3, then 4, and settles on 5.
            do {
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                // The query receives the stage ID, this action's ID and the candidate number, and
                // runs on the captured transaction.
                count = (int) helper.ExecuteScalar(mCheckNumberTransaction, "CheckActionNumberUnique", IncidentStageID, ID, mNumber);
                if (count > 0) {
                    mNumber ++;
                }
            } while (count > 0);
        }

        private int GetActionNumber() {
            IncidentStageActionsCollection actions = this.Parent as IncidentStageActionsCollection;
            if (actions != null) {
                IncidentStage stage = actions.Parent as IncidentStage;
                if (stage != null) {
                    // The number comes from the stage; -1 is returned when the action has no
                    // stage.
                    return stage.GetActionNumber();
                }
            }
            return -1;
        }

        internal bool AfterTargetDate(string date) {
            // Returns false for a null or empty date; otherwise it returns true only when the
            // target date is later than the given date.
            return date != null && date.Length > 0 && mTargetDate.CompareTo(date) > 0;
        }

        public IncidentStage GetParentStage() {
            if (Parent != null) {
                // Unlike the as-casts above, this direct cast throws if Parent is not an
                // IncidentStageActionsCollection.
                return ((IncidentStageActionsCollection) Parent).GetParentStage();
            }
            return null;
        }

        protected override void AssignServerDefaults() {
            // The creator is filled with the current user only on first save; an existing value is
            // kept.
            if (mCreatedByPersonID == -1) {
                mCreatedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();
            }
            // A completer is filled in only when a completion date exists and no completer has
            // been recorded yet.
            if (!mCompletedDate.IsEmpty && mCompletedByPersonID == -1) {
                mCompletedByPersonID = OblaVo.Bacchus.BusinessObjects.Common.IdentityUtils.GetCurrentUserID();
            }
            // The can-start date is stamped once, with the current time, when the action can
            // complete or is already complete; a date that is already set is never overwritten
            // here.
            if (mCanStartDate.IsEmpty) {
                if (CanComplete || Completed) {
                    this.mCanStartDate.Date = DateTime.Now;
                }
            }
            base.AssignServerDefaults();
        }

        protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
            if (updateType == BusinessBaseUpdateType.Delete) {
                // Deletes use the base parameters unchanged.
                return base.GetParametersCollection(updateType);
            }

            System.Collections.ArrayList parameters = new System.Collections.ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify) {
                // @ID is sent only for Modify and @CreatedByPersonID only for Insert, so the
                // creator is written just once.
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
            }
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@IncidentStageID", IncidentStageID, -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@Number", mNumber, -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
            // Details and ResponseDetails are trimmed before they are sent.
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@Details", mDetails.Trim(), string.Empty, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue, null, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ResponseDetails", mResponseDetails.Trim(), -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CompletedByPersonID", mCompletedByPersonID, -1, "Sql"));
            parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CanStartDate", mCanStartDate.DBValue, null, "Sql"));
            if (updateType == BusinessBaseUpdateType.Insert) {
                parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }
            return (IDataParameter[]) parameters.ToArray(typeof (IDataParameter));
        }

        /// <summary>
		/// Returns the criteria identifying this object.
		/// </summary>
		protected override CriteriaBase NewCriteria() {
			// The criteria carries only this action's ID.
			return new Criteria(ID);
		}

        [Serializable()]
        private class Criteria : CriteriaBase {
            public int mID = -1;

            public Criteria(int id) : base(typeof(IncidentStageAction)) {
                mID = id;
            }
        }

		/// <summary>
		/// Overridden as empty, so this class does nothing when a refetch is requested.
		/// </summary>
		protected override void ReFetch() { /*do nothing*/ }

        #endregion
    }
}
