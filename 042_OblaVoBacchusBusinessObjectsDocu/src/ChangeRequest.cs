/*
 * Models one change request as a child object inside a document's change request collection,
 * holding who raised and owns it, its status, severity, dates, revision links and one attachment.
 * Objects come from the factory methods, or from Fetch reading the current row of a reader, and
 * the editable setters notify only when a value really changes. On save, the overrides supply
 * server defaults, validation rules and insert or modify parameters, and take document and
 * revision IDs from the parent Document passed in the update arguments. A separate DataPortal
 * fetch reads only the ID and version so CheckConcurrency can compare an Implemented request with
 * the stored row.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using CSLA; // for DataPortal etc.
using CSLA.Data; // for SafeDataReader
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{

    /// <summary>
    /// Change Request object - not a complete (root) object in itself, since ChangeRequests are only loaded in the
    /// Parent Document Fetch.
    /// </summary>
    [Serializable()]
    public class ChangeRequest : BacchusBusinessBase
    {

        /// <summary>
        /// Integer IDs use -1 to mean not set; AssignClientDefaults, CheckSimpleRules and
        /// GetParametersCollection all test for or pass that value.
        /// </summary>
        private int mRaisedByPersonID = -1;
        private string mRaisedByPersonName = string.Empty;
        private int mOwnerPersonID = -1;
        private string mOwnerPersonName = string.Empty;
        /// <summary>
        /// Besides -1 for none, DoInsertUpdate replaces a value of -2 with the parent Document's
        /// ID, and any value above -1 set through the property forces the status to Closed.
        /// </summary>
        private int mImplementedInRevisionID = -1;
        private string mImplementedInRevisionReference= string.Empty;        
        private int mImplementedInStatusID = -1;
        private string mImplementedInStatusName = string.Empty;
        private int mRaisedAgainstRevisionID = -1;
        private string mRaisedAgainstRevisionReference = string.Empty;
        private string mNumber = string.Empty;
        private string mDetails = string.Empty;
        /// <summary>
        /// SmartDate(true) starts empty; CheckSimpleRules reports an empty raised date, and
        /// AssignClientDefaults replaces it with today.
        /// </summary>
        private SmartDate mRaisedDate = new SmartDate(true);
        private SmartDate mTargetDate = new SmartDate(true);
        private int mStatusID = -1;
        /// <summary>
        /// Status as last read by Fetch or taken over by CopyValuesTo; AssignServerDefaults
        /// compares it with mStatusID to detect a status change and stamp the response date.
        /// </summary>
        private int mOldStatusID = -1;
        private string mStatusName = string.Empty;
        private string mResponseComment = string.Empty;
        private int mSeverityID = -1;
        private string mSeverityName = string.Empty;
        private int mCreatedByPersonID = -1;
        private SmartDate mResponseDate = new SmartDate(true);

        /// <summary>
        /// Starts as a new empty attachment that Fetch replaces with the one read from the row; its
        /// values feed AttachmentName and the attachment parameters on save.
        /// </summary>
        [AutoObserve()]
        [AutoDispose()]        
        ChangeRequestAttachment mChangeRequestAttachment = ChangeRequestAttachment.NewChangeRequestAttachment();

        #region Constructors

        private ChangeRequest()
        { 
            /* require use of factory methods */
            MarkAsChild();
            // Defaults are applied before any fetch, so Fetch overwrites them for stored requests;
            // new ones get the current user, WorkingDraft status, Normal severity and today's
            // raised date.
            AssignClientDefaults();
            RegisterToObjects();
        }

        private ChangeRequest(int ID)
            : this()
        {
            // The ID is assigned after the parameterless constructor has already applied defaults
            // and registered the object.
            SetID(ID);
        }

        #endregion

        #region Pulic properties

        public int DocumentID 
        {
            // There is no separate document ID field; the parent ID set by Fetch and by the update
            // hooks is returned.
            get => ParentID;
        }

        public int RaisedByPersonID
        {
            get { return mRaisedByPersonID; }
            set
            {
                // Assigning the current value neither calls MarkDirtyNotify nor changes anything;
                // the other editable properties follow the same pattern.
                if (value != mRaisedByPersonID)
                {
                    mRaisedByPersonID = value;
                    MarkDirtyNotify("RaisedByPersonID", mRaisedByPersonID);
                }
            }
        }
        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("RaisedByPersonID")]
        public string RaisedByPersonName
        {
            get { return mRaisedByPersonName; }
            // The name setter changes only the display text and calls no notification, and the
            // name is not among the update parameters.
            set { mRaisedByPersonName = value; }
        }
        public int OwnerPersonID
        {
            get { return mOwnerPersonID; }
            set
            {
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    MarkDirtyNotify("OwnerPersonID", mOwnerPersonID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("OwnerPersonID")]
        public string OwnerPersonName
        {
            // The name is only set by Fetch and CopyValuesTo; changing OwnerPersonID does not
            // update it.
            get { return mOwnerPersonName; }
        }

        public int ImplementedInRevisionID
        {
            get { return mImplementedInRevisionID; }
            set
            {
                if (value != mImplementedInRevisionID)
                {
                    mImplementedInRevisionID = value;
                    // Any revision above -1 closes the request by writing mStatusID directly, so
                    // the StatusID setter logic and its notification do not run. Example: setting
                    // 42 on a WorkingDraft request leaves StatusID equal to Closed.
                    if (mImplementedInRevisionID > -1)
                    {
                        mStatusID = (int) SystemChangeRequestStatus.Closed;
                    }
                    MarkDirtyNotify("ImplementedInRevisionID", mImplementedInRevisionID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("ImplementedInRevisionID")]
        public string ImplementedInRevisionReference
        {
            get { return mImplementedInRevisionReference; }
            set { mImplementedInRevisionReference = value; }
        }

        /// <summary>
        /// The implemented-in status ID and name have no setter and are only filled by Fetch and
        /// CopyValuesTo.
        /// </summary>
        public int ImplementedInStatusID => mImplementedInStatusID;

        public string ImplementedInStatusName => mImplementedInStatusName;

        public int RaisedAgainstRevisionID
        {
            get { return mRaisedAgainstRevisionID; }
            set
            {
                if (value != mRaisedAgainstRevisionID)
                {
                    mRaisedAgainstRevisionID = value;
                    MarkDirtyNotify("RaisedAgainstRevisionID", mRaisedAgainstRevisionID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("RaisedAgainstRevisionID")]
        public string RaisedAgainstRevisionReference
        {
            get
            {
                // A stored request with no raised-against revision shows the marker text instead
                // of its reference; a new request returns the stored reference as it is.
                if (mRaisedAgainstRevisionID == -1 && IsNew == false)
                {
                    return "<Deleted>";
                }
                return mRaisedAgainstRevisionReference;
            }
            set { mRaisedAgainstRevisionReference = value; }
        }

        /// <summary>
        /// Marked view-only yet settable; when left blank, AssignServerDefaults generates a number
        /// at save time.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public string Number
        {
            get { return mNumber; }
            set
            {
                if (value != mNumber)
                {
                    mNumber = value;
                    MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public string Details
        {
            get { return mDetails; }
            set
            {
                if (value != mDetails)
                {
                    mDetails = value;
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        public int StatusID
        {
            get { return mStatusID; }
            set
            {
                if (value != mStatusID)
                {
                    // Leaving Closed clears the revision link without a separate notification.
                    // Example: a Closed request with revision 42 changed to WorkingDraft ends with
                    // ImplementedInRevisionID -1 and an empty reference.
                    if (mStatusID == (int) SystemChangeRequestStatus.Closed)
                    {
                        // info no longer relevant
                        mImplementedInRevisionID = -1;
                        mImplementedInRevisionReference = string.Empty;
                    }
                    mStatusID = value;
                    MarkDirtyNotify("StatusID", mStatusID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("StatusID")]
        public string StatusName
        {
            get { return mStatusName; }
            set { mStatusName = value; }
        }

        public string RaisedDate
        {
            get { 
                // The shared format is applied on every read; the setter compares plain text, so
                // the same date typed in another format still counts as a change.
                DateFormat.ApplyFormat(mRaisedDate);
                return mRaisedDate.Text; 
            }
            set
            {
                if (value != mRaisedDate.Text)
                {
                    mRaisedDate.Text = value;
                    MarkDirtyNotify("RaisedDate", mRaisedDate);
                }
            }
        }

        /// <summary>
        /// Exposes the underlying DateTime rather than the formatted text.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public DateTime RaisedDateTime => mRaisedDate.Date;

        public string TargetDate
        {
            get { 
                DateFormat.ApplyFormat(mTargetDate);
                return mTargetDate.Text; 
            }
            set
            {
                if (value != mTargetDate.Text)
                {
                    mTargetDate.Text = value;
                    MarkDirtyNotify("TargetDate", mTargetDate);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public DateTime TargetDateTime => mTargetDate.Date;

        /// <summary>
        /// The response date has no setter; it is loaded in Fetch and stamped in
        /// AssignServerDefaults.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public DateTime ResponseDateTime => mResponseDate.Date;

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public string ResponseComment
        {
            get
            {
                return mResponseComment;
            }
            set
            {
                if (value != mResponseComment)
                {
                    mResponseComment = value;
                    MarkDirtyNotify("ResponseComment", mResponseComment);
                }
            }
        }

        public int SeverityID
        {
            get { return mSeverityID; }
            set
            {
                if (value != mSeverityID)
                {
                    mSeverityID = value;
                    MarkDirtyNotify("SeverityID", mSeverityID);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [SystemKeyFieldAttribute("SeverityID")]
        public string SeverityName => mSeverityName;

        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        [TraverseAttribute()]
        public ChangeRequestAttachment ChangeRequestAttachment => mChangeRequestAttachment;

        /// <summary>
        /// Reads the name straight from the current attachment; OnAttachmentNameChanged announces
        /// changes to it.
        /// </summary>
        public string AttachmentName => mChangeRequestAttachment.Name;

        /// <summary>
        /// CreatedByPersonID is only sent as a parameter on insert, so changing it on a stored
        /// request is not written by a modify.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.ViewOnly)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

/// <summary>
/// Client call - used to delete the object from the collection without saving it.  A new object then needs
/// to be added to the collection to save it.
/// </summary>
        public void RemoveFromCollection()
        {
            // Without a ChangeRequestsCollection parent the call does nothing.
            ChangeRequestsCollection list = Parent as ChangeRequestsCollection;
            if (list != null)
            {
                list.Remove(this);
            }
        }

        public Document GetParentDocument()
        {
            Document rtn = null;
            if (Parent != null)
            {
                // The document is reached through the owning ChangeRequestsCollection; the result
                // is null while the object has no parent.
                rtn = (Parent as ChangeRequestsCollection).GetParentDocument();
            }
            return rtn;
        }

        public string DocumentNumber
        {
            get
            {
                // Each of these document properties looks up the parent document afresh and falls
                // back to an empty string when there is none.
                Document doc = GetParentDocument();
                return doc != null ? doc.Number : string.Empty;
            }
        }

        public string DocumentTitle
        {
            get
            {
                Document doc = GetParentDocument();
                return doc != null ? doc.Title : string.Empty;
            }
        }
        public string DocumentTypeDescription
        {
            get
            {
                Document doc = GetParentDocument();
                return doc != null ? doc.DocumentTypeDescription : string.Empty;
            }
        }
        
        public bool WasImplemented()
        {
            // The parent document decides whether this request counts as implemented; without a
            // parent the answer is false.
            return GetParentDocument() != null && GetParentDocument().WasChangeRequestImplemented(this);
        }
       #endregion

        #region Factory Methods

        public static ChangeRequest NewChangeRequest()
        {
            // Builds the object directly with a new session ID, so Number stays blank until
            // AssignServerDefaults generates one on save.
            return new ChangeRequest(Session2.NewID);
        }

        internal static ChangeRequest NewChangeRequestWithNumber()
        {
            // The object comes from Session2's NewObject with a Criteria holding a new ID; the as
            // cast yields null if the returned object is not a ChangeRequest.
            Criteria cri = new Criteria(Session2.NewID);
            return Session2.Instance().NewObject(cri) as ChangeRequest;
        }

        internal static ChangeRequest GetChangeRequest(SafeDataReader reader)
        {
            // The constructor applies client defaults first and Fetch then overwrites them from
            // the current row, so the caller must have positioned the reader on a row.
            ChangeRequest change = new ChangeRequest();
            change.Fetch(reader);
            return change;
        }

        /// <summary>
        /// This method is used solely to get its own internal copy from the db, in order that we can check timestamps (concurrency)
        /// without messing up our copy
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private static ChangeRequest GetConcurrencyChangeRequest(int ID)
        {
            Criteria cri = new Criteria(ID);
            return DataPortal.Fetch(cri) as ChangeRequest;
        }

        protected override void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState)
        {
            // Only requests in Implemented status get this custom check; every other status uses
            // the base concurrency check.
            if (StatusID != (int)SystemChangeRequestStatus.Implemented)
            {
                base.CheckConcurrency(parent, serverState);
            }
            else
            {
                ChangeRequest serverChangeRequest = GetConcurrencyChangeRequest(ID);
                // DataPortal_Fetch sets ID -1 when no row matches, so a negative ID means the
                // stored request is gone.
                if (serverChangeRequest == null || serverChangeRequest.ID < 0)
                {
                    BrokenRules.Assert("ChangeRequestDeleted",
                        string.Format("The item {0} has been deleted by another user", FriendlyName),
                         "ObjectConcurrency", true);
                    // cannot clean up since the actual object has been updated elsewhere
                    SetNew();
                    return;
                }
                else
                {
                    // On a version mismatch the rule is asserted and the local version bytes are
                    // replaced with the server's.
                    if (serverChangeRequest.Version != this.Version)
                    {
                        BrokenRules.Assert("ChangeRequestUpdated",
                            string.Format("The item {0} has been updated since it was fetched", FriendlyName),
                             "ObjectConcurrency", true);
                        VersionString = serverChangeRequest.VersionString;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The field is excluded from serialization and from undo snapshots, so attached handlers
        /// do not travel with a serialized copy.
        /// </summary>
        [field: NonSerialized]
        [field: NotUndoable]
        public event EventHandler AttachmentNameChanged;

        protected void OnAttachmentNameChanged()
        {
            // The request is marked dirty and notified before the event fires, so listeners
            // already see the dirty state.
            MarkDirtyNotify("AttachmentName", AttachmentName);
            if (AttachmentNameChanged != null)
            {
                AttachmentNameChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent se = evt as SimpleEvent;
            // Only an EndUpdate from a source that is itself dirty triggers the attachment-name
            // change; the code expects every event to be a SimpleEvent whose source is a
            // BacchusBusinessBase.
            if (se.Name == "EndUpdate")
            {
                BacchusBusinessBase bsObj = se.Source as BacchusBusinessBase;
                if (bsObj.IsThisDirty)
                {
                    OnAttachmentNameChanged();
                }
            }
        }

        #region DataPortal_XYZ

        protected override void DataPortal_Create(Object criteria)
        {
            // this method is not directly invoked by the client, but rather
            // by the parent document object
            Criteria cri = (Criteria)criteria;
            // Only the ID from the criteria is applied here.
            SetID(cri.mID);
        }

        protected override void DataPortal_Fetch(Object criteria)
        {
            // this version of fetch is only used for the concurrency check.  Otherwise the Parent document handles the fetch
            Criteria cri = criteria as Criteria;

            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, "SelectConcurrencyChangeRequestByPK", cri.mID)))
                    {
                        try
                        {
                            // Only the ID and eight version bytes are read; the rest of the object
                            // keeps its defaults, which is all CheckConcurrency compares.
                            if (reader.Read())
                            {
                                SetID(reader.GetInt32("ID"));
                                reader.GetBytes("Version", 0, VersionString, 0, 8);
                            }
                            else
                            {
                                // A missing row is signalled by ID -1, which CheckConcurrency
                                // treats as deleted.
                                SetID(-1);
                                return;
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader reader)
        {
            // Every field is overwritten from the current row, so the column names must match the
            // reader's result set.
            SetID(reader.GetInt32("ID"));
            SetParentID(reader.GetInt32("DocumentID"));
            mRaisedByPersonID = reader.GetInt32("RaisedByPersonID");
            mRaisedByPersonName = reader.GetString("RaisedByPersonName");
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mImplementedInRevisionID = reader.GetInt32("ImplementedInRevisionID");
            mImplementedInRevisionReference = reader.GetString("ImplementedInRevisionReference");
            mImplementedInStatusID = reader.GetInt32("ImplementedInStatusID"); 
            mImplementedInStatusName = reader.GetString("ImplementedInStatusName");
            mRaisedAgainstRevisionID = reader.GetInt32("RaisedAgainstRevisionID");
            mRaisedAgainstRevisionReference = reader.GetString("RaisedAgainstRevisionReference");
            mNumber = reader.GetString("Number");
            mDetails = reader.GetString("Details");
            mRaisedDate = reader.GetSmartDate("RaisedDate", mRaisedDate.EmptyIsMin);
            mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
            mResponseComment = reader.GetString("ResponseComment");
            mSeverityID = reader.GetInt32("SeverityID");
            mSeverityName = reader.GetString("SeverityName");
            mStatusID = reader.GetInt32("StatusID");
            // Remembering the loaded status lets AssignServerDefaults detect a later status
            // change.
            mOldStatusID = mStatusID;
            mStatusName = reader.GetString("StatusName");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mResponseDate = reader.GetSmartDate("ResponseDate", mTargetDate.EmptyIsMin);

            // Copies exactly eight bytes of the stored version into VersionString for later
            // concurrency comparisons.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // The attachment is read from the same row, with this request passed in.
            mChangeRequestAttachment = ChangeRequestAttachment.GetChangeRequestAttachment(reader, this);

            // Permissions are requested after SetID, since the query uses this.ID.
            ApplySecurity();

            mOID = ID;
            RegisterToObjects();
            // MarkOld comes after all loading, so the object ends as an existing record rather
            // than a new one.
            MarkOld();
        }

        private void ApplySecurity()
        {
            SecurityClient client = SecurityClient.GetInstance();
            // The current thread principal must carry a BacchusIdentity; any other identity type
            // makes the cast throw InvalidCastException.
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
            this.ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(identity.SessionID, this,
                SecurableObjectType.ChangeRequest, identity.UserID, this.ID);
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent Document supplies two values: its DocumentID becomes the parent ID, while
            // its ID fills revision links. Example: DocumentID 7, ID 15, implemented-in -2 and
            // raised-against -1 give parent 7 and both revisions 15.
            SetParentID((args.Parent as Document).DocumentID);
            if (mImplementedInRevisionID == -2)
            {
                mImplementedInRevisionID = (args.Parent as Document).ID;
            }
            if (mRaisedAgainstRevisionID < 0)
            {
                mRaisedAgainstRevisionID = (args.Parent as Document).ID;
            }
            
            base.DoInsertUpdate(helper, args);
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as Document).DocumentID);
            // An Implemented request is converted on save: the document found through Parent
            // registers it as implemented, its status becomes Closed and it links to args.Parent's
            // ID, all before the base update runs.
            if (mStatusID == (int)SystemChangeRequestStatus.Implemented)
            {
                Document parentDoc = GetParentDocument();
                if (parentDoc != null)
                {
                    parentDoc.AddImplementedChangeRequest(this);
                }
                mStatusID = (int)SystemChangeRequestStatus.Closed;
                mImplementedInRevisionID = (args.Parent as Document).ID;
            }
            base.DoModifyUpdate(helper, args);
        }

        /// <summary>
        /// The attachment runs its own update in addition to the attachment columns sent in this
        /// request's parameters.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // update the attachment (if any), no need to dirty
            mChangeRequestAttachment.Update(this, args);
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            BacchusBusinessBase actualObject = null;
            // Finds the matching request by ID in the server-side parent document's collection;
            // null when there is no parent server object.
            if (parentServerObject != null)
            {
                actualObject = (parentServerObject as OblaVo.Bacchus.BusinessObjects.Documents.Document).
                    ChangeRequestsCollection.ItemByID(ID);
            }
            return actualObject;
        }

        private void GenerateNumber()
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                IDbTransaction t = null;
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // The number definition is read inside a Serializable transaction and joined
                    // without separators, so prefix CR-, counter 12 and an empty suffix give
                    // CR-12; with no definition row mNumber stays unchanged.
                    t = cn.BeginTransaction(IsolationLevel.Serializable);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(t, "SelectChangeRequestNumberDefinition")))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                string prefix = reader.GetString("Prefix");
                                int counter = reader.GetInt32("Counter");
                                string suffix = reader.GetString("Suffix");
                                mNumber = string.Format("{0}{1}{2}", prefix, counter, suffix);
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                    t.Commit();
                }
                catch (Exception)
                {
                    // Any failure rolls back the transaction and rethrows the exception to the
                    // caller.
                    t.Rollback();
                    throw;
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from the given object into this one; nothing happens when it is not a
            // ChangeRequest.
            ChangeRequest change = dbObj as ChangeRequest;
            if (change != null)
            {
                mRaisedByPersonID = change.RaisedByPersonID;
                mRaisedByPersonName = change.RaisedByPersonName;
                mOwnerPersonID = change.OwnerPersonID;
                mOwnerPersonName = change.OwnerPersonName;
                mImplementedInRevisionID = change.ImplementedInRevisionID;
                mImplementedInRevisionReference = change.ImplementedInRevisionReference;
                mImplementedInStatusID = change.ImplementedInStatusID;
                mImplementedInStatusName = change.ImplementedInStatusName;
                mRaisedAgainstRevisionID = change.RaisedAgainstRevisionID;
                mRaisedAgainstRevisionReference = change.RaisedAgainstRevisionReference;
                mNumber = change.Number;
                mDetails = change.Details;
                // Dates are copied as the other object's formatted text rather than as SmartDate
                // values.
                mRaisedDate.Text = change.RaisedDate;
                mTargetDate.Text = change.TargetDate;
                mStatusID = change.StatusID;
                // Current and old status both take the copied status, so AssignServerDefaults sees
                // no status change afterwards.
                mOldStatusID = change.StatusID;
                mStatusName = change.StatusName;
                mResponseComment = change.ResponseComment;
                mSeverityID = change.SeverityID;
                mSeverityName = change.SeverityName;
                mChangeRequestAttachment.CopyTo(change.ChangeRequestAttachment);
                mResponseDate = change.mResponseDate;
            }
        }
        #endregion

        #region Validation
        protected override void CheckSimpleRules()
        {
            // Rule keys start with the ID so each request in a collection keeps its own
            // broken-rule entries; each rule is broken while its condition is true.
            BrokenRules.Assert(string.Format("{0}RaisedByNotSpecified", ID),
                         "You must specify who is raising the change request", "RaisedByPersonID",
                         mRaisedByPersonID == -1);
            BrokenRules.Assert(string.Format("{0}RaisedDateNotSpecified", ID),
                         "You must specify a raised date for the change request", "RaisedDate",
                         mRaisedDate.IsEmpty);
            BrokenRules.Assert(string.Format("{0}SeverityNotSpecified", ID),
                         "You must specify a severity for the change request", "SeverityID",
                         mSeverityID == -1);
            BrokenRules.Assert(string.Format("{0}DetailsNotSpecified", ID),
                                     "You must specify details for the change request", "Details",
                         mDetails.Trim().Length == 0);
            // Compares revision references as text, not IDs. Example: raised against reference B
            // and implemented in reference B breaks the rule; an implemented-in ID of -1 never
            // does.
            BrokenRules.Assert(string.Format("{0}ImplementedInRaisedRevision", ID),
                "You cannot implement a change request in the same revision as it was raised in",
                        "ImplementedInRevisionID", mImplementedInRevisionID != -1 &&
                        mImplementedInRevisionReference == mRaisedAgainstRevisionReference);
            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // A blank or whitespace-only number triggers GenerateNumber, which opens its own
            // connection and transaction.
            if (mNumber.Trim().Length == 0)
            {
                GenerateNumber();
            }
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            // The response date takes the current time only when the status changed and is neither
            // WorkingDraft nor Implemented. Example: loaded as WorkingDraft and saved as Closed
            // stamps it; saved as Implemented does not.
            if (mStatusID != (int) SystemChangeRequestStatus.WorkingDraft &&
                mStatusID != (int)SystemChangeRequestStatus.Implemented && 
                mStatusID != mOldStatusID)
            {
                mResponseDate.Date = DateTime.Now;
            }

            base.AssignServerDefaults();
        }

        protected override void AssignClientDefaults()
        {
            if (mRaisedByPersonID == -1)
            {
                mRaisedByPersonID = IdentityUtils.GetCurrentUserID();
                mRaisedByPersonName = IdentityUtils.GetCurrentUserFullName();
            }
            if (mStatusID == -1)
            {
                mStatusID = (int)SystemChangeRequestStatus.WorkingDraft;
            }
            if (mSeverityID == -1)
            {
                mSeverityID = (int)SystemChangeRequestSeverity.Normal;
            }
            if (mRaisedDate.IsEmpty)
            {
                // The g format gives the culture's short date and short time, and Today's time
                // part is midnight.
                mRaisedDate.Text = DateTime.Today.ToString("g");
            }
            // The owner defaults to the document owner only when a parent collection is present;
            // otherwise it stays -1.
            ChangeRequestsCollection list = Parent as ChangeRequestsCollection;
            if (mOwnerPersonID == -1 && list != null)
            {
                mOwnerPersonID = list.GetDocumentOwnerID();
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters; inserts and modifies share the list below, with @ID
            // first for a modify and @CreatedByPersonID last for an insert.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList paramList = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            }

            // The third argument of each call matches that field's unset value, -1 or an empty
            // string.
            paramList.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@RaisedByPersonID", mRaisedByPersonID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@ImplementedInRevisionsID", mImplementedInRevisionID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@RaisedAgainstRevisionID", mRaisedAgainstRevisionID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@Number", mNumber, string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@Details", mDetails, string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@StatusID", mStatusID, -1));
            paramList.Add(ConnectionFactory.GetParameter("@RaisedDate", mRaisedDate.DBValue));
            paramList.Add(ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue));
            paramList.Add(ConnectionFactory.GetParameter("@ResponseComment", mResponseComment, string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@SeverityID", mSeverityID, -1));
            // Attachment strings are trimmed before being sent.
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentName", mChangeRequestAttachment.Name.Trim(),
                                                         string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentStorageType", (int)mChangeRequestAttachment.StorageType,
                                                         -1));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentTargetLocation", mChangeRequestAttachment.TargetLocation.Trim(),
                                                         string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentTargetFolderName", mChangeRequestAttachment.TargetFolderName.Trim(),
                                                         string.Empty));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentRemoveFiles", mChangeRequestAttachment.RemoveFiles));
            paramList.Add(ConnectionFactory.GetParameter("@ResponseDate", mResponseDate.DBValue));
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                paramList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
            }

            // The ArrayList becomes a typed IDataParameter array in the order the parameters were
            // added.
            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

        #endregion

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
        }

        #region Criteria
        /// <summary>
        /// The base constructor records ChangeRequest as the business type, which DataPortal uses
        /// to route Create and Fetch calls to this class.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID) : base(typeof(ChangeRequest))
            {
                mID = ID;
            }
        }
        #endregion

        /// <summary>
        /// The number names the request in messages such as the concurrency rule texts, and is
        /// empty until assigned or generated.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                return mNumber;
            }
        }
    }
}
