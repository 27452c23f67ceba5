/*
 * Represents one review of a document: who reviewed it, when, with which outcome and comment, and
 * against which revision reference, together with its child collection of review actions. New
 * reviews get a fresh session ID and a default reviewer. Loaded reviews are filled from a reader
 * row, load their actions and then gather instance permissions that include those of each action.
 * CheckSimpleRules ties the review to its actions and, through the parent
 * DocumentReviewsCollection and Document, to its sibling reviews. On save, the parent Document's
 * ID is applied before the base update, and the stored-procedure parameters are chosen by update
 * type.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using CSLA;
using CSLA.Data;

using GotDotNetAdoHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper;

using OblaVo.Utilities;


using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable]
	public class DocumentReview : BacchusBusinessBase
	{
		private string mRevisionReference = string.Empty;
		/// <summary>
		/// SmartDate(true) treats an empty date as DateTime.MinValue, which IsCompleted and the
		/// rules read as "not reviewed yet".
		/// </summary>
		private SmartDate mReviewedDate = new SmartDate(true);
		/// <summary>
		/// -1 means no reviewer is chosen; AssignClientDefaults replaces it with the current user,
		/// and CheckSimpleRules flags it if it is still -1.
		/// </summary>
		private int mReviewedByPersonID = -1;
		private string mReviewedByPersonName = string.Empty;
		/// <summary>
		/// -1 means no outcome; a rule requires one once a reviewed date is set.
		/// </summary>
		private int mOutcomeID = -1;
		private string mOutcomeName = string.Empty;
		private string mComment = string.Empty;
		private int mCreatedByPersonID = -1;
		private SmartDate mDateCreated = new SmartDate(true);
		private SmartDate mTargetDate = new SmartDate(true);
		/// <summary>
		/// Starts as an empty list for new reviews; FetchChildren(false) sets it to null, and the
		/// property below then loads it on first access.
		/// </summary>
		[AutoObserve, AutoDispose]
		private DocumentReviewActionsCollection mDocumentReviewActionsCollection = DocumentReviewActionsCollection.NewDocumentReviewActionsCollection();

		private DocumentReview()
			: base()
		{
			MarkAsChild();
			AssignClientDefaults();
		}

		private DocumentReview(int ID)
			:this()
		{
			SetID(ID);
			return;
		}

		#region Public properties

		public int DocumentID
		{
			get { return ParentID; }
		}

		[Visibility(VisibilityTargets.WebView)]
		public string RevisionReference
		{
			get { return mRevisionReference;  }
			set 
			{
				if (value != mRevisionReference)
				{
					mRevisionReference = value;
					MarkDirtyNotify("RevisionReference", mRevisionReference);
				}
			}
		}

		[Visibility(VisibilityTargets.WebView)]
		public DateTime DateCreatedTime { get { return mDateCreated.Date; } }

		/// <summary>
		/// Exposed as text: the getter applies DateFormat to the SmartDate before returning Text,
		/// and the setter goes through SmartDate.Text and marks the object dirty only when the text
		/// differs.
		/// </summary>
		public string ReviewedDate 
		{ 
			get
			{
				DateFormat.ApplyFormat(mReviewedDate);
				return mReviewedDate.Text; 
			}
			set 
			{ 
				if (value != mReviewedDate.Text)
				{
					mReviewedDate.Text = value;
					MarkDirtyNotify("ReviewedDate", mReviewedDate);
				}
			}
		}

		[Visibility(VisibilityTargets.WebView)]
		public DateTime ReviewedDateTime { get { return mReviewedDate.Date; } }

		public int ReviewedByPersonID 
		{
			get { return mReviewedByPersonID; }
			set 
			{
				if (value != mReviewedByPersonID)
				{
					mReviewedByPersonID = value;
					MarkDirtyNotify("ReviewedByPersonID", mReviewedByPersonID);
				}
			}
		}

		/// <summary>
		/// Display name kept alongside ReviewedByPersonID; setting it does not mark the object
		/// dirty, and it is not among the saved parameters.
		/// </summary>
		[Visibility(VisibilityTargets.WebView)]
		[SystemKeyField("ReviewedByPersonID")]
		public string ReviewedByPersonName 
		{ 
			get { return mReviewedByPersonName; } 
			set { mReviewedByPersonName = value; } 
		}

		[Visibility(VisibilityTargets.WebView)]
		public DateTime TargetDateTime { get { return mTargetDate.Date; } }
		
		public int OutcomeID
		{
			get { return mOutcomeID; }
			set 
			{
				if (value != mOutcomeID)
				{
					mOutcomeID = value;
					MarkDirtyNotify("OutcomeID", mOutcomeID);
				}
			}
		}

		[Visibility(VisibilityTargets.WebView)]
		[SystemKeyField("OutcomeID")]
		public string OutcomeName
		{
			get { return mOutcomeName; }
			set { mOutcomeName = value; }
		}

		[Visibility(VisibilityTargets.WebView)]
		public string Comment 
		{
			get { return mComment; }
			set 
			{
				if (value != mComment)
				{
					mComment = value;
					MarkDirtyNotify("Comment", mComment);
				}
			}
		}

		[Visibility(VisibilityTargets.WebView)]
		public int CreatedByPersonID { get { return mCreatedByPersonID; } }

		/// <summary>
		/// True once a reviewed date is set, because an empty date reads as DateTime.MinValue.
		/// </summary>
		public bool IsCompleted
		{
			get
			{
				return (ReviewedDateTime != DateTime.MinValue);
			}
		}

		/// <summary>
		/// An empty action list counts as complete; otherwise every action must have IsReviewed
		/// true, so three actions with one unreviewed give false. Reading this can trigger the lazy
		/// load of the actions.
		/// </summary>
		public bool AreReviewActionsCompleted
		{
			get
			{
				if (this.DocumentReviewActionsCollection.Count == 0)
				{
					return true;
				}

				return this.DocumentReviewActionsCollection.Cast<DocumentReviewAction>().Count(iR => iR.IsReviewed == false) == 0;
			}
		}

		/// <summary>
		/// Counts reviews of the parent document that have no reviewed date, and the limit is more
		/// than one because that count includes this review when it is open. For example, two open
		/// reviews give 2 and true, while a single open review gives 1 and false. Without a parent
		/// document the result is false.
		/// </summary>
		public bool MultipleReviewsInProgress
		{
			get
			{
				Document parentDocument = this.GetParentDocument();
				if (parentDocument != null)
				{
					// Any other reviews still in progress
					return (parentDocument.DocumentReviewsCollection.OfType<DocumentReview>().
						Count(r => r.ReviewedDateTime == DateTime.MinValue) > 1);
				}

				return false;
			}
		}
		#endregion //Public properties

		#region Public methods

		public void RemoveFromCollection()
		{
			DocumentReviewsCollection collection = this.Parent as DocumentReviewsCollection;
			if (collection != null)
			{
				collection.Remove(this);
			}
		}

		/// <summary>
		/// Passes the call through to the owning collection and does nothing when the review is not
		/// in a DocumentReviewsCollection.
		/// </summary>
		public void UpdateDocumentReviewDate()
		{
			DocumentReviewsCollection collection = this.Parent as DocumentReviewsCollection;
			if (collection != null)
			{
				collection.UpdateDocumentReviewDate();
			}
		}

		/// <summary>
		/// Walks up through the owning DocumentReviewsCollection to its document and returns null
		/// when there is no parent.
		/// </summary>
		public Document GetParentDocument()
		{
			if (this.Parent != null)
			{
				return (this.Parent as DocumentReviewsCollection).GetParentDocument();
			}

			return null;
		}
		#endregion //Public methods

		#region Child collections
		public bool DocumentReviewActionsCollectionLoaded { get { return mDocumentReviewActionsCollection != null; } }
		 [Visibility(VisibilityTargets.WebView)]
		public DocumentReviewActionsCollection DocumentReviewActionsCollection
		{
			// When the field is null, the actions are fetched for this review and passed to
			// LazyLoadManager.CompleteLazyLoad with the current EditLevel before being returned.
			get
			{
				if (mDocumentReviewActionsCollection == null)
				{
					mDocumentReviewActionsCollection = DocumentReviewActionsCollection.GetDocumentReviewActionsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mDocumentReviewActionsCollection, EditLevel);
				}

				return mDocumentReviewActionsCollection;
			}
		}
		#endregion //Child collections

		#region Static methods
		/// <summary>
		/// Gives the review a new session ID and a target date; the date is written to the field
		/// directly, with no dirty notification.
		/// </summary>
		public static DocumentReview NewDocumentReview(DateTime documentReviewDateTime)
		{
			DocumentReview result = new DocumentReview(Session2.NewID);
			result.mTargetDate.Date = documentReviewDateTime;
			return result;
		}

		public static DocumentReview NewDocumentReview()
		{
			return new DocumentReview(Session2.NewID);
		}


		internal static DocumentReview GetDocumentReview(SafeDataReader reader)
		{
			DocumentReview documentReview = new DocumentReview();
			documentReview.Fetch(reader);
			return documentReview;
		}

		#endregion

		#region Inherited and overriden methods

		/// <summary>
		/// Order matters: the fields are read first, then the actions are loaded, then
		/// ApplySecurity builds permissions from this review's ID and its actions, and only after
		/// that is the object marked old. Version is read as sizeof(ulong), that is 8 bytes, into
		/// VersionString.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("DocumentID"));

			mRevisionReference = reader.GetString("RevisionReference");
			mReviewedDate = reader.GetSmartDate("ReviewedDate", mReviewedDate.EmptyIsMin);
			mReviewedByPersonID = reader.GetInt32("ReviewedByPersonID");
			mReviewedByPersonName = reader.GetString("ReviewedByPersonName");
			mOutcomeID = reader.GetInt32("OutcomeID");
			mOutcomeName = reader.GetString("OutcomeName");
			mComment = reader.GetString("Comment");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
			mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
			reader.GetBytes("Version", 0, VersionString, 0, sizeof(ulong));

			FetchChildren(true);

			ApplySecurity();

			mOID = ID;
			this.MarkOld();
			return;
		}


		/// <summary>
		/// With true the actions are loaded now; with false the field is cleared so the property
		/// loads them on demand. RegisterToObjects runs in both cases, after the field is assigned.
		/// </summary>
		private void FetchChildren(bool fetchChildren)
		{
			if (fetchChildren)
			{
				mDocumentReviewActionsCollection = DocumentReviewActionsCollection.GetDocumentReviewActionsCollection(this);
			}
			else
			{
				mDocumentReviewActionsCollection = null;
			}

			RegisterToObjects();
		}

		/// <summary>
		/// Set up the extended permissions
		/// </summary>
		private void ApplySecurity()
		{
			SecurityClient client = SecurityClient.GetInstance();
			BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

			ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.DocumentReview, identity.UserID, ID);

			mDocumentReviewActionsCollection = DocumentReviewActionsCollection.GetDocumentReviewActionsCollection(this);

			if (mDocumentReviewActionsCollection != null)
			{
				foreach (DocumentReviewAction documentReviewAction in mDocumentReviewActionsCollection)
				{
					ExtendedSecurityInfo = client.AddChildPermissions(ExtendedSecurityInfo, documentReviewAction.ExtendedSecurityInfo);
				}
			}
		}

		protected override void  DoInsertUpdate(GotDotNetAdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Document).DocumentID);
			base.DoInsertUpdate(helper, args);
		}

		/// <summary>
		/// Same as the insert: the parent ID is set first, then the base update runs.
		/// </summary>
		protected override void DoModifyUpdate(GotDotNetAdoHelper helper, UpdateEventArgs args)
		{
			SetParentID((args.Parent as Document).DocumentID);
            base.DoModifyUpdate(helper, args);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				return (parentServerObject as Document).DocumentReviewsCollection.ItemByID(ID);
			}
			else
			{
				return null;
			}

		}


		/// <summary>
		/// Actions are saved only when the field holds a loaded collection; when it is null they
		/// are skipped.
		/// </summary>
		protected override void DoUpdateChildCollections(Common.UpdateEventArgs args)
		{
			if (mDocumentReviewActionsCollection != null)
			{
                mDocumentReviewActionsCollection.Update(this, args);
			}
		}

		/// <summary>
		/// Copies values from the given object into this one; for an argument that is not a
		/// DocumentReview nothing happens. The reviewed date is copied through its text form, while
		/// the created and target dates are copied as SmartDate values.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			DocumentReview toDocumentReview = dbObj as DocumentReview;

			if (toDocumentReview != null)
			{
				this.mRevisionReference = toDocumentReview.RevisionReference;
				this.mReviewedDate.Text = toDocumentReview.ReviewedDate;
				this.mReviewedByPersonID = toDocumentReview.ReviewedByPersonID;
				this.mReviewedByPersonName = toDocumentReview.ReviewedByPersonName;
				this.mOutcomeID = toDocumentReview.OutcomeID;
				this.mOutcomeName = toDocumentReview.OutcomeName;
				this.mComment = toDocumentReview.Comment;
				this.mDateCreated = toDocumentReview.mDateCreated;
				this.mTargetDate = toDocumentReview.mTargetDate;
			}
		}

		/// <summary>
		/// Each Assert records a broken rule while its condition is true. Rule names are prefixed
		/// with the ID so that several reviews keep separate rules; ID 12, for example, gives
		/// "12NoReviewer". A reviewed date requires all actions to be reviewed and an outcome to be
		/// set, a reviewer is required in every case, and the review fails while more than one
		/// review of the document is open. Action warnings are collected before the base rules run.
		/// </summary>
		protected override void CheckSimpleRules()
		{

			BrokenRules.Assert(ID.ToString() + "NoReviewDate",
				"You cannot add a review date until ALL the review actions are complete",
				"ReviewedDate", 
				mReviewedDate.Date != DateTime.MinValue && !AreReviewActionsCompleted);

			BrokenRules.Assert("Other review in progress",
				"A review is already in progress",
				MultipleReviewsInProgress);

			BrokenRules.Assert(ID.ToString() + "NoReviewer",
				"You must specify who performed the review", 
				"ReviewedByPersonID",
				mReviewedByPersonID == -1);

			BrokenRules.Assert(ID.ToString() + "NoOutcomeSpecified",
				"You must specify an outcome if reviewed on date is completed", 
				"mOutcomeID",
				mReviewedDate.Date != DateTime.MinValue && mOutcomeID == -1);

			this.DocumentReviewActionsCollection.CheckWarnings(Warnings);
			base.CheckSimpleRules();
			return;
		}

		/// <summary>
		/// Called from the constructor. The reviewer defaults to the current user only while it is
		/// -1, and the revision reference is taken from the owning collection only when it is blank
		/// and a DocumentReviewsCollection parent exists.
		/// </summary>
		protected override void AssignClientDefaults()
		{
			if (mReviewedByPersonID == -1)
			{
				mReviewedByPersonID = IdentityUtils.GetCurrentUserID();
				mReviewedByPersonName = IdentityUtils.GetCurrentUserFullName();
			}

			if (mRevisionReference.Trim().Length == 0)
			{
				DocumentReviewsCollection collection = this.Parent as DocumentReviewsCollection;
				if (collection != null)
				{
					mRevisionReference = collection.GetRevisionReference();
				}
			}
			base.AssignClientDefaults();
		}

		/// <summary>
		/// Fills in the creator and creation date only when they are still unset, so saving a
		/// loaded review keeps its stored values.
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


		/// <summary>
		/// Override to return a collection of paramters that need to be passed to the stored procecedures during the update
		///in addition to those given my the baseclass
		/// </summary>
		/// <param name="updateType">The kind of update being performed</param>
		/// <returns>Array of extra parameters to be passed to the update stored procedures</returns>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// For example, a Modify sends @ID, @DocumentID, the review fields, @DateCreated and
			// @TargetDate, while an Insert sends the same list without @ID but with
			// @CreatedByPersonID; a Delete uses only the base parameters.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			else
			{
				System.Collections.ArrayList arList = new System.Collections.ArrayList();

				if (updateType == BusinessBaseUpdateType.Modify)
				{
					arList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
				}

				arList.Add(ConnectionFactory.GetParameter("@DocumentID", DocumentID, -1, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@ReviewedDate", mReviewedDate.DBValue, null, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@ReviewedByPersonID", mReviewedByPersonID, -1, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@RevisionReference", mRevisionReference, string.Empty, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@OutcomeID", mOutcomeID, -1, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));

				if (updateType == BusinessBaseUpdateType.Insert)
				{
					arList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
				}

				arList.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
				arList.Add(ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue, null, "Sql"));

				return (IDataParameter[])arList.ToArray(typeof(IDataParameter));
			}
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new DocumentReview.Criteria(this.ID);
		}

		protected override void ReFetch()
		{
			// Nothing in db to fetch from
		}

		#endregion //Inherited and overriden methods

		#region Nested classes

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			public int mID = -1;

			public Criteria(int ID)
				: base(typeof(DocumentReview))
			{
				this.mID = ID;
			}
		}
		#endregion //Nested classes

		/// <summary>
		/// Uses the revision reference as the display name.
		/// </summary>
		public override string FriendlyName
		{
			get { return mRevisionReference.ToString(); }
		}

	}
}
