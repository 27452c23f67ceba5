/*
 * A person review that adds a single attachment to the review fields its base class holds. Both
 * ways of creating it build or load the attachment and then call RegisterToObjects, so that
 * OnNotification receives the attachment's events. When the attachment finishes an update while
 * dirty, the review raises AttachmentNameChanged and marks itself dirty. On save, the attachment's
 * parameters are appended to the review's insert or modify parameters, and
 * DoUpdateChildCollections updates the attachment. The review's dirty check and value copy also
 * include the attachment.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Data;
using System.Security.Principal;
using System.Threading;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using Observer;

using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// Represents a person's review
	/// </summary>
	[Serializable, AuditLogFriendlyName("AuditLogFriendlyName")]
	public class PersonReview : PersonReviewBase, ISupportSingleAttachment
	{
		#region Business Methods

		[AutoObserve, AutoDispose]
		private SingleAttachment mAttachment = null;

		private PersonReview()
		{

			MarkAsChild();
			// Attachment procedure names are built from the runtime type name, so the attachment's
			// stored procedures follow whatever concrete type is created.
			mAttachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames(GetType().Name));

			RegisterToObjects();
		}

		private PersonReview(int ID)
			: this()
		{
			// SetID runs after the parameterless constructor, so new reviews get Session2.NewID
			// while fetched reviews take their ID from the reader.
			SetID(ID);
		}

		internal static PersonReview NewPersonReview()
		{
			return new PersonReview(Session2.NewID);
		}

		internal static PersonReview GetPersonReview(SafeDataReader reader)
		{
			// The parameterless constructor first creates a blank attachment, which Fetch then
			// replaces with the loaded one.
			PersonReview child = new PersonReview();
			child.Fetch(reader);
			return child;
		}

		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent simpEvent = evt as SimpleEvent;

			// Only an "EndUpdate" event from a SingleAttachment that is dirty has any effect;
			// every other notification is ignored.
			if (simpEvent.Name.Equals("EndUpdate"))
				if ((simpEvent.Source is SingleAttachment)
					&& (simpEvent.Source as SingleAttachment).IsDirty)
				{
					this.OnAttachmentNameChanged();
					MarkDirty();
				}
		}


		#region IProvideAttachmentName Member

		/// <summary>
		/// Occurs when attachment name is changed.
		/// </summary>
		[field: NonSerialized, NotUndoable]
		public event EventHandler AttachmentNameChanged;

		/// <summary>
		/// Raises attachment name changed event.
		/// </summary>
		public void OnAttachmentNameChanged()
		{
			if (this.AttachmentNameChanged != null)
				this.AttachmentNameChanged(this, EventArgs.Empty);
		}

		#endregion

		[Traverse, Visibility(VisibilityTargets.UI)]
		public SingleAttachment Attachment
		{
			get { return mAttachment; }
		}

		/// <summary>
		/// Gets the name of the attachment.
		/// </summary>
		public string AttachmentName
		{
			get { return mAttachment.Name; }
		}

		protected override void Fetch(SafeDataReader reader)
		{
			base.Fetch(reader);

			mAttachment = SingleAttachment.GetSingleAttachment(reader, new SingleAttachmentSProcNames(GetType().Name));

			// Registration is repeated because the constructor's attachment was replaced, and the
			// new instance must also be observed.
			RegisterToObjects();
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{

			mAttachment.Update(this, args);
		}

		#region Apply Security

		protected override void ApplySecurity()
		{
			SecurityClient _SecurityProvider = SecurityClient.GetInstance();

			BacchusIdentity mIdentity = (BacchusIdentity)Thread.CurrentPrincipal.Identity;

			// Permissions are looked up for this review's ID, using the session and user of the
			// current thread's principal, whose identity must be a BacchusIdentity.
			ExtendedSecurityInfo = _SecurityProvider.GetInstanceSpecificPermissions(mIdentity.SessionID,
													this, SecurableObjectType.PersonReview, mIdentity.UserID, ID);

		}

		#endregion
		#region Client-Side Copy Methods

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Finds the matching review by ID in the parent Person's Reviews collection.
				// Returns null when there is no parent.
				return ((parentServerObject as Person).Reviews).ItemByID(ID);
			}

			return null;
		}


		#endregion
		#region Custom UpdateParameters

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses only the base parameters. Insert and modify get the attachment
			// parameters appended after the review fields.
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			ArrayList list = new ArrayList(base.GetParametersCollection(updateType));

			mAttachment.AddAttachmentParameters(list);

			return (IDataParameter[])list.ToArray(typeof(IDataParameter));
		}

		#endregion

		#region More Custom "ReadOnly" Properties

		/// <summary>
		/// Gets a boolean flag indicating whether this is overdue.
		/// </summary>
		internal bool IsOverdue
		{
			get
			{
				// A review is overdue only when it has a due date, has no performed date, and
				// DateIsOverdue reports that due date as past.
				return
					(!mDueDate.IsEmpty &&
					mPerformedDate.IsEmpty &&
					Utilities.DateUtilities.DateIsOverdue(mDueDate.Date));
			}
		}

		#endregion

		public override bool IsThisDirty
		{
			// A change made only to the attachment still makes the review count as dirty.
			get { return base.IsThisDirty || mAttachment.IsThisDirty; }
		}

		#region IAuditLogFriendlyName Members

		public string AuditLogFriendlyName
		{
			get
			{
				// For example, a description "Annual" with due date text "01/02/2024" gives
				// "Annual 01/02/2024".
				return this.ReviewTypeDescription + " " + this.DueDate;
			}
		}

		#endregion

		#region Copy Methods

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);

			PersonReview sourceObj = (PersonReview)dbObj;

			if (sourceObj != null)
			{
				// The base call has already copied the review fields from dbObj. This line passes
				// dbObj's attachment to this attachment's CopyValuesTo.
				mAttachment.CopyValuesTo(sourceObj.mAttachment);
			}
		}

		#endregion

		#endregion
	}
}
