/*
 * Models one approval cycle of a document revision as a child business object. It holds the
 * cycle's status, start date, initiator and current workflow level, and owns a collection of
 * approval items and a collection of notes. New cycles come from the factories, optionally seeded
 * from a previous cycle's items or from a template's approvers. Loaded cycles come from a data
 * reader, which leaves both collections null so that their properties load them on first use, and
 * then applies the current user's permissions. The status and start-date setters keep the current
 * level in step, and the save hooks fill defaults, stamp notify dates and build the database
 * parameters.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using CSLA;
using CSLA.Data;
using Observer;
using OblaVo.CommonInterfaces;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated base class of <see cref="ApprovalCycle"/> business object.
	/// This class is inheritable.
	/// </summary>
	[Serializable()]
	public class ApprovalCycle : BacchusBusinessBase
	{
	
		#region Instance Fields
		
		/// <summary>
		/// Highest workflow order whose approvers may respond now; CanRespond compares each item's
		/// WorkflowOrder against it.
		/// </summary>
		private int mCurrentApprovalLevel;
		/// <summary>
		/// Fields set to -1 mean the value is not set yet: AssignClientDefaults turns a -1 status
		/// into Unsubmitted, and AssignServerDefaults fills a -1 creator or initiator from the
		/// current user.
		/// </summary>
		private int mInitiatorPersonID = -1;
		private string mInitiatorPersonName = string.Empty;
		private string mRevisionReference = string.Empty;
		/// <summary>
		/// An empty start date means the cycle was never submitted (see Submitted); the constructor
		/// argument makes an empty date count as the minimum, and Fetch passes the same setting on.
		/// </summary>
		private SmartDate mStartDate = new SmartDate(true);
		private int mStatusID = -1;
		private string mStatusName = string.Empty;
		private string mReasonForSubmission = string.Empty;
		private int mCreatedByPersonID = -1;
		/// <summary>
		/// Both collections start empty for new cycles; Fetch sets them to null so the properties
		/// load them lazily, and DoUpdateChildCollections skips any that are still null.
		/// </summary>
		[AutoObserve()]
		[AutoDispose()]
		private ApprovalItemsCollection mApprovalItemsCollection = ApprovalItemsCollection.NewApprovalItemsCollection();
		[AutoObserve()]
		[AutoDispose()]
		private ApprovalCycleNotesCollection mApprovalCycleNotesCollection = ApprovalCycleNotesCollection.NewApprovalCycleNotesCollection();
		
		#endregion
		
		#region Constructors and Private Init
		
		/// <summary>
		/// Constructor - set object back to default values when object is created.
		/// </summary>
		private ApprovalCycle()
		{
			/* Force use of Factory Methods */
			MarkAsChild();
			// Runs before any field is read, so Fetch later overwrites the status set here with
			// the stored value.
			AssignClientDefaults();
			RegisterToObjects();
		}

		private ApprovalCycle(int ID) : this()
		{
			SetID(ID);
		}

		private ApprovalCycle(ApprovalCycle previous, int ID) : this(ID)
		{
			// Seeds the new cycle's items from the previous cycle, reading its collection through
			// the property so an unloaded source is loaded first.
			AddApprovalItems(previous);
		}

		private ApprovalCycle(ApprovalTemplate template, int ID) : this(ID)
		{
			// Seeds the items from the template's approver list instead of a previous cycle.
			AddApproverTemplates(template);
		}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// The revision is this cycle's parent, so its ID is the ParentID that Fetch sets.
		/// </summary>
		public int RevisionID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return ParentID; }
		}
		
		public int InitiatorPersonID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mInitiatorPersonID; }
			set
			{
				if (value != mInitiatorPersonID)
				{
					mInitiatorPersonID = value;
					MarkDirtyNotify("InitiatorPersonID", mInitiatorPersonID);
				}
			}
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		[SystemKeyField("InitiatorPersonID")]
		public string InitiatorPersonName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mInitiatorPersonName; }
			// This setter neither compares values nor marks the object dirty, and the name is
			// never sent in GetParametersCollection.
			set { mInitiatorPersonName = value; }
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		public string RevisionReference
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mRevisionReference; }
			set
			{
				if (value != mRevisionReference)
				{
					mRevisionReference = value;
					MarkDirtyNotify("RevisionReference", mRevisionReference);
				}
			}
		}
		
		public string StartDate
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { 
				// Formats the stored date before its text is read.
				DateFormat.ApplyFormat(mStartDate);
				return mStartDate.Text; 
			}
			set
			{
				if (value != mStartDate.Text)
				{
					mStartDate.Text = value;
					// Setting a start date implies submission, so the status moves to Submitted
					// through its property, and a Stopped cycle recomputes its level there. The
					// level is then set to 1 directly, which replaces the computed level without a
					// separate dirty notification.
					if (mStatusID != (int)ApprovalCycleStatus.Submitted)
					{
						StatusID = (int)ApprovalCycleStatus.Submitted;
					}
					mCurrentApprovalLevel = 1;
					MarkDirtyNotify("StartDate", mStartDate);
				}
			}
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		public DateTime StartDateTime
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mStartDate.Date; }
		}

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public int CurrentApprovalLevel
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mCurrentApprovalLevel; }
			set
			{
				if (value != mCurrentApprovalLevel)
				{
					mCurrentApprovalLevel = value;
					MarkDirtyNotify("CurrentApprovalLevel", mCurrentApprovalLevel);
				}
			}
		}

		public bool Submitted
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return !mStartDate.IsEmpty; }
		}
		
		public int StatusID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mStatusID; }
			set
			{
				if (value != mStatusID)
				{
					// Only a change from Stopped to Submitted recomputes the level. For example,
					// with orders 1, 2 and 3 where only order 1 has answered, the level becomes 2.
					bool continuingApproval = ((mStatusID == (int)ApprovalCycleStatus.Stopped) && (value == (int)ApprovalCycleStatus.Submitted)); //continuing from suspension
					mStatusID = value;
					if (continuingApproval)
					{
						CurrentApprovalLevel = CalculateContinuedApprovalLevel();
					}

					MarkDirtyNotify("StatusID", mStatusID);
					InvalidateDocumentLastCycleStatus(); //allow document item to display status information.
				}
			}
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		[SystemKeyField("StatusID")]
		public string StatusName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mStatusName; }
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		public string ReasonForSubmission
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mReasonForSubmission; }
			set
			{
				if (value != mReasonForSubmission)
				{
					mReasonForSubmission = value;
					MarkDirtyNotify("ReasonForSubmission", mReasonForSubmission);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public int CreatedByPersonID
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mCreatedByPersonID; }
		}
		
		public bool ApprovalItemsCollectionLoaded
		{
			// Returns false only after Fetch and before the first read of ApprovalItemsCollection
			// or a call to LoadChildCollections.
			get { return mApprovalItemsCollection != null; }
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		public ApprovalItemsCollection ApprovalItemsCollection
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				//if it hasn't been loaded already, go fetch it.
				if (mApprovalItemsCollection == null)
				{
					mApprovalItemsCollection = ApprovalItemsCollection.GetApprovalItemsCollection(this);
					// Hands the newly loaded collection to LazyLoadManager together with this
					// object's current EditLevel before it is returned.
					LazyLoadManager.CompleteLazyLoad(this, mApprovalItemsCollection, EditLevel);
				}
				return mApprovalItemsCollection;
			}
		}
	
		public bool ApprovalCycleNotesCollectionLoaded
		{
			get { return mApprovalCycleNotesCollection != null; }
		}
		
		[VisibilityAttribute(VisibilityTargets.Grid)]
		public ApprovalCycleNotesCollection ApprovalCycleNotesCollection
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get 
			{
				//if it hasn't been loaded already, go fetch it.
				if (mApprovalCycleNotesCollection == null)
				{
					mApprovalCycleNotesCollection = ApprovalCycleNotesCollection.GetApprovalCycleNotesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mApprovalCycleNotesCollection, EditLevel);
				}
				return mApprovalCycleNotesCollection;
			}
		}

		#endregion
		
		#region Public
		private void AddApprovalItems(ApprovalCycle cycle)
		{
			// The target field is used directly, so it must be non-null; this holds for
			// constructed cycles.
			mApprovalItemsCollection.Add(cycle.ApprovalItemsCollection);
		}

		private void AddApproverTemplates(ApprovalTemplate template)
		{
			mApprovalItemsCollection.Add(template.ApproverTemplatesCollection);
		}

		public void ApplyTemplate(ApprovalTemplate template)
		{
			// Replaces rather than appends: existing items are cleared before the template's
			// approvers are added.
			mApprovalItemsCollection.Clear(); //clear current approval items
			AddApproverTemplates(template);
		}

		internal bool CanRespond(int userID)
		{
			// Only the first item that names this user and has no response (-1) is checked; if no
			// item matches, the user cannot respond.
			foreach (ApprovalItem item in ApprovalItemsCollection)
			{
				if ((item.NotifiedPersonID == userID) &&
					(item.ResponseID == -1))
				{
						return CanRespond(item);
				}
			}
			return false;
		}

		/// <summary>
		/// For example, with CurrentApprovalLevel 2, items of WorkflowOrder 1 and 2 may respond and
		/// order 3 may not. Any status numerically below Submitted returns false, so the check
		/// depends on the enum's ordering.
		/// </summary>
		internal bool CanRespond(ApprovalItem approver)
		{
			//handles historical data where started by is not recorded.
			if (mStatusID < (int)ApprovalCycleStatus.Submitted)	
			{
				return false;
			}
			return approver.WorkflowOrder <= mCurrentApprovalLevel;
		}

		/// <summary>
		/// Returns the first item naming the current user, whatever its response, or null. It reads
		/// the field directly, so it does not trigger the lazy load.
		/// </summary>
		public ApprovalItem GetApprovalItemForCurrentUser()
		{
			int currentUser = IdentityUtils.GetCurrentUserID();
			foreach (ApprovalItem item in mApprovalItemsCollection)
			{
				if (item.NotifiedPersonID == currentUser)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// used when suspending approval level. if awaiting the current level, then 1 else next outstanding approver level
		/// </summary>
		/// <returns>next approval level to for continue approval</returns>
		private int CalculateContinuedApprovalLevel()
		{
			//calculated next outstanding approver level from approver items
			int nextLevel = 0;

			//apply sort to ensure workflow order, just in case
			mApprovalItemsCollection.ApplyWorkflowSort();
			// After sorting, nextLevel ends as the order of the first unanswered item. If every
			// item has answered, it is the last item's order, and an empty collection gives 0. For
			// example, orders 1 (answered), 2 (answered) and 3 (open) give 3.
			foreach (ApprovalItem item in mApprovalItemsCollection)
			{
				nextLevel = item.WorkflowOrder;
				if (item.ResponseID == -1)
				{
					break; //take the first unanswered level. 
				}
			}

			return nextLevel;
		}

		public ApprovalItemsCollection GetWaitingOnApprovalItems()
		{
			// Builds a separate collection of the items whose WaitingOnApproval is true; the
			// cycle's own collection is left unchanged.
			ApprovalItemsCollection items = ApprovalItemsCollection.NewApprovalItemsCollection();
			foreach(ApprovalItem item in ApprovalItemsCollection)
			{
				if (item.WaitingOnApproval)
				{
					items.Add(item);
				}
			}
			return items;
		}


		public void RemoveNonNotifiedApprovalItems()
		{
			// Walks backwards so that removing an item does not shift indices still to be visited.
			// It removes every item above the current level, or every item when the status is
			// below Submitted.
			for (int i = ApprovalItemsCollection.Count - 1; i >= 0; i--)
			{
				ApprovalItem item = ApprovalItemsCollection[i];
				if (!CanRespond(item))
				{
					ApprovalItemsCollection.Remove(item);
				}
			}
		}

		public bool HasOutstandingApprovals
		{
			get
			{
				// Any response other than Accepted counts, including unanswered (-1); an empty
				// collection gives false. This property and the next read the field and do not
				// lazy-load.
				foreach (ApprovalItem item in mApprovalItemsCollection)
				{
					if (item.ResponseID != (int)ApprovalResponse.Accepted)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasOutstandingResponses
		{
			get
			{
				foreach (ApprovalItem item in mApprovalItemsCollection)
				{
					if (item.ResponseID == -1)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool HasOutstandingArchivedApproversResponses
		{
			get
			{
				// Counts only unanswered items whose notified person is archived. The count and
				// HasArchivedApprovers below go through the lazy-loading property instead.
				return mApprovalItemsCollection.Cast<ApprovalItem>().Any(child => child.ResponseID == -1 && child.NotifiedPersonIsArchived);
			}
		}

		public int OutstandingArchivedApproversResponsesCount
		{
			get
			{
				return
					ApprovalItemsCollection.Cast<ApprovalItem>().Count(
						child => child.ResponseID == -1 && child.NotifiedPersonIsArchived);
			}
		}

		public bool HasArchivedApprovers
		{
			get
			{
				return ApprovalItemsCollection.Cast<ApprovalItem>().Any(child => child.NotifiedPersonIsArchived);
			}
		}

		internal void InvalidateDocumentLastCycleStatus()
		{
			// Raised as a named event for observers; the StatusID setter calls it after every
			// status change.
			NotifyEvent("LastCycleStatusInvalid", true);
		}

		internal Document GetParentDocument()
		{
			if (Parent != null)
			{
				// Treats the parent as an ApprovalCyclesCollection, which resolves the document;
				// with no parent the result is null.
				return (Parent as ApprovalCyclesCollection).GetParentDocument();
			}
			return null;
		}

		internal void SetApproversConcurrencyRule()
		{
			// Always asserts the rule as broken (last argument true) against CollectionConcurrency
			// with a fixed rule name.
			BrokenRules.Assert("ApproversChanged", "The workflow of approvers on the the latest approval cycle has changed", "CollectionConcurrency", true);
		}

		protected override void BeforeEndUpdate()
		{
			// Runs before an update ends, so the items' approver statuses are recalculated.
			mApprovalItemsCollection.InvalidateApproverStatuses();
		}


		#endregion

		#region Internal Factory Methods

		internal static ApprovalCycle NewApprovalCycle()
		{
			// Each new cycle gets an ID from Session2.NewID; the overloads differ only in how the
			// items are seeded.
			return new ApprovalCycle(Session2.NewID);
		}
				
		internal static ApprovalCycle NewApprovalCycle(ApprovalCycle cycle)
		{
			return new ApprovalCycle(cycle, Session2.NewID);
		}
		
		internal static ApprovalCycle NewApprovalCycle(ApprovalTemplate template)
		{
			return new ApprovalCycle(template, Session2.NewID);
		}

		internal static ApprovalCycle GetApprovalCycle(SafeDataReader reader)
		{
			// Uses the parameterless constructor, so the ID and every stored field come from the
			// reader.
			ApprovalCycle obj = new ApprovalCycle();
			obj.Fetch(reader); 
			return obj;
		}

		#endregion
		
		#region OnNotification

		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent e = evt as SimpleEvent;
			if (e.Name.Equals("ApproversCountInvalid"))
			{
				// Only ApproversCountInvalid is forwarded, re-raised from this cycle with the same
				// name and value; all other events are ignored.
				NotifyEvent(e.Name, e.Value); //this must be passed up rather than down to progress back to parent document
			}
		}
		#endregion
		#region Public and Protected Data Access
		
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("RevisionID"));
			mInitiatorPersonID = reader.GetInt32("InitiatorPersonID");
			mInitiatorPersonName = reader.GetString("InitiatorPersonName");
			mRevisionReference = reader.GetString("RevisionReference");
			mStartDate = reader.GetSmartDate("StartDate", mStartDate.EmptyIsMin);
			mStatusID = reader.GetInt32("StatusID");
			mStatusName = reader.GetString("StatusName");
			mReasonForSubmission = reader.GetString("ReasonForSubmission");
			mCurrentApprovalLevel = reader.GetInt32("CurrentApprovalLevel");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			// Copies 8 bytes of the Version column into VersionString.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			// Clearing both collections defers their loading. ApplySecurity below reads
			// ApprovalItemsCollection, so the items are loaded during the fetch anyway.
			mApprovalItemsCollection = null;
			mApprovalCycleNotesCollection = null;

			mOID = ID;
			// MarkOld flags the object as already stored, so a later save modifies the record
			// rather than inserting it.
			MarkOld();

			ApplySecurity();
		}

		private void ApplySecurity()
		{
			SecurityClient securityClient = SecurityClient.GetInstance();
			//secure on document id, not approval cycle id
			BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
			// Requests permissions for this object with the DocumentApprovalCycle type and this
			// cycle's ID.
			this.ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.DocumentApprovalCycle, identity.UserID, ID);

			//***** determine if an approver - if can make changes but no approver, then not an archived approver
			bool existingApprover = ExtendedSecurityInfo.Any(p => p == SecurableCommandID.Document_IsApprover);
			foreach (ApprovalItem approvalItem in ApprovalItemsCollection)
			{
				ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, approvalItem.ExtendedSecurityInfo);
			}
			bool isApprover = ExtendedSecurityInfo.Any(p => p == SecurableCommandID.Document_IsApprover);

			//***** determine if readonly
			mCanView = securityClient.CanView(identity.SessionID, this, SecurableCommandID.DocumentApprovalCycle_View);

			//***** if readonly or archived approver, remove all permissions
			if (!mCanView || (!existingApprover && isApprover))
			{
				// Reached when the user cannot view, or when the approver permission came only
				// from the items. Only the first Document_IsApprover entry is replaced with
				// Nothing. For example, if the cycle grants nothing and one item grants
				// IsApprover, then existingApprover is false, isApprover is true, and that entry
				// is blanked.
				int index = -1;
				for (int i = 0; i < ExtendedSecurityInfo.Length; i++)
				{
					if (ExtendedSecurityInfo[i] == SecurableCommandID.Document_IsApprover)
					{
						index = i;
						break;
					}
				}

				if (index > -1)
				{
					ExtendedSecurityInfo.SetValue(SecurableCommandID.Nothing, index);
				}
			}
			mCanView = true; //as more information is required for Approval History, default to true.
		}

		internal void LoadChildCollections()
		{
			// Loads both collections at once, replacing any existing instances, then repeats the
			// constructor's RegisterToObjects for the new instances.
			mApprovalItemsCollection = ApprovalItemsCollection.GetApprovalItemsCollection(this);
			mApprovalCycleNotesCollection = ApprovalCycleNotesCollection.GetApprovalCycleNotesCollection(this);
			RegisterToObjects();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			//intialise notify and complete date when saving
			if (mStatusID == (int)ApprovalCycleStatus.Submitted)	//approval in progress
			{
				// Only while Submitted: items are put in workflow order, and each waiting item not
				// yet notified gets today's date as its NotifyDate before the base update runs.
				mApprovalItemsCollection.ApplyWorkflowSort();
				foreach (ApprovalItem item in mApprovalItemsCollection)
				{
					if (item.WaitingOnApproval && !item.IsNotified)
					{
						item.NotifyDate = DateTime.Today.ToShortDateString();
					}
				}
			}
			base.DoBeforeUpdate(args);
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Null collections were never loaded, so nothing in them can have changed and they are
			// skipped.
			if (mApprovalItemsCollection != null)
			{
				mApprovalItemsCollection.Update(this, args);
			}
			if (mApprovalCycleNotesCollection != null)
			{
				mApprovalCycleNotesCollection.Update(this, args);
			}
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Finds the cycle with the same ID in the parent Document's cycles; returns null
				// when there is no parent.
				return (parentServerObject as Document).ApprovalCyclesCollection.ItemByID(ID) as ApprovalCycle;
			}
			return null;
		}
		
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// Copies from the given object into this one. CreatedByPersonID is not copied, and
			// nothing happens if the object is not an ApprovalCycle.
			ApprovalCycle dbObject = dbObj as ApprovalCycle;
			if (dbObject != null)
			{
				mInitiatorPersonID = dbObject.InitiatorPersonID;
				mInitiatorPersonName = dbObject.InitiatorPersonName;
				mRevisionReference = dbObject.RevisionReference;
				mStartDate.Text = dbObject.StartDate;
				mStatusID = dbObject.StatusID;
				mStatusName = dbObject.StatusName;
				mReasonForSubmission = dbObject.ReasonForSubmission;
				mCurrentApprovalLevel = dbObject.CurrentApprovalLevel;
			}
		}
		
		protected override void AssignClientDefaults()
		{
			if (mStatusID == -1)
			{
				// Runs from the constructor, so new cycles start as Unsubmitted.
				mStatusID = (int)ApprovalCycleStatus.Unsubmitted;
			}
		}

		protected override void AssignServerDefaults()
		{
			//new objects are not created on the client side as they need to be available on the server. therefore allowed to assign stuff on server side that's not possible on client side.
			if (mCreatedByPersonID == -1)
			{
				// The creator is filled only once; cycles loaded from the reader already carry it.
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}

			// For a submitted cycle, a missing start date and initiator are filled through their
			// properties, so both mark the object dirty, and setting StartDate also resets the
			// level to 1.
			if (mStatusID == (int)ApprovalCycleStatus.Submitted)
			{
				if (mStartDate.IsEmpty)
				{
					StartDate = DateTime.Now.ToString("g");
				}
				if (mInitiatorPersonID == -1)
				{
					InitiatorPersonID = IdentityUtils.GetCurrentUserID();
				}
			}
			base.AssignServerDefaults();
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses only the base parameters.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			var arrayList = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @ID is added only for Modify and @CreatedByPersonID only for Insert, so the
				// creator is never changed after insert. StatusName and InitiatorPersonName are
				// never sent.
				arrayList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
			}
			arrayList.Add(ConnectionFactory.GetParameter("@RevisionID", RevisionID, -1, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@InitiatorPersonID", mInitiatorPersonID, -1, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@RevisionReference", mRevisionReference, string.Empty, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@StartDate", mStartDate.DBValue, null, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@StatusID", mStatusID, -1, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@ReasonForSubmission", mReasonForSubmission, string.Empty, "Sql"));
			arrayList.Add(ConnectionFactory.GetParameter("@CurrentApprovalLevel", mCurrentApprovalLevel, -1, "Sql"));
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				arrayList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
			}

			return (IDataParameter[])arrayList.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			// The criteria carry only this cycle's ID.
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
		}
		#endregion
		#region Implement Friendly Name
		public override string FriendlyName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return mRevisionReference; }
		}
		#endregion

		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			
				public int mID = -1;
				
				public Criteria(int ID) : base(typeof(ApprovalCycle)) {mID = ID;}
		}
		#endregion
		internal int OutstandingApprovalsCount
		{
			get 
			{
				int outstanding = 0;
				// Returns 0 before submission; after that, it counts approvers with a notify date
				// but no response date. For example, three items of which two are notified and one
				// of those has answered give 1.
				if (StatusID < (int)ApprovalCycleStatus.Submitted)
				{
					return outstanding;
				}
				//number of approvers waiting on notification
				foreach (ApprovalItem approver in ApprovalItemsCollection)
				{
					if ((approver.NotifyDate.Length > 0) &&
					  (approver.ResponseDate.Length == 0))
					{
						outstanding += 1;
					}
				}
				return outstanding;
			}
		}

	}
}
