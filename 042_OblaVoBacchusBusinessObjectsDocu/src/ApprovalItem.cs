/*
 * Represents one approver's entry in an approval cycle: who is notified, where the entry sits in
 * order, and the response recorded. Fetch fills it from a data reader row, sets its parent ID,
 * works out whether it belongs to the current cycle, loads per-instance permissions and marks it
 * as loaded; the factory methods build new entries under a fresh session ID. Setters mark the
 * entry dirty and notify only when the value changes, and changing ResponseID also clears the
 * cached ApprovalStatus. The base class drives saving through CheckSimpleRules,
 * AssignServerDefaults and GetParametersCollection, while CanRespond, RemoveFromCollection and
 * GetParentDocument defer to the parent ApprovalItemsCollection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CSLA;
using CSLA.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using Observer;
using System.Threading;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class ApprovalItem : WorkflowItem
    {
        #region Business Methods

        #region Private Constructor(s)

        #region Constructor

        /// <summary>
        /// prevent uncontrolled instantiation of this instance
        /// </summary>
        private ApprovalItem()
        {
            // Every constructor chains here, so every instance is marked as a child.
            MarkAsChild();
        }

        private ApprovalItem(int ID)
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Chains through this(Session2.NewID), so a new entry gets its fresh ID before the person
        /// fields are set.
        /// </summary>
        private ApprovalItem(int personID, string personName, bool personIsArchived = false)
            : this(Session2.NewID)
        {
            this.mNotifiedPersonID = personID;
            this.mNotifiedPersonName = personName;
            this.mNotifiedPersonIsArchived = personIsArchived;
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// No setter: the value is the ParentID that Fetch reads from the ApprovalCycleID column.
        /// </summary>
        public int ApprovalCycleID
        {
            get { return ParentID; }
        }

        #region NotifiedPerson
        public int NotifiedPersonID
        {
            get
            {
                return mNotifiedPersonID;
            }
            set
            {
                if (value != mNotifiedPersonID)
                {
                    mNotifiedPersonID = value;
                    MarkDirtyNotify("NotifiedPersonID", mNotifiedPersonID);
                }
            }
        }

        private bool mNotifiedPersonIsArchived;
        /// <summary>
        /// Read-only; set only by the constructor or by Fetch, and CopyValuesTo does not carry it
        /// over.
        /// </summary>
        public bool NotifiedPersonIsArchived
        {
            get { return mNotifiedPersonIsArchived; }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        [SystemKeyFieldAttribute("NotifiedPersonID")]
        public string NotifiedPersonName
        {
            get
            {
                return mNotifiedPersonName;
            }
        }

        /// <summary>
        /// Compares by text, so assigning text equal to the current text is not a change and raises
        /// no dirty notification.
        /// </summary>
        public string NotifyDate
        {
            get
            {
                return mNotifyDate.Text;
            }
            set
            {
                if (value != mNotifyDate.Text)
                {
                    mNotifyDate.Text = value;
                    MarkDirtyNotify("NotifyDate", mNotifyDate);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        public DateTime NotifyDateTime
        {
            get
            {
                return mNotifyDate.Date;
            }
        }

        /// <summary>
        /// True once a notify date is set; an empty SmartDate means not yet notified.
        /// </summary>
        public bool IsNotified
        {
            get { return !mNotifyDate.IsEmpty; }
        }


        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo, Internal = true, Category = "SortOrder")]
        public override int WorkflowOrder
        {
            get
            {
                return mWorkflowOrder;
            }
            set
            {
                if (value != mWorkflowOrder)
                {
                    mWorkflowOrder = value;
                    MarkDirtyNotify("WorkflowOrder", mWorkflowOrder);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo, Internal = true, Category = "SortOrder")]
        public override int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }

        public override string DisplayName
        {
            get { return mNotifiedPersonName; }
        }
        #endregion

        #region ResponseName
        /// <summary>
        /// Besides marking the entry dirty, a change clears mStatusIsValid so that ApprovalStatus
        /// is worked out again on its next read.
        /// </summary>
        public int ResponseID
        {
            get
            {
                return mResponseID;
            }
            set
            {
                if (value != mResponseID)
                {
                    mResponseID = value;
                    mStatusIsValid = false;
                    MarkDirtyNotify("ResponseID", mResponseID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        [SystemKeyFieldAttribute("ResponseID")]
        public string ResponseName
        {
            get
            {
                return mResponseName;
            }
            // Unlike the ID setters, this one neither marks the entry dirty nor notifies.
            set
            {
                mResponseName = value;
            }
        }

        public string ApproverResponse { get { return ResponseName; } }
        #endregion

        #region RespondedByPersonID
        public int RespondedByPersonID
        {
            get
            {
                return mRespondedByPersonID;
            }
            set
            {
                if (value != mRespondedByPersonID)
                {
                    mRespondedByPersonID = value;
                    MarkDirtyNotify("RespondedByPersonID", mRespondedByPersonID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        [SystemKeyFieldAttribute("RespondedByPersonID")]
        public string RespondedByPersonName
        {
            get
            {
                return mRespondedByPersonName;
            }
            set
            {
                mRespondedByPersonName = value;
            }
        }
        #endregion

        #region ResponseDate
        /// <summary>
        /// The getter applies DateFormat to the stored date before returning its text, so the
        /// output follows the format in force at read time.
        /// </summary>
        public string ResponseDate
        {
            get
            {
                DateFormat.ApplyFormat(mResponseDate);
                return mResponseDate.Text;
            }
            set
            {
                if (value != mResponseDate.Text)
                {
                    mResponseDate.Text = value;
                    MarkDirtyNotify("ResponseDate", mResponseDate);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        public DateTime ResponseDateTime
        {
            get
            {
                return mResponseDate.Date;
            }
        }

        /// <summary>
        /// Based on the response date, while ApprovalStatus is based on ResponseID, so the two can
        /// disagree when only one of them is set.
        /// </summary>
        public bool HasResponded
        {
            get { return !mResponseDate.IsEmpty; }
        }
        #endregion

        [VisibilityAttribute(VisibilityTargets.ObjectInstanceSecurityInfo)]
        public int CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
        }

        /// <summary>
        /// Set by Fetch when this entry's cycle equals the row's CurrentCycleID, and overwritten by
        /// CopyValuesTo.
        /// </summary>
        private bool mIsActiveApprover;
        public bool IsActiveApprover
        {
            get
            {
                return mIsActiveApprover;
            }
        }

        public string Comment
        {
            get
            {
                return mComment;
            }
            set
            {
                if (value != mComment)
                {
                    mComment = value;
                    MarkDirtyNotify("Comment", mComment);
                }
            }
        }
        #endregion


        #region Methods

        #region Parent Collections

        /// <summary>
        /// Does nothing when the entry has no parent.
        /// </summary>
        public void RemoveFromCollection()
        {
            if (Parent != null)
                ((ApprovalItemsCollection)Parent).Remove(this);
        }

        #endregion

        #region Logic

        /// <summary>
        /// False when there is no parent; otherwise the parent collection decides for this entry.
        /// </summary>
        public bool CanRespond
        {
            get
            {
                return (Parent != null) && ((ApprovalItemsCollection)Parent).CanRespond(this);
            }
        }

        private ApprovalWorkflowStatus mApprovalStatus;
        /// <summary>
        /// Internal, so other code in the assembly can force ApprovalStatus to be worked out again.
        /// </summary>
        internal bool mStatusIsValid = false;

        /// <summary>
        /// Worked out lazily and cached. When ResponseID is not -1 the status is HasResponded;
        /// otherwise it is CanRespond if CanRespond allows it, and CannotRespond if not. The cached
        /// value stays until the ResponseID setter, CopyValuesTo or other code clears
        /// mStatusIsValid, even if the parent's state changes.
        /// </summary>
        public ApprovalWorkflowStatus ApprovalStatus
        {
            get
            {
                if (!mStatusIsValid)
                {
                    if (mResponseID != -1)
                    {
                        mApprovalStatus = ApprovalWorkflowStatus.HasResponded;
                    }
                    else if (CanRespond)
                    {
                        mApprovalStatus = ApprovalWorkflowStatus.CanRespond;
                    }
                    else
                    {
                        mApprovalStatus = ApprovalWorkflowStatus.CannotRespond;
                    }
                    mStatusIsValid = true;

                }
                return mApprovalStatus;
            }
        }

        public Document GetParentDocument()
        {
            if (Parent != null)
                return ((ApprovalItemsCollection)Parent).GetParentDocument();
            return null;
        }

        /// <summary>
        /// True while the entry may respond and no response date is recorded.
        /// </summary>
        public bool WaitingOnApproval
        {
            get { return CanRespond && !HasResponded; }
        }

        #endregion

        #endregion

        #endregion

        #region Factory Methods

        internal static ApprovalItem NewApprovalItem()
        {
            return new ApprovalItem(Session2.NewID);
        }

        internal static ApprovalItem NewApprovalItem(int personID, string personName)
        {
            return new ApprovalItem(personID, personName, false);
        }

        internal static ApprovalItem NewApprovalItem(int personID, string personName, bool personIsArchived)
        {
            return new ApprovalItem(personID, personName, personIsArchived);
        }

        /// <summary>
        /// Uses the bare constructor, so the ID comes from the row rather than from Session2.NewID.
        /// </summary>
        internal static ApprovalItem GetApprovalItem(SafeDataReader reader)
        {
            ApprovalItem newObj = new ApprovalItem();
            newObj.Fetch(reader);
            return newObj;
        }
        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            #region Constructor

            public Criteria(int ID) :
                base(typeof(ApprovalItem))
            {
                mID = ID;
            }
            #endregion

            #region Member Vars

            public int mID = -1;
            #endregion
        }
        /// <summary>
        /// ID and ParentID are set first because the active-approver check and ApplySecurity read
        /// them; MarkOld comes last so the loaded entry counts as existing rather than new.
        /// SmartDate columns keep each field's current EmptyIsMin setting.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("ApprovalCycleID"));
            mNotifiedPersonID = reader.GetInt32("NotifiedPersonID");
            mNotifiedPersonName = reader.GetString("NotifiedPersonName");
            mNotifiedPersonIsArchived = reader.GetBoolean("NotifiedPersonIsArchived");
            mNotifyDate = reader.GetSmartDate("NotifyDate", mNotifyDate.EmptyIsMin);
            mWorkflowOrder = reader.GetInt32("WorkflowOrder");
            mSortOrder = reader.GetInt32("SortOrder");
            mResponseID = reader.GetInt32("ResponseID");
            mResponseName = reader.GetString("ResponseName");
            mRespondedByPersonID = reader.GetInt32("RespondedByPersonID");
            mRespondedByPersonName = reader.GetString("RespondedByPersonName");
            mResponseDate = reader.GetSmartDate("ResponseDate", mResponseDate.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // For example, ParentID 12 with a CurrentCycleID of 12 gives true, while 11 gives
            // false.
            mIsActiveApprover = (ParentID == reader.GetInt32("CurrentCycleID"));
            mComment = reader.GetString("Comment");

            // Copies up to 8 bytes of the Version column into the VersionString buffer.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);


            this.ApplySecurity();
            mOID = this.ID;
            MarkOld();
        }


        /// <summary>
        /// Takes the session and user from the thread's current BacchusIdentity and stores the
        /// permissions the security client returns for this entry's ID in ExtendedSecurityInfo.
        /// </summary>
        private void ApplySecurity()
        {

            SecurityClient client = SecurityClient.GetInstance();
            BacchusIdentity identity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            this.ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(
                                                    identity.SessionID, this, SecurableObjectType.ApprovalItem, identity.UserID, this.ID);
        }

        /// <summary>
        /// Declared with new, so it is reached only through an ApprovalItem-typed reference. For
        /// ApprovalItemCanRespond it returns true when the instance permissions contain the
        /// command; failing that, it returns true only if the current user created, owns or wrote
        /// the parent document and the base check also passes. Other commands go straight to the
        /// base.
        /// </summary>
        public new bool HasSecurableCommand(SecurableCommandID cmd)
        {
            if (cmd == SecurableCommandID.ApprovalItemCanRespond)
            {
                if (this.ExtendedSecurityInfo.Any(objCmd => (objCmd == cmd)))
                {
                    return true;
                }

                var document = GetParentDocument();
                int personId = IdentityUtils.GetCurrentUserID();
                return (document.CreatedByPersonID == personId || document.OwnerPersonID == personId || document.AuthorPersonID == personId)
                    && base.HasSecurableCommand(cmd);
            }

            return base.HasSecurableCommand(cmd);
        }

        /// <summary>
        /// Finds this entry's counterpart by ID in the parent server cycle's items; returns null
        /// when no parent server object is given.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((ApprovalCycle)parentServerObject).ApprovalItemsCollection.ItemByID(this.ID);
            }
            return null;
        }

        /// <summary>
        /// Reads values from dbObj into this entry, copying the dates by their text and clearing
        /// the status cache since ResponseID may change. NotifiedPersonIsArchived,
        /// CreatedByPersonID and ID are not copied, and nothing happens if dbObj is not an
        /// ApprovalItem.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            ApprovalItem newObj = dbObj as ApprovalItem;
            if (newObj != null)
            {
                mNotifiedPersonID = newObj.NotifiedPersonID;
                mNotifiedPersonName = newObj.NotifiedPersonName;
                mNotifyDate.Text = newObj.NotifyDate;
                mWorkflowOrder = newObj.WorkflowOrder;
                mSortOrder = newObj.SortOrder;
                mResponseID = newObj.ResponseID;
                mResponseName = newObj.ResponseName;
                mRespondedByPersonID = newObj.RespondedByPersonID;
                mRespondedByPersonName = newObj.RespondedByPersonName;
                mResponseDate.Text = newObj.ResponseDate;
                mIsActiveApprover = newObj.IsActiveApprover;
                mStatusIsValid = false;
                mComment = newObj.Comment;
            }
        }

        /// <summary>
        /// Rule keys are prefixed with the ID, so entry 42 yields 42NoPersonSpecified and entries
        /// in one cycle keep separate keys. The missing-comment rule for a rejection applies only
        /// while the entry is dirty.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert(ID + "NoPersonSpecified", "You must specify a person to notify for approval", "NotifiedPersonID", (mNotifiedPersonID == -1));
            BrokenRules.Assert(ID + "NoResponder", "You must specify who responded in order to record a response", "RespondedByPersonID",
                               mResponseID != -1 && mRespondedByPersonID == -1);
            BrokenRules.Assert(ID + "NoComment", "You must specify a comment for a rejected response", "Comment",
                               this.IsDirty && mResponseID == (int)ApprovalResponse.Rejected && string.IsNullOrEmpty(mComment));
            base.CheckSimpleRules();
        }

        /// <summary>
        /// Fills in the creator only when none is set, so a loaded creator is never replaced.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (this.mCreatedByPersonID == -1)
            {
                this.mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            ArrayList pParms = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                #region @ID field
                pParms.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
                #endregion
            }
            #region @ApprovalCycleID field
            pParms.Add(ConnectionFactory.GetParameter("@ApprovalCycleID", ApprovalCycleID, -1, "Sql"));
            #endregion
            #region mNotifiedPersonID field
            pParms.Add(ConnectionFactory.GetParameter("@NotifiedPersonID", mNotifiedPersonID, -1, "Sql"));
            #endregion
            #region NotifyDate field
            pParms.Add(ConnectionFactory.GetParameter("@NotifyDate", mNotifyDate.DBValue, null, "Sql"));
            #endregion
            #region WorkflowOrder field
            pParms.Add(ConnectionFactory.GetParameter("@WorkflowOrder", mWorkflowOrder, -1, "Sql"));
            #endregion
            #region SortOrder field
            pParms.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
            #endregion
            #region mResponseID field
            pParms.Add(ConnectionFactory.GetParameter("@ResponseID", mResponseID, -1, "Sql"));
            #endregion
            #region RespondedByPersonID field
            pParms.Add(ConnectionFactory.GetParameter("@RespondedByPersonID", mRespondedByPersonID, -1, "Sql"));
            #endregion
            #region ResponseDate field
            pParms.Add(ConnectionFactory.GetParameter("@ResponseDate", mResponseDate.DBValue, null, "Sql"));
            #endregion
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                #region CreatedByPersonID field
                pParms.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                #endregion
            }
            pParms.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));
            return (IDataParameter[])pParms.ToArray(typeof(IDataParameter));
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        /// <summary>
        /// Empty, so after a save the entry keeps its in-memory values rather than reloading them.
        /// </summary>
        protected override void ReFetch()
        {
            /* nothing */
        }
        #endregion

        #region Retrieval

        public override string FriendlyName
        {
            get
            {
                return NotifiedPersonName;
            }
        }

        #endregion

        #region Member Vars

        /// <summary>
        /// -1 marks unset; CheckSimpleRules and ApprovalStatus test for it.
        /// </summary>
        private int mNotifiedPersonID = -1;
        private string mNotifiedPersonName = string.Empty;
        /// <summary>
        /// Starts as an empty SmartDate, so IsNotified and HasResponded are false until a date is
        /// set or loaded.
        /// </summary>
        private SmartDate mNotifyDate = new SmartDate(true);
        private int mWorkflowOrder;
        private int mSortOrder;
        private int mResponseID = -1;
        private string mResponseName = string.Empty;
        private int mRespondedByPersonID = -1;
        private string mRespondedByPersonName = string.Empty;
        private SmartDate mResponseDate = new SmartDate(true);
        private int mCreatedByPersonID = -1;
        private string mComment = string.Empty;

        #endregion
    }
}
