using System;
using System.Data;
using System.Collections.ObjectModel;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using Csla;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// Base for stage classes in the occurrences module.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[Serializable()]
	public abstract class OccurrenceIncidentStageBase<T> : BacchusBusinessBase<T>
		where T : OccurrenceIncidentStageBase<T>
	{
		#region Business Methods

		/// <summary>
		/// Number, Description and all the other fields start empty rather than null, and each
		/// setter raises a change notice only when the value actually differs.
		/// </summary>
		protected string mNumber = string.Empty;

		/// <summary>
		/// Gets and sets the Number property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual string Number
		{
			get
			{
				return mNumber;
			}
			set
			{
				if ( value != mNumber )
				{
					mNumber = value;
					PropertyHasChanged("Number");
				}

			}

		}

		protected string mDescription = string.Empty;

		/// <summary>
		/// Gets and sets the Description property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual string Description
		{
			get
			{
				return mDescription;
			}
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					PropertyHasChanged("Description");
				}

			}

		}

		/// <summary>
		/// -1 means no stage type has been chosen. The save parameters use -1 as the empty value
		/// for every ID field.
		/// </summary>
		protected int mStageTypeID = -1;

		/// <summary>
		/// Gets and sets the StageTypeID property.
		/// </summary>
		/// <value></value>
		[ReferenceTypeName("OccurrenceIncidentStageType")]
		public virtual int StageTypeID
		{
			get
			{
				return mStageTypeID;
			}
			set
			{
				if ( value != mStageTypeID )
				{
					mStageTypeID = value;
					PropertyHasChanged("StageTypeID");
				}

			}

		}

		/// <summary>
		/// This is read-only and is filled only from the database or from a refresh. Changing
		/// StageTypeID does not update it until the stage is fetched again.
		/// </summary>
		protected string mStageTypeDescription = string.Empty;

		/// <summary>
		/// Gets the StageTypeDescription property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		[SystemKeyField("StageTypeID")]
		public virtual string StageTypeDescription
		{
			get
			{
				return mStageTypeDescription;
			}

		}

		protected int mOwnerPersonID = -1;

		/// <summary>
		/// Gets and sets the OwnerPersonID property.
		/// </summary>
		/// <value></value>
		[ReferenceTypeName("Person")]
		public virtual int OwnerPersonID
		{
			get
			{
				return mOwnerPersonID;
			}
			set
			{
				if ( value != mOwnerPersonID )
				{
					mOwnerPersonID = value;
					PropertyHasChanged("OwnerPersonID");
				}

			}

		}

		/// <summary>
		/// This is read-only and is filled only by fetch or refresh. It can disagree with
		/// OwnerPersonID until the stage is saved and reloaded.
		/// </summary>
		protected string mOwnerPersonName = string.Empty;

		/// <summary>
		/// Gets the OwnerPersonName property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		[SystemKeyField("OwnerPersonID")]
		public virtual string OwnerPersonName
		{
			get
			{
				return mOwnerPersonName;
			}

		}

		protected int mClosedByPersonID = -1;

		/// <summary>
		/// Gets and sets the ClosedByPersonID property.
		/// </summary>
		/// <value></value>
		[ReferenceTypeName("Person")]
		public virtual int ClosedByPersonID
		{
			get
			{
				return mClosedByPersonID;
			}
			set
			{
				if ( value != mClosedByPersonID )
				{
					mClosedByPersonID = value;
					PropertyHasChanged("ClosedByPersonID");
				}

			}

		}

		protected string mClosedByPersonName = string.Empty;

		/// <summary>
		/// Gets the ClosedByPersonName property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		[SystemKeyField("ClosedByPersonID")]
		public virtual string ClosedByPersonName
		{
			get
			{
				return mClosedByPersonName;
			}

		}

		/// <summary>
		/// SmartDate(true) makes an empty date count as the minimum date. Fetch passes this same
		/// flag back to the reader, so the setting carries over each reload.
		/// </summary>
		protected SmartDate mTargetDate = new SmartDate(true);

		/// <summary>
		/// Gets and sets the Target date property.
		/// </summary>
		/// <value>The Target date value.</value>
		public virtual string TargetDate
		{
			// The display format is applied on every read, so Text always follows the current
			// format.
			get
			{
				SmartDateFormat.ApplyFormat(ref mTargetDate);
				return mTargetDate.Text;
			}
			set
			{
				// The setter compares against the formatted text. Assigning the same date in a
				// different format still counts as a change.
				if ( value != mTargetDate.Text )
				{
					mTargetDate.Text = value;
					PropertyHasChanged("TargetDate");
				}

			}

		}

		/// <summary>
		/// Gets the time part of the date property.
		/// </summary>
		/// <value>The date time value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual DateTime TargetDateTime
		{
			// An empty target date returns the minimum DateTime here, not null.
			get
			{
				return mTargetDate.Date;
			}

		}

		protected SmartDate mClosedDate = new SmartDate(true);

		/// <summary>
		/// Gets and sets the Closed date property.
		/// </summary>
		/// <value>The Closed date value.</value>
		public virtual string ClosedDate
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mClosedDate);
				return mClosedDate.Text;
			}
			set
			{
				if ( value != mClosedDate.Text )
				{
					mClosedDate.Text = value;
					PropertyHasChanged("ClosedDate");
				}

			}

		}

		/// <summary>
		/// Gets the time part of the date property.
		/// </summary>
		/// <value>The date time value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual DateTime ClosedDateTime
		{
			get
			{
				return mClosedDate.Date;
			}

		}

		protected bool mIsRestricted = false;

		/// <summary>
		/// Gets and sets the IsRestricted property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual bool IsRestricted
		{
			get
			{
				return mIsRestricted;
			}
			set
			{
				if ( value != mIsRestricted )
				{
					mIsRestricted = value;
					PropertyHasChanged("IsRestricted");
				}

			}

		}

		protected decimal mCostOfStage = 0.00m;

		/// <summary>
		/// Gets and sets the CostOfStage property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual decimal CostOfStage
		{
			get
			{
				return mCostOfStage;
			}
			set
			{
				if ( value != mCostOfStage )
				{
					mCostOfStage = value;
					PropertyHasChanged("CostOfStage");
				}

			}

		}

		protected int mTimeForStage = 0;

		/// <summary>
		/// Gets and sets the TimeForStage property.
		/// </summary>
		/// <value></value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual int TimeForStage
		{
			get
			{
				return mTimeForStage;
			}
			set
			{
				if ( value != mTimeForStage )
				{
					mTimeForStage = value;
					PropertyHasChanged("TimeForStage");
				}

			}

		}

		protected int mCreatedByPersonID = -1;

		/// <summary>
		/// Gets and sets the CreatedByPersonID property.
		/// </summary>
		/// <value></value>
		[ReferenceTypeName("Person")]
		public virtual int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}
			set
			{
				if ( value != mCreatedByPersonID )
				{
					mCreatedByPersonID = value;
					PropertyHasChanged("CreatedByPersonID");
				}

			}

		}

		protected SmartDate mDateCreated = new SmartDate(true);

		/// <summary>
		/// Gets and sets the Date Created date property.
		/// </summary>
		/// <value>The Date Created date value.</value>
		public virtual string DateCreated
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mDateCreated);
				return mDateCreated.Text;
			}
			set
			{
				if ( value != mDateCreated.Text )
				{
					mDateCreated.Text = value;
					PropertyHasChanged("DateCreated");
				}

			}

		}

		/// <summary>
		/// Gets the time part of the date property.
		/// </summary>
		/// <value>The date time value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual DateTime DateCreatedTime
		{
			get
			{
				return mDateCreated.Date;
			}

		}

		protected SmartDate mCanStartDate = new SmartDate(true);

		/// <summary>
		/// Gets the CanStartDate date property.
		/// </summary>
		/// <value>The CanStartDate date value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual DateTime CanStartDateTime
		{
			get
			{
				return mCanStartDate.Date;
			}

		}

		//CSLA does not support directly autponumber and parent ids
		//when making collections immutable so we make the collection finished
		//construction with the lazy load this is not ideal at all but this
		//is why we need to use "catch all" event to propagate the events 
		//to the lists.
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentActionsCollection mActions = OccurrenceIncidentActionsCollection.NewOccurrenceIncidentActionsCollection();

		/// <summary>
		/// Gets the Actions child collection.
		/// </summary>
		/// <value>The OccurrenceIncidentActions value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual OccurrenceIncidentActionsCollection Actions
		{
			get
			{
				return mActions;
			}

		}

		/// <summary>
		/// Loads the Actions child collection.
		/// </summary>
		public virtual void LoadActions()
		{

			// A null collection means it has not been loaded since the last fetch. A newly created
			// stage keeps the empty New collection it was given at construction and never goes to
			// the database.
			if ( mActions == null )
			{
				// Get reads the rows for this stage. CompleteLazyLoad then ties the list to this
				// parent so that events reach it through the catch-all registration.
				mActions = OccurrenceIncidentActionsCollection.GetOccurrenceIncidentActionsCollection(this);
				mActions.CompleteLazyLoad(this);
			}
		}

		//CSLA does not support directly autponumber and parent ids
		//when making collections immutable so we make the collection finished
		//construction with the lazy load this is not ideal at all but this
		//is why we need to use "catch all" event to propagate the events 
		//to the lists.
		[RegisterNotify("___ALL_EVENTS___")]
		protected TeamMembersCollection mTeamMembers = TeamMembersCollection.NewTeamMembersCollection();

		/// <summary>
		/// Gets the TeamMembers child collection.
		/// </summary>
		/// <value>The TeamMembers value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual TeamMembersCollection TeamMembers
		{
			get
			{
				return mTeamMembers;
			}

		}

		/// <summary>
		/// Loads the TeamMembers child collection.
		/// </summary>
		public virtual void LoadTeamMembers()
		{

			if ( mTeamMembers == null )
			{
				mTeamMembers = TeamMembersCollection.GetTeamMembersCollection(this);
				mTeamMembers.CompleteLazyLoad(this);
			}
		}

		//CSLA does not support directly autponumber and parent ids
		//when making collections immutable so we make the collection finished
		//construction with the lazy load this is not ideal at all but this
		//is why we need to use "catch all" event to propagate the events 
		//to the lists.
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentFindingsCollection mFindings = OccurrenceIncidentFindingsCollection.NewOccurrenceIncidentFindingsCollection();

		/// <summary>
		/// Gets the Findings child collection.
		/// </summary>
		/// <value>The OccurrenceIncidentFindings value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual OccurrenceIncidentFindingsCollection Findings
		{
			get
			{
				return mFindings;
			}

		}

		/// <summary>
		/// Loads the Findings child collection.
		/// </summary>
		public virtual void LoadFindings()
		{

			if ( mFindings == null )
			{
				mFindings = OccurrenceIncidentFindingsCollection.GetOccurrenceIncidentFindingsCollection(this);
				mFindings.CompleteLazyLoad(this);
			}
		}

		//CSLA does not support directly autponumber and parent ids
		//when making collections immutable so we make the collection finished
		//construction with the lazy load this is not ideal at all but this
		//is why we need to use "catch all" event to propagate the events 
		//to the lists.
		[RegisterNotify("___ALL_EVENTS___")]
		protected AttachmentsCollection mAttachments = AttachmentsCollection.NewAttachmentsCollection();

		/// <summary>
		/// Gets the Attachments child collection.
		/// </summary>
		/// <value>The Attachments value.</value>
		[Visibility(VisibilityTargets.LabelsAndReports)]
		public virtual AttachmentsCollection Attachments
		{
			get
			{
				return mAttachments;
			}

		}

		/// <summary>
		/// Loads the Attachments child collection.
		/// </summary>
		public virtual void LoadAttachments()
		{

			if ( mAttachments == null )
			{
				mAttachments = AttachmentsCollection.GetAttachmentsCollection(this);
				mAttachments.CompleteLazyLoad(this);
			}
		}

		#endregion

		#region Data Access
		/// <summary>
		/// Loads the business object from the database.
		/// </summary>
		/// <param name="reader">The data reader.</param>
		/// <param name="textBased">Whether the columns are read by name.</param>

		protected override void Fetch(Csla.Data.SafeDataReader reader, bool textBased)
		{
			// Columns are read by name here, so their order in the result set does not matter.
			// Base fetch is also forced to read by name, whatever textBased was passed in.
			this.FetchViaColumnNames(reader);
			//The text based was the column order, and in this case the name is better.
			base.Fetch(reader, true);
			// Children are dropped after every fetch so each Load method reads them again for the
			// stage that was just fetched. If the old collections were kept they would still
			// belong to the previous stage.
			ResetChildCollections();
		}

		/// <summary>
		/// Loads the business object from the database.
		/// </summary>
		/// <param name="reader">The data reader.</param>
		protected virtual void FetchViaColumnNames(Csla.Data.SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			SetParentID(reader.GetInt32("IncidentID"));
			mNumber = reader.GetString("Number");
			mDescription = reader.GetString("Description");
			mStageTypeID = reader.GetInt32("StageTypeID");
			mStageTypeDescription = reader.GetString("StageTypeDescription");
			mOwnerPersonID = reader.GetInt32("OwnerPersonID");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
			mClosedByPersonName = reader.GetString("ClosedByPersonName");
			mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
			mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
			mCanStartDate = reader.GetSmartDate("CanStartDate", mCanStartDate.EmptyIsMin);
			mIsRestricted = reader.GetBoolean("IsRestricted");
			mCostOfStage = reader.GetDecimal("CostOfStage");
			mTimeForStage = reader.GetInt32("TimeForStage");
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
			mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
			// Exactly 8 bytes of the Version column are copied into VersionString. The buffer must
			// hold at least 8 bytes.
			reader.GetBytes("Version", 0, this.VersionString, 0, 8);
		}

		/// <summary>
		/// Set child collections to null.
		/// </summary>
		protected override void ResetChildCollections()
		{
			// Setting these to null is the flag the Load methods test. Until a Load method runs,
			// the Actions, TeamMembers, Findings and Attachments getters return null, so callers
			// must load before they use them.
			mActions = null;
			mTeamMembers = null;
			mFindings = null;
			mAttachments = null;
		}

		protected override void ReFetch()
		{
		}

		/// <summary>
		/// Calls the child collections to update.
		/// </summary>
		/// <param name="args">The event arguments.</param>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{

			// Only collections that have been loaded are saved. A null collection has no pending
			// changes, because it was never handed out.
			if ( mActions != null )
			{
				mActions.Update(this, args);
			}

			if ( mTeamMembers != null )
			{
				mTeamMembers.Update(this, args);
			}

			if ( mFindings != null )
			{
				mFindings.Update(this, args);
			}

			if ( mAttachments != null )
			{
				mAttachments.Update(this, args);
			}

		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// System updates use the parameter set from the base class. None of the stage fields
			// below are sent.
			if ( updateType == BusinessBaseUpdateType.Delete )
				return base.GetParametersCollection(updateType);

			Collection<IDataParameter> parameters = new Collection<IDataParameter>();
			if ( updateType == BusinessBaseUpdateType.Modify )
			{
				// ID is sent only on Update. On Insert the row does not exist yet.
				parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1));
			}

			parameters.Add(ConnectionFactory.GetParameter("Number", mNumber, String.Empty));
			parameters.Add(ConnectionFactory.GetParameter("Description", mDescription, String.Empty));
			parameters.Add(ConnectionFactory.GetParameter("StageTypeID", mStageTypeID, -1));
			parameters.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1));
			parameters.Add(ConnectionFactory.GetParameter("ClosedByPersonID", mClosedByPersonID, -1));
			parameters.Add(ConnectionFactory.GetParameter("TargetDate", mTargetDate.DBValue, null));
			parameters.Add(ConnectionFactory.GetParameter("ClosedDate", mClosedDate.DBValue, null));
			// IsRestricted is the only parameter with no empty value, so false is always sent as a
			// real value.
			parameters.Add(ConnectionFactory.GetParameter("IsRestricted", mIsRestricted));
			// Cost and time use -1 as their empty value for saving, while both fields start at 0
			// on a new stage.
			parameters.Add(ConnectionFactory.GetParameter("CostOfStage", mCostOfStage, -1));
			parameters.Add(ConnectionFactory.GetParameter("TimeForStage", mTimeForStage, -1));
			// CanStartDate is saved from the field, but no setter on this class changes it. It
			// only gets a value from a fetch or from CopyValuesFrom.
			parameters.Add(ConnectionFactory.GetParameter("CanStartDate", mCanStartDate.DBValue, null));
			// IncidentID, the creator and the creation date are sent only on Insert, so an update
			// can never move a stage to another incident or rewrite who created it.
			if ( updateType == BusinessBaseUpdateType.Insert )
			{
				parameters.Add(ConnectionFactory.GetParameter("IncidentID", ParentID, -1));
				parameters.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1));
				parameters.Add(ConnectionFactory.GetParameter("DateCreated", mDateCreated.DBValue, null));
			}
			return parameters;
		}

		/// <summary>
		/// A null refreshed object leaves every field unchanged.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{

			if ( refreshed != null )
			{
				mNumber = refreshed.Number;
				mDescription = refreshed.Description;
				mStageTypeID = refreshed.StageTypeID;
				mStageTypeDescription = refreshed.StageTypeDescription;
				mOwnerPersonID = refreshed.OwnerPersonID;
				mOwnerPersonName = refreshed.OwnerPersonName;
				mClosedByPersonID = refreshed.ClosedByPersonID;
				mClosedByPersonName = refreshed.ClosedByPersonName;
				// Dates are copied through their formatted text, so only what the display format
				// keeps survives the copy.
				mTargetDate.Text = refreshed.TargetDate;
				mClosedDate.Text = refreshed.ClosedDate;
				mIsRestricted = refreshed.IsRestricted;
				mCostOfStage = refreshed.CostOfStage;
				mTimeForStage = refreshed.TimeForStage;
				mCreatedByPersonID = refreshed.CreatedByPersonID;
				mDateCreated.Text = refreshed.DateCreated;
				// CanStartDate is copied as the whole SmartDate rather than through its text,
				// because this class has no text property for it.
				mCanStartDate = refreshed.mCanStartDate;
			}

		}

		#endregion

		protected OccurrenceIncidentStageBase()
		{
		}

		#region Validation Rules
		/// <summary>
		/// Adds any validation rules.
		/// </summary>
		protected override void AddClientSideRules()
		{
			// Number may be at most 200 characters.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Number", string.Empty, 200));
			// A stage type must be chosen. New stages start with StageTypeID -1, so they fail this
			// rule until the type is set.
			ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new RuleArgs("StageTypeID", string.Empty));
		}

		#endregion

	}
}
