/*
 * Holds one training event evaluation as a child business object: completion date, free-text
 * comments, three ratings and a single file attachment. A parent loads it from the parent's own
 * reader row through GetEvaluation. To save it, the parent asks it to append its values to the
 * parent's parameter list through AddParameters, then calls DoDataPortalUpdate so the attachment
 * is written too. Property setters and attachment notifications both feed the dirty state, and
 * IsThisDirty counts the attachment's dirtiness as its own.
 */
using Observer;
using System;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	[Serializable()]
	public class Evaluation : BacchusBusinessBase2, ISupportSingleAttachment
	
	{
		/// <summary>
		/// Created empty in the constructor and replaced by the fetched attachment in Fetch, so
		/// anything that depends on this instance must follow that replacement.
		/// </summary>
		[AutoObserve]
		[AutoDispose]
		private SingleAttachment mAttachment;

		private SmartDate mCompletedDate = new SmartDate(true);
		private string mComments = string.Empty;
		private string mEventRating = string.Empty;
		private string mTrainerRating = string.Empty;
		private string mOverallRating = string.Empty;
		

		/// <summary>
		/// Private, so instances come only from NewEvaluation or GetEvaluation; both start here, so
		/// every instance is a child with an attachment before any field is read.
		/// </summary>
		private Evaluation()
		{
			MarkAsChild();
			mAttachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames("EventEvaluation"),"Evaluation" );
	

			RegisterToObjects();
		}

		#region Properties

		/// <summary>
		/// True once a completion date has been entered; an empty date gives empty formatted text
		/// and so false.
		/// </summary>
		public bool Complete
		{
			get { return CompletedDate != string.Empty; }
		}

		public string CompletedDate
		{
			get
			{
				// Formats the date before reading Text, so Complete and callers that compare text
				// all see the same formatted string.
				DateFormat.ApplyFormat(mCompletedDate);
				return mCompletedDate.Text;
			}
			set
			{
				// The text comparison stops an unchanged value from marking the object dirty.
				if (value != mCompletedDate.Text)
				{
					mCompletedDate.Text = value;
					MarkDirtyNotify("CompletedDate", mCompletedDate);
				}
			}
		}


		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		public DateTime CompletedDateTime
		{
			get { return mCompletedDate.Date; }
		}

		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		public string Comments
		{
			get { return mComments; }
			set
			{
				if (value != mComments)
				{
					mComments = value;
					MarkDirtyNotify("Comments", mComments);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		public string EventRating
		{
			get { return mEventRating; }
			set
			{
				if (value != mEventRating)
				{
					mEventRating = value;
					MarkDirtyNotify("EventRating", mEventRating);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		public string TrainerRating
		{
			get { return mTrainerRating; }
			set
			{
				if (value != mTrainerRating)
				{
					mTrainerRating = value;
					MarkDirtyNotify("TrainerRating", mTrainerRating);
				}
			}
		}

		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		public string OverallRating
		{
			get { return mOverallRating; }
			set
			{
				if (value != mOverallRating)
				{
					mOverallRating = value;
					MarkDirtyNotify("OverallRating", mOverallRating);
				}
			}
		}

		#endregion

		#region Factory Methods
		public static Evaluation NewEvaluation()
		{
			return new Evaluation();
		}

		public static Evaluation GetEvaluation(SafeDataReader reader)
		{
			Evaluation newObject = new Evaluation();
			newObject.Fetch(reader,true);

			return newObject;
		}
		#endregion

		#region Fetch (Called by GetEvaluation())

		/// <summary>
		/// Reads the Eval-prefixed columns from the reader's current row, which the caller must
		/// already have positioned; the attachment reads from that same row.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			mCompletedDate = reader.GetSmartDate("EvalCompletedDate", true);
			mComments = reader.GetString("EvalComments");
			mEventRating = reader.GetString("EvalEventRating");
			mTrainerRating = reader.GetString("EvalTrainerRating");
			mOverallRating = reader.GetString("EvalOverallRating");
			mAttachment =	SingleAttachment.GetSingleAttachment(reader,new SingleAttachmentSProcNames("EventEvaluation"),"Evaluation" );
		

			AfterFetch();
			// Runs again because the constructor registered before mAttachment was replaced above.
			RegisterToObjects();
		}

		#endregion
		#region Insert, Update & Delete Methods (Called by the base class' Save() Method)

		protected override void DoDataPortalUpdate(UpdateEventArgs args)
		{
			// Points the server object at the parent's own Evaluation when there is a parent; that
			// parent must implement ISupportEvaluation or the cast throws.
			args.ServerObject = (args.ParentServerObject != null) ? ((ISupportEvaluation)args.ParentServerObject).Evaluation : null;
			// need to explicitly call this, as we've overridden DoDataPortalUpdate which does this
			MarkOld();
			// None of this object's own fields are written here; they reach the database only as
			// the parameters AddParameters appends to a caller's list.
			mAttachment.Update(args.Parent, args);
		}

		#endregion
		#region Child Object Refetch Methods

		protected override void ReFetch(){}

		#endregion

		#region FriendlyName Property

		public override string FriendlyName
		{
			get { return string.Empty;}
		}
		#endregion

		#region Rules

		/// <summary>
		/// Caps the three ratings at 200 characters each; Comments gets no length check here.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			CheckStringLength(mEventRating, 200, "EventRating");
			CheckStringLength(mTrainerRating, 200, "TrainerRating");
			CheckStringLength(mOverallRating, 200, "OverallRating");
			base.CheckSimpleRules();
		}

		#endregion

		#region AddParameters()
		/// <summary>
		/// Appends five parameters in a fixed order, then the attachment's; string fields pass
		/// string.Empty as the third argument to GetParameter.
		/// </summary>
		public void AddParameters(ArrayList existingParameters)
		{
			existingParameters.Add(ConnectionFactory.GetParameter("@EvalCompletedDate", mCompletedDate.DBValue));
			existingParameters.Add(ConnectionFactory.GetParameter("@EvalComments", mComments, string.Empty));
			existingParameters.Add(ConnectionFactory.GetParameter("@EvalEventRating", mEventRating, string.Empty));
			existingParameters.Add(ConnectionFactory.GetParameter("@EvalTrainerRating", mTrainerRating, string.Empty));
			existingParameters.Add(ConnectionFactory.GetParameter("@EvalOverallRating", mOverallRating, string.Empty));
			mAttachment.AddAttachmentParameters(existingParameters);
		}
		#endregion
		#region ISupportSingleAttachment Members
		[field: NonSerialized]
		[field: NotUndoable]
		public event EventHandler AttachmentNameChanged;
		public void OnAttachmentNameChanged()
		{
			if (AttachmentNameChanged != null)
				AttachmentNameChanged(this, EventArgs.Empty);
		}

		[VisibilityAttribute(VisibilityTargets.GridVisible)]
		[TraverseAttribute]
		public SingleAttachment Attachment
		{
			get { return mAttachment; }
		}

		public string AttachmentName
		{
			get { return mAttachment.Name; }
		}

		#endregion
		#region CopyValuesTo (part of the implementation of clone)
		/// <summary>
		/// Copies from the argument into this instance, assigning fields directly, so none of the
		/// setters' dirty notifications fire.
		/// </summary>
		public void CopyValuesTo(Evaluation updated)
		{
			mCompletedDate.Text = updated.CompletedDate;
			mComments = updated.Comments;
			mEventRating = updated.EventRating;
			mTrainerRating = updated.TrainerRating;
			mOverallRating = updated.OverallRating;
			mAttachment.CopyValuesTo(updated.Attachment);
		}
		#endregion
		#region OnSimpleEvent

		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent sevt = evt as SimpleEvent;

			// Every EndUpdate raises AttachmentNameChanged, but this object is marked dirty only
			// when the sender is a SingleAttachment that is itself dirty.
			if (sevt.Name.Equals("EndUpdate"))
			{
				OnAttachmentNameChanged();

				if (sevt.Source is SingleAttachment && ((SingleAttachment) sevt.Source).IsDirty)
				{
					MarkDirtyNotify("AttachmentName", AttachmentName);
				}
			}
		}
		#endregion
		#region IsDirty

		public override bool IsThisDirty
		{
			get
			{
				// A change inside the attachment makes the evaluation dirty even when none of its
				// own fields changed.
				return base.IsThisDirty ||mAttachment.IsThisDirty;
			}
		}
		#endregion
	}
}
