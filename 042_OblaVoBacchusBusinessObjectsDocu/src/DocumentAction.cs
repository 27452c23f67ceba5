/*
 * Represents one action on a document revision as a child business object, with owner, creator,
 * target and completion dates, details, a response and a number unique within the revision.
 * Property setters mark the object dirty only on a real change, and the Can* properties read the
 * parent document's status through the owning DocumentActionsCollection. During a save,
 * DoBeforeUpdate keeps the transaction that CheckNumberUnique later queries, so it must run before
 * the delayed rules. The insert and modify hooks then take the parent Document's ID as the
 * revision ID before the base class writes the parameters built by GetParametersCollection.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using System.Collections;
using OblaVo.Bacchus.Security.Common;
using System.Data;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// A business object defining a document action. A document action will continually
    /// fire until it is marked as completed
    /// </summary>
    [Serializable()]
    public class DocumentAction : BacchusBusinessBase
    {
        #region Constants

        /// <summary>
        /// Limits the trimmed details length checked in CheckSimpleRules; the same value is shown
        /// in the rule's message.
        /// </summary>
        private const Int32 DetailsLength = 2000;
        private const Int32 ResponseLength = 2000;

        #endregion Constants

        #region Private declarations

        /// <summary>
        /// Set from the update arguments in DoBeforeUpdate and read by CheckNumberUnique. It is
        /// excluded from serialization and undo snapshots, so only the instance that ran
        /// DoBeforeUpdate holds it.
        /// </summary>
        [NotUndoable()]
        [NonSerialized()]
        private IDbTransaction mCheckNumberTransaction;

        /// <summary>
        /// -1 means no creator yet; AssignServerDefaults replaces it with the current user.
        /// </summary>
        private Int32 mCreatedByPersonID = -1;
        private String mCreatedByPersonName = String.Empty;
        /// <summary>
        /// -1 means no owner. The constructor's AssignClientDefaults normally fills it with the
        /// current user, and CheckSimpleRules rejects -1.
        /// </summary>
        private Int32 mOwnerPersonID = -1;
        private String mOwnerPersonName = String.Empty;
        /// <summary>
        /// These SmartDates treat an empty date as DateTime.MinValue, which the *DateTime getters
        /// return and IsCompleted relies on.
        /// </summary>
        private SmartDate mDateCreated = new SmartDate(true);
        /// <summary>
        /// Days from today to the target date. Null makes ApplyTargetDate leave the target date as
        /// it is.
        /// </summary>
        private int? mTargetDateDuration;
        private SmartDate mTargetDate = new SmartDate(true);
        private SmartDate mCompletedDate = new SmartDate(true);
        private String mDetails = String.Empty;
        private String mResponse = String.Empty;
        /// <summary>
        /// -1 means unnumbered; CheckNumberUnique then asks the parent document for a number before
        /// checking uniqueness.
        /// </summary>
        private Int32 mNumber = -1;

        #endregion Private declarations

        #region Constructor

        private DocumentAction()
        {
            // this is a child object
            MarkAsChild();
            // Runs for fetched objects too; Fetch overwrites the default owner with the stored
            // one.
            AssignClientDefaults();
        }

        private DocumentAction(Int32 id)
            : this()
        {
            // Set data...
            SetID(id);
        }
        #endregion Constructor

        /// <summary>
        /// Gets the ID of the related revision
        /// </summary>
        public Int32 RevisionID
        {
            get
            {
                // Comes from the RevisionID column in Fetch and from the parent Document's ID
                // during insert and modify.
                return ParentID;
            }
        }

        /// <summary>
        /// Gets the id of the person who created the action
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public Int32 CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
        }

        /// <summary>
        /// Gets the name of the person who created the action
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        [SystemKeyField("CreatedByPersonID")]
        public String CreatedByPersonName
        {
            get
            {
                return mCreatedByPersonName;
            }
            // Neither name setter marks the object dirty, and names are not among the saved
            // parameters, so changing a name alone is never written.
            set
            {
                mCreatedByPersonName = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of the person the action is assigned to
        /// </summary>
        public Int32 OwnerPersonID
        {
            get
            {
                return mOwnerPersonID;
            }
            set
            {
                // Only an actual change marks the object dirty and raises the notification, so
                // assigning the same owner again leaves the dirty state untouched.
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        /// <summary>
        /// Gets the name of the person the action is assigned to
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        [SystemKeyField("OwnerPersonID")]
        public String OwnerPersonName
        {
            get
            {
                return mOwnerPersonName;
            }
            set
            {
                mOwnerPersonName = value;
            }
        }

        /// <summary>
        /// Gets the date the action was created
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public DateTime DateCreatedTime
        {
            get
            {
                return mDateCreated.Date;
            }
        }
        /// <summary>
        /// The date which should be applied to documents of this template that are uploaded
        /// or revised as the targetdate for that document
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public int? TargetDateDuration
        {
            get
            {
                return mTargetDateDuration;
            }
            set
            {
                // Lifted comparison: null against null counts as equal, so clearing an already
                // empty duration raises nothing.
                if (value != mTargetDateDuration)
                {
                    mTargetDateDuration = value;
                    MarkDirtyNotify("TargetDateDuration", mTargetDateDuration);
                }
            }
        }

        /// <summary>
        /// Gets or sets the target date of the action
        /// </summary>
        public String TargetDate
        {
            get
            {
                // The format helper is applied on every read, so the returned text depends on it
                // rather than on how the date was entered.
                DateFormat.ApplyFormat(mTargetDate);
                return mTargetDate.Text;
            }
            set
            {
                if (value != mTargetDate.Text)
                {
                    // Assigning Text parses the string into the date; CompletedDate works the same
                    // way.
                    mTargetDate.Text = value;
                    MarkDirtyNotify("TargetDate", mTargetDate);
                }
            }
        }

        /// <summary>
        /// Gets the target date time
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public DateTime TargetDateTime
        {
            get
            {
                return mTargetDate.Date;
            }
        }

        /// <summary>
        /// Gets or sets the date the action was completed
        /// </summary>
        public String CompletedDate
        {
            get
            {
                DateFormat.ApplyFormat(mCompletedDate);
                return mCompletedDate.Text;
            }
            set
            {
                if (value != mCompletedDate.Text)
                {
                    // A non-empty completion date is what makes IsCompleted true, so clearing it
                    // reopens the action.
                    mCompletedDate.Text = value;
                    MarkDirtyNotify("CompletedDate", mCompletedDate);
                }
            }
        }

        /// <summary>
        /// Gets the completed date time
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public DateTime CompletedDateTime
        {
            get
            {
                return mCompletedDate.Date;
            }
        }


        /// <summary>
        /// Gets or sets the details of the action
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public String Details
        {
            get
            {
                return mDetails;
            }
            set
            {
                if (value != mDetails)
                {
                    mDetails = value;
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }


        /// <summary>
        /// Gets or sets the response provided for the action
        /// </summary>
        [Visibility(VisibilityTargets.Server)]
        public String Response
        {
            get
            {
                return mResponse;
            }
            set
            {
                if (value != mResponse)
                {
                    mResponse = value;
                    MarkDirtyNotify("Response", mResponse);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of the action. This serves as a simple identifier
        /// for a specific action if there are multiple actions
        /// </summary>
        public Int32 Number
        {
            get
            {
                return mNumber;
            }
            set
            {
                if (value != mNumber)
                {
                    mNumber = value;
                    MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        /// <summary>
        /// Picks a free number inside the save transaction. Starting from the current number, or
        /// the parent's suggestion when unnumbered, it runs CheckActionNumberUnique with revision,
        /// ID and number and increments while the count is positive. Example: number 3 with 3 and 4
        /// already taken tries 3 and 4 and settles on 5.
        /// </summary>
        private void CheckNumberUnique()
        {
            if (mNumber == -1)
            {
                // The field is written directly, so no dirty notification is raised. It stays -1
                // when the action has no parent document.
                mNumber = GetActionNumber();
            }

            while (true)
            {
                // A new helper is created for each probe, using the object's Provider.
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                int count = (int)helper.ExecuteScalar
                    (mCheckNumberTransaction,
                     "CheckActionNumberUnique",
                     RevisionID,
                     ID,
                     mNumber);

                if (count > 0)
                {
                    mNumber++;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Walks action, then collection, then Document. It returns -1 when the action is not in a
        /// DocumentActionsCollection or that collection's parent is not a Document.
        /// </summary>
        private Int32 GetActionNumber()
        {
            DocumentActionsCollection col = this.Parent as DocumentActionsCollection;
            if (col != null)
            {
                Document doc = col.Parent as Document;
                if (doc != null)
                {
                    return doc.GetActionNumber();
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the current object from the parent collection
        /// </summary>
        public void RemoveFromCollection()
        {
            // Does nothing when the action is not held by a DocumentActionsCollection.
            DocumentActionsCollection col = this.Parent as DocumentActionsCollection;
            if (col != null)
            {
                col.Remove(this);
            }
        }

        /// <summary>
        /// Gets the parent document of this action (returns null for unsaved actions)
        /// </summary>
        /// <returns></returns>
        public Document GetParentDocument()
        {
            // Null is returned only when there is no parent; otherwise the parent is treated as a
            // DocumentActionsCollection.
            if (Parent != null)
            {
                return (Parent as DocumentActionsCollection).GetParentDocument();
            }
            return null;
        }

        /// <summary>
        /// Tells the UI if the action is allowed to be edited or deleted
        /// </summary>
        public bool CanEdit
        {
            get
            {
                // Like the other Can* properties, this dereferences the document directly, so the
                // action must belong to a collection with a parent document. Example: an Active
                // document with a completed action gives false, while a Draft document gives true
                // either way.
                Document doc = GetParentDocument();
                return (doc.StatusID == DocumentStatus.Draft ||
                    doc.StatusID == DocumentStatus.DraftApproved ||
                    (doc.StatusID == DocumentStatus.Active && !IsCompleted));
            }
        }

        /// <summary>
        /// Tells the UI if the action is allowed to be completed
        /// </summary>
        public bool CanComplete
        {
            get
            {
                Document doc = GetParentDocument();
                // Only DraftApproved and Active documents allow completion; Draft does not.
                return (doc.StatusID == DocumentStatus.DraftApproved ||
                    doc.StatusID == DocumentStatus.Active);
            }
        }

        /// <summary>
        /// Tells the UI if the action is completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                // Relies on empty dates reading as DateTime.MinValue, so an action with no
                // completion date is open.
                return CompletedDateTime != DateTime.MinValue;
            }
        }

        /// <summary>
        /// Tells the UI if the completed status should be removed from the action
        /// </summary>
        public bool CanReopen
        {
            get
            {
                Document doc = GetParentDocument();
                // Requires the action to be completed and the document to be Draft, DraftApproved
                // or Active.
                return IsCompleted && (
                    doc.StatusID == DocumentStatus.Draft ||
                    doc.StatusID == DocumentStatus.DraftApproved ||
                    doc.StatusID == DocumentStatus.Active);
            }
        }

        /// <summary>
        /// Tells the UI if the action is allowed to be deleted
        /// </summary>
        public bool CanDelete
        {
            get
            {
                Document doc = GetParentDocument();
                // Any status other than Inactive or Obsolete allows deletion, including statuses
                // not named in the other checks.
                return doc.StatusID != DocumentStatus.Inactive &&
                    doc.StatusID != DocumentStatus.Obsolete;
            }
        }

        /// <summary>
        /// Factory method - creates a new <see cref="DocumentAction"/> object with the given information
        /// </summary>
        /// <param name="targetDateTime">The target date time of the action</param>
        /// <returns></returns>
        public static DocumentAction NewDocumentAction(DateTime targetDateTime)
        {
            // Writes the field directly rather than through TargetDate, so no change notification
            // is raised for the initial target date.
            DocumentAction action = new DocumentAction(Session2.NewID);
            action.mTargetDate.Date = targetDateTime;
            return action;
        }

        /// <summary>
        /// Factory method - creates a new <see cref="DocumentAction"/> object
        /// </summary>
        /// <returns></returns>
        public static DocumentAction NewDocumentAction()
        {
            return new DocumentAction(Session2.NewID);
        }

        /// <summary>
        /// Builds an action from the reader's current row; the reader must be positioned on it.
        /// </summary>
        internal static DocumentAction GetDocumentAction(SafeDataReader reader)
        {
            DocumentAction obj = new DocumentAction();
            obj.Fetch(reader);
            return obj;
        }


        /// <summary>
        /// Sets the target date to today plus the duration, capped at the whole days left before
        /// DateTime.MaxValue so AddDays cannot overflow. Example: a duration of 14 gives today plus
        /// 14 days. The result goes through the TargetDate setter, so it is formatted as a short
        /// date string, parsed back and marks the object dirty.
        /// </summary>
        internal void ApplyTargetDate()
        {
            if (mTargetDateDuration.HasValue)
            {
                DateTime today = DateTime.Today;

                TimeSpan maxdays = DateTime.MaxValue - today;

                int duration = maxdays.Days < mTargetDateDuration.Value ?
                    maxdays.Days : mTargetDateDuration.Value;
 
                
                TargetDate = today.AddDays(duration).ToShortDateString();
            }
        }

        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("RevisionID"));
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
            mCompletedDate = reader.GetSmartDate("CompletedDate", mCompletedDate.EmptyIsMin);
            mDetails = reader.GetString("Details");
            mResponse = reader.GetString("Response");
            mNumber = reader.GetInt32("Number");
            // Copies 8 bytes of the Version column into the inherited VersionString buffer.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mTargetDateDuration = (int?)reader.GetValue("TargetDateDuration");

            // Permissions are requested for every fetched action.
            ApplySecurity();

            mOID = base.ID;

            // Marks the loaded object as existing and clean, so a later save modifies the row
            // instead of inserting one.
            MarkOld();
        }

        /// <summary>
        /// Asks the security client for the permissions that apply to this action, using the
        /// session and user of the current thread's identity. The cast requires
        /// Thread.CurrentPrincipal.Identity to be a BacchusIdentity, or an InvalidCastException is
        /// thrown.
        /// </summary>
        private void ApplySecurity()
        {
            //retrieve the set of instance specific permissions and set them on 
            //the current extended information

            //grab a reference to the current security manager
            SecurityClient mgr = SecurityClient.GetInstance();

            BacchusIdentity principal =
                (BacchusIdentity)Thread.CurrentPrincipal.Identity;

            ExtendedSecurityInfo = mgr.GetInstanceSpecificPermissions(
                                       principal.SessionID,//session id
                                       this,
                                       SecurableObjectType.DocumentAction,
                                       principal.UserID,//user's id
                                       ID);//action's id		
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent passed to the update must be a Document; its ID becomes the RevisionID
            // parameter, so it is set before the base class builds parameters.
            SetParentID((args.Parent as Document).ID);
            //save the object to the database
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Same as for insert, so a moved or newly attached action is saved under the current
            // parent.
            SetParentID((args.Parent as Document).ID);
            //save the object to the database
            base.DoModifyUpdate(helper, args);
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Keeps the transaction so the number check in CheckNumberUnique reads inside the same
            // transaction as the save.
            mCheckNumberTransaction = args.Transaction;
            base.DoBeforeUpdate(args);
        }

        protected override BacchusBusinessBase GetServerObject
                                (BacchusBusinessBase parentServerObject)
        {
            // Finds the matching action by ID in the server-side parent Document's collection;
            // without a parent it returns null.
            return parentServerObject == null ? null : (parentServerObject as Document).DocumentActionsCollection.ItemByID(ID);
        }

        /// <summary>
        /// Copies the fields of dbObj into this instance; the ID, parent and version are not copied
        /// here. A dbObj of another type changes nothing.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            DocumentAction obj = dbObj as DocumentAction;
            if (obj != null)
            {
                mCreatedByPersonID = obj.mCreatedByPersonID;
                mCreatedByPersonName = obj.mCreatedByPersonName;
                mOwnerPersonID = obj.mOwnerPersonID;
                mOwnerPersonName = obj.mOwnerPersonName;
                mDateCreated = obj.mDateCreated;
                mTargetDateDuration = obj.mTargetDateDuration;
                mTargetDate = obj.mTargetDate;
                mCompletedDate = obj.mCompletedDate;
                mDetails = obj.mDetails;
                mResponse = obj.mResponse;
                mNumber = obj.mNumber;
            }
        }
        
        /// <summary>
        /// Lengths are measured after trimming. Example: details of 2005 characters that include 10
        /// trailing spaces pass the 2000 limit.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            BrokenRules.Assert(
                "NoOwnerSpecified",
                "You must specify an owner for the document action",
                "OwnerPersonID",
                mOwnerPersonID == -1);

            BrokenRules.Assert(
                "NoDetailsSpecified",
                "You must specify details for the document action",
                "Details",
                mDetails.Trim().Length == 0);
            BrokenRules.Assert(
                "DetailsLengthExceeded",
                string.Format("The length of the details field has exceeded the maximum length of {0}", DetailsLength),
                "Details",
                mDetails.Trim().Length > DetailsLength);
            // An empty response is allowed; only its trimmed length is limited.
            BrokenRules.Assert(
               "ResponseLengthExceeded",
               string.Format("The length of the response field has exceeded the maximum length of {0}", ResponseLength),
               "Response",
               mResponse.Trim().Length > ResponseLength);

            base.CheckSimpleRules();
        }

        /// <summary>
        /// Fills the owner only when unset, so an owner set earlier is kept.
        /// </summary>
        protected override void AssignClientDefaults()
        {
            if (mOwnerPersonID == -1)
            {
                mOwnerPersonID = IdentityUtils.GetCurrentUserID();
                mOwnerPersonName = IdentityUtils.GetCurrentUserFullName();
            }
            base.AssignClientDefaults();
        }

        protected override void CheckDelayedRules()
        {
            // Kept among the delayed rules because it needs the database and the captured
            // transaction.
            CheckNumberUnique();
            base.CheckDelayedRules();
        }

        /// <summary>
        /// Fills the creator and local creation time only when unset, so reloaded values are not
        /// overwritten.
        /// </summary>
        protected override void AssignServerDefaults()
        {
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty)
            {
                mDateCreated.Date = DateTime.Now;
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {

            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            var parameters = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            parameters.Add(ConnectionFactory.GetParameter
                ("@RevisionID", RevisionID, -1));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.GetParameter
                    ("@CreatedByPersonID", mCreatedByPersonID, -1));
                parameters.Add(ConnectionFactory.GetParameter
                    ("@DateCreated", mDateCreated.DBValue));
            }

            parameters.Add(ConnectionFactory.GetParameter
                ("@OwnerPersonID", mOwnerPersonID, -1));
            parameters.Add(ConnectionFactory.GetParameter
                ("@TargetDate", mTargetDate.DBValue));
            parameters.Add(ConnectionFactory.GetParameter
                ("@CompletedDate", mCompletedDate.DBValue));
            parameters.Add(ConnectionFactory.GetParameter
                ("@Details", mDetails));
            parameters.Add(ConnectionFactory.GetParameter
                ("@Response", mResponse));
            parameters.Add(ConnectionFactory.GetParameter
                ("@Number", mNumber, -1));
            parameters.Add(ConnectionFactory.GetParameter
                ("@TargetDateDuration", mTargetDateDuration));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        #region Factory Methods
        protected override CriteriaBase NewCriteria()
        {
            // The criteria identify the action by its ID alone.
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
        }
        #endregion Factory Methods

        public override string FriendlyName
        {
            get
            {
                Document doc = GetParentDocument();
                // Shows the document number and the action number. Example: action 3 gives
                // "{document number} - 3", and the text falls back to "Document Action" when there
                // is no parent document.
                return doc != null ? string.Format("{0} - {1}", doc.Number, Number) : "Document Action";
            }
        }

        #region Nested Classes

        /// <summary>
        /// Serializable criteria carrying only the action ID for the base class's lookup.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            // add properties to identify the object
            public Int32 ID = -1;

            public Criteria(Int32 id)
                : base(typeof(DocumentAction))
            {
                // set values passed in
                ID = id;
            }
        }

        #endregion Nested Classes
    }
}
