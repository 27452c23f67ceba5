/*
 * Models one training event recorded against a person as a CSLA child business object. On top of
 * TrainingEventBase it adds template, document revision, schedule, completion, renewal,
 * certificate, trainer and location data, and it owns an attachment, an evaluation and a notes
 * collection. Instances are created new with a session ID (optionally filled from another training
 * event) or built from a SafeDataReader column by column. On save, DoBeforeUpdate adjusts the
 * renew-by date, GetParametersCollection builds the stored-procedure parameters, DoInsertUpdate
 * reads back database IDs, and DoUpdateChildCollections saves the owned children. Concurrency
 * compares both the base Version and a separate eight-byte EventVersion against the server copy.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Resources;
using System.Reflection;
using System.Text;
using Observer;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.People {
	/// <summary>
	/// Property setters go through MarkDirtyNotify only when the value actually changes, so
	/// assigning the same value never dirties the object.
	/// </summary>
	[Serializable]
	public class PersonTrainingEvent : TrainingEventBase, ISupportNotes, ISupportSingleAttachment, ISupportEvaluation
	{
		# region Business Properties and Methods
        /// <summary>
        /// -1 marks "none" for every ID field here; GetParametersCollection passes -1 as the third
        /// argument to ConnectionFactory.GetParameter for these IDs.
        /// </summary>
        int mEventTemplateID = -1;
        int mTrainingEventID = -1;
        int mDocumentRevisionID = -1;
        string mDocumentRevision = string.Empty;
        
        bool mEvaluationsRequired;
        /// <summary>
        /// Dates start as empty SmartDates; WasScheduled and RenewalOverdue test IsEmpty on them.
        /// </summary>
        SmartDate mScheduledDate = new SmartDate(true);
        SmartDate mCompletedDate = new SmartDate(true);
        SmartDate mRenewByDate = new SmartDate(true);
        bool mIsRenewed;
        string mCertificateNumber = string.Empty;
        int mTrainerSupplierID = -1;
        string mTrainerSupplierName = string.Empty;
        int mTrainerPersonID = -1;
        string mTrainerPersonName = string.Empty;
        int mEventLocationID = -1;
        string mEventLocationDescription = string.Empty;
        bool mPersonIsArchived;

        /// <summary>
        /// OnNotification marks this object dirty when this attachment reports EndUpdate while
        /// dirty.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        SingleAttachment mAttachment;
		/// <summary>
		/// Eight bytes filled from the EventVersion column and compared in CheckConcurrency;
		/// excluded from CSLA undo.
		/// </summary>
		[NotUndoable]
		byte[] mEventVersion = new byte[8];

		/// <summary>
		/// Replaced by the evaluation read from the reader when the object is fetched.
		/// </summary>
		[AutoObserve]
		[AutoDispose]
		Evaluation mEvaluation = Evaluation.NewEvaluation( );

		/// <summary>
		/// Calculated Title
		/// </summary>
		public string CalculatedTitle
		{
		    get
		    {
                // A whitespace-only revision counts as none; e.g. title "Safety" with revision "B"
                // gives "Safety - B", with revision " " gives "Safety".
                if (mDocumentRevision.Trim().Length > 0)
                    return string.Format("{0} - {1}", mTitle, mDocumentRevision);
                else
                    return mTitle;
            }
		}

        /// <summary>
        /// Only adds grid visibility and the EventTemplateID key mapping; storage stays in the base
        /// class.
        /// </summary>
        [VisibilityAttribute( VisibilityTargets.Grid )]
        [SystemKeyField( "EventTemplateID" )]
        public override string Title
        {
            get
            {
                return base.Title;
            }
            set
            {
                base.Title = value;
                return;
            }
        }

		/// <summary>
		/// The design view of the training event from which this training event
        /// was generated.
		/// </summary>
		public int EventTemplateID
		{
			get { return mEventTemplateID; }
			set
			{
                // Setting -1 clears the template and also raises TemplateCleared after the change
                // notification.
                if (mEventTemplateID != value)
                {
                    mEventTemplateID = value;
                    this.MarkDirtyNotify("EventTemplateID", mEventTemplateID);
                    if (mEventTemplateID == -1)
                        this.NotifyEvent("TemplateCleared", this);
                }
			}
		}

        public int TrainingEventID
        {
            get { return mTrainingEventID; }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
		public TrainingEventDurationMeasure DurationMeasure
		{
			// The base class stores the measure as an int; these properties cast it to and from
			// the enum.
			get { return (TrainingEventDurationMeasure) base._DurationMeasure; }
			set { _DurationMeasure = (int) value; }
		}

		public TrainingEventRenewMeasure RenewMeasure
		{
			get { return (TrainingEventRenewMeasure) base._RenewMeasure; }
		}

        public string RenewByDate
        {
            get 
            {
                // The format is applied to the SmartDate before Text is read, so the text reflects
                // DateFormat's current setting.
                DateFormat.ApplyFormat(mRenewByDate);
                return mRenewByDate.Text; 
            }
            set
            {
                // Comparison is by text, so a differently formatted string for the same date still
                // counts as a change.
                if (mRenewByDate.Text != value)
                {
                    mRenewByDate.Text = value;
                    MarkDirtyNotify( "RenewByDate", mRenewByDate.Text );
                }
            }
        }
        [VisibilityAttribute( VisibilityTargets.Grid )]
        public DateTime RenewByDateTime
        {
            get { return mRenewByDate.Date; }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        public string CertificateNumber
        {
            get { return mCertificateNumber; }
            set
            {
                if (mCertificateNumber != value)
                {
                    mCertificateNumber = value;
                    MarkDirtyNotify( "CertificateNumber", mCertificateNumber );
                }
            }
        }

		/// <summary>
		/// To create localized custom training designs for a public offering we need to be able to
        /// link this training event with a local controlled document. This is only required for 
        /// local changes to public training events and will not be used for corporate training design events.
		/// </summary>
		public new int DocumentID
		{
			// The setter writes the inherited field directly and does not call MarkDirtyNotify,
			// unlike the other setters; CheckSimpleRules requires a DocumentRevisionID once this
			// is not -1.
			get { return base.DocumentID; }
			set { mDocumentID = value; }
		}


        public int DocumentRevisionID
		{
            get { return mDocumentRevisionID; }
			set
			{
                if (mDocumentRevisionID != value)
                {
                    mDocumentRevisionID = value;
                    MarkDirtyNotify( "DocumentRevisionID", mDocumentRevisionID );
                }
            }
		}

        [VisibilityAttribute(VisibilityTargets.Grid)]
        [SystemKeyField("DocumentRevisionID")]
        public string DocumentRevision
        {
            get { return mDocumentRevision; }
            set 
            {
                // Display text for DocumentRevisionID; setting it does not mark the object dirty.
                mDocumentRevision = value;
            }
        }

        public string ScheduledDate
        {
            get { return mScheduledDate.Text; }
        }

        public DateTime ScheduledDateTime
        {
            get { return mScheduledDate.Date; }
        }

        public bool WasScheduled
        {
            // True once a scheduled date was loaded; this class sets mScheduledDate only on fetch
            // or copy.
            get { return !mScheduledDate.IsEmpty; }
        }
        
        public string CompletedDate
        {
            get
            {
                return mCompletedDate.Text;
            }
            set
            {
                // Text comparison as in RenewByDate; DoBeforeUpdate later derives the renew-by
                // date from this value.
                if (mCompletedDate.Text != value)
                {
                    mCompletedDate.Text = value;
                    MarkDirtyNotify( "CompletedDate", mCompletedDate.Text );
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        public DateTime CompletedDateTime
        {
            get { return mCompletedDate.Date; }
        }

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public bool EvaluationsRequired
		{
			get { return mEvaluationsRequired; }
			set
			{
				if (mEvaluationsRequired != value)
				{
					mEvaluationsRequired = value;
					MarkDirtyNotify( "EvaluationsRequired", mEvaluationsRequired );
				}
			}
		}

        public void SetTrainerSupplier( ROSupplier supplier )
        {
            // A null supplier clears both name and ID; the ID setter then also clears the person
            // trainer when the ID changes.
            if( supplier != null )
            {
                mTrainerSupplierName = supplier.CalculatedPath;
                TrainerSupplierID = supplier.ID;
            }
            else
            {
                mTrainerSupplierName = "";
                TrainerSupplierID = -1;
            }
        }

        public int TrainerSupplierID
        {
            get { return mTrainerSupplierID; }
            set
            {
                // Supplier and person trainers are mutually exclusive: choosing a supplier wipes
                // the person ID and name.
                if( mTrainerSupplierID != value )
                {
                    mTrainerSupplierID = value;
                    mTrainerPersonID = -1;
                    mTrainerPersonName = "";
                    MarkDirtyNotify( "TrainerSupplierID", mTrainerSupplierID );
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        [SystemKeyField( "TrainerSupplierID" )]
        public string TrainerSupplierName
        {
            get { return mTrainerSupplierName; }
            set { mTrainerSupplierName = value; }
        }

        public int TrainerPersonID
        {
            get { return mTrainerPersonID; }
            set
            {
                if (mTrainerPersonID != value)
                {
                    mTrainerPersonID = value;
                    // The reverse of TrainerSupplierID: choosing a person wipes the supplier ID
                    // and name.
                    mTrainerSupplierID = -1;
                    mTrainerSupplierName = "";
                    MarkDirtyNotify("TrainerPersonID", mTrainerPersonID);
                }
            }
        }

		[VisibilityAttribute(VisibilityTargets.Grid)]
		[SystemKeyField("TrainerPersonID")]
        public string TrainerPersonName
        {
            get { return mTrainerPersonName; }
            set { mTrainerPersonName = value; }
        }

        public string TrainerName
        {
            get
            {
                // With no supplier (-1) the person name is shown, which is empty when neither
                // trainer is set.
                if (mTrainerSupplierID == -1)
                    return TrainerPersonName;
                else
                    return TrainerSupplierName;
            }
        }

        public int EventLocationID
        {
            get { return mEventLocationID; }
            set
            {
                if (mEventLocationID != value)
                {
                    mEventLocationID = value;
                    MarkDirtyNotify( "EventLocationID", mEventLocationID );
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Grid)]
        [SystemKeyField("EventLocationID")]
        public string EventLocationDescription
        {
            get { return mEventLocationDescription; }
            set { mEventLocationDescription = value; }
        }

		[VisibilityAttribute(VisibilityTargets.Grid)]
		public bool IsRenewed
		{
			get { return mIsRenewed; }
		}

		[AutoObserve]
		[AutoDispose]
		protected PersonTrainingEventNotesCollection mNotes = PersonTrainingEventNotesCollection.NewPersonTrainingEventNotesCollection( );
		/// <summary>
		/// When mNotes is null the collection is fetched for this event and LazyLoadManager
		/// receives the current EditLevel along with it.
		/// </summary>
		[VisibilityAttribute( VisibilityTargets.Grid )]
		public virtual PersonTrainingEventNotesCollection Notes
		{
			get
			{
				if( mNotes == null )
				{
					mNotes = PersonTrainingEventNotesCollection.GetPersonTrainingEventNotesCollection( this );
					LazyLoadManager.CompleteLazyLoad( this, mNotes, base.EditLevel );
				}
				return mNotes;
			}
		}

		/// <summary>
		/// Are the notes loaded or not.
		/// </summary>
		public bool NotesLoaded
		{
			// False only while mNotes is null; GetNotesCollection and DoUpdateChildCollections
			// rely on the same null check.
			get { return mNotes != null; }
		}

		public Int64 EventVersion
		{
			get
			{
				// Reads the eight bytes in machine byte order; an unfetched event's zeroed array
				// yields 0.
				return BitConverter.ToInt64( mEventVersion, 0 );
			}
		}

        public bool PersonIsArchived
        {
            get { return mPersonIsArchived; }
        }
        #endregion

        #region Implementation of abstract Methods

        /// <summary>
        /// Looks up this event by ID in the server-side Person's TrainingEvents; a null parent
        /// gives null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject( BacchusBusinessBase parentServerObject )
		{
			if( parentServerObject != null )
			{
				return ( parentServerObject as Person ).TrainingEvents.ItemByID( base.ID );
			}
			return null;
		}

		protected override void CheckConcurrency( BacchusBusinessBase parent, BacchusBusinessBase serverState )
		{
			// New objects and server copies that are missing or not yet saved (negative ID) fall
			// back to the base check.
			if( IsNew || serverState == null || serverState.ID < 0 )
			{
				base.CheckConcurrency( parent, serverState );
				return;
			}
			// Only a dirty object is checked; IsThisDirty includes attachment and evaluation
			// changes.
			if( IsThisDirty )
			{
				// A mismatch in either the base Version or EventVersion adds an ObjectConcurrency
				// broken rule, which blocks validity.
				if( serverState.Version != Version || ( (PersonTrainingEvent)serverState ).EventVersion != EventVersion )
				{
					BrokenRules.Assert(
						GetType( ).Name + "Updated",
						string.Format( "The item {0} has been updated since it was fetched", FriendlyName ),
						"ObjectConcurrency", true );
					// Adopting the server's version bytes means a later check against the same
					// server state no longer mismatches.
					VersionString = ( serverState as PersonTrainingEvent ).VersionString;
					mEventVersion = ( serverState as PersonTrainingEvent ).mEventVersion;
				}
			}
		}

        public void CopyFrom( TrainingEventBase trainingEvent )
        {
            // CopyValuesTo reads values from its argument into this object, as the override below
            // shows.
            CopyValuesTo(trainingEvent);
            // Only a template source becomes the template link; a PersonTrainingEvent source
            // already supplies its own EventTemplateID through CopyValuesTo.
            if( trainingEvent is TrainingEventTemplate )
                mEventTemplateID = trainingEvent.ID;

            NotifyEvent("TemplateApplied", this);
        }

        public string RenewFullDuration
        {
            get
            {
                // Empty without a template or with RenewValue below 1; e.g. RenewValue 2 with
                // Years gives the SEveryLabel text, "2" and the Years label separated by spaces.
                if (EventTemplateID < 0 || RenewValue < 1)
                    return String.Empty;
                else
                    return String.Format("{0} {1} {2}", Strings.GetResourceString("SEveryLabel"), RenewValue, RenewMeasureName);
            }
        }

		public string DurationMeasureName
		{
			get
			{
				// Undefined yields an empty string instead of indexing the label array.
				if (base._DurationMeasure == (int)TrainingEventDurationMeasure.Undefined)
					return String.Empty;
				else
					return DurationMeasureLabel(DurationMeasure);
			}
		}

        // Static array to allow us to grab a label based on an enum index
        static string[] mDurationMeasureLabels;

        // Static method to return the string array
        public static string[] DurationMeasureLabels()
        {
            // Built once and cached in a static field, from this class's own People resource
            // manager with key pattern "S{0}".
            if (mDurationMeasureLabels == null)
                mDurationMeasureLabels = EnumUtils.GetLabels(
                  Resources, typeof(TrainingEventDurationMeasure), TrainingEventDurationMeasure.Undefined, "S{0}");
            return mDurationMeasureLabels;
        }

		// Convenience method to return the string representation
		// for a specific value
        private static string DurationMeasureLabel(TrainingEventDurationMeasure value)
		{
            // Indexes by the enum's integer value, so the array order must follow the enum values.
            return DurationMeasureLabels()[(int)value];
        }

		public string RenewMeasureName
		{
			get
			{
				if (_RenewMeasure == (int)TrainingEventRenewMeasure.Undefined)
					return String.Empty;
				else
					return RenewMeasureLabel(RenewMeasure);
			}
		}

		// Static array to allow us to grab a label based on an enum index
		static string[]	mRenewMeasureLabels;

		// Static method to return the string array
		public static string[] RenewMeasureLabels()
		{
			// Same caching as DurationMeasureLabels but reads from Strings.rm rather than the
			// People resource manager.
			if (mRenewMeasureLabels == null)
				mRenewMeasureLabels = EnumUtils.GetLabels(
                  Strings.rm, typeof(TrainingEventRenewMeasure), TrainingEventRenewMeasure.Undefined, "S{0}");
			return mRenewMeasureLabels;
		}

		// Convenience method to return the string representation
		// for a specific value
		private static string RenewMeasureLabel( TrainingEventRenewMeasure value )
        {
            return RenewMeasureLabels()[(int)value];
        }

		static ResourceManager mResources;
		private static ResourceManager Resources
		{
			get 
			{
				// Check if we've already made the ResourceManager
				if (mResources == null)
					mResources = new ResourceManager("OblaVo.Bacchus.BusinessObjects.People.Strings", Assembly.GetExecutingAssembly());
				return mResources;
			}
		}
        public string CalculateRenewDate()
        {
            // Starts from the completed date and adds RenewValue in the renew unit; any other
            // measure, such as Undefined, returns the completed date unchanged.
            DateTime calcDate = mCompletedDate.Date;
            switch (RenewMeasure)
            {
                case TrainingEventRenewMeasure.Days:
                    calcDate = calcDate.AddDays(RenewValue);
                    break;
                case TrainingEventRenewMeasure.Weeks:
                    // Weeks are converted to days, e.g. RenewValue 3 adds 21 days.
                    calcDate = calcDate.AddDays(RenewValue * 7);
                    break;
                case TrainingEventRenewMeasure.Months:
                    // AddMonths keeps the day where possible, e.g. 31 Jan plus 1 month gives the
                    // last day of February.
                    calcDate = calcDate.AddMonths(RenewValue);
                    break;
                case TrainingEventRenewMeasure.Years:
                    calcDate = calcDate.AddYears(RenewValue);
                    break;
            }
            // "g" formatting uses the current culture; the string is assigned to RenewByDate in
            // DoBeforeUpdate.
            return calcDate.ToString( "g" );
        }

		#endregion

		#region Factory Methods / Constructor

		private PersonTrainingEvent()
		{
            // Every instance, new or fetched, is a child object with an attachment whose
            // stored-procedure names derive from the type name.
            MarkAsChild( );
            mAttachment = SingleAttachment.NewSingleAttachment(new SingleAttachmentSProcNames( this.GetType().Name ) );
            this.mEventCategoryID = 1; // personnel
            RegisterToObjects();
        }

		/// <summary>
		/// Runs the parameterless constructor first, then assigns the supplied ID.
		/// </summary>
		private PersonTrainingEvent( int id )
			: this( )
		{
			SetID( id );
		}

		internal static PersonTrainingEvent NewPersonTrainingEvent( )
		{
			// New events take a fresh ID from Session2.NewID until DoInsertUpdate replaces it with
			// the database ID.
			return new PersonTrainingEvent(Session2.NewID);
		}

		internal static PersonTrainingEvent NewPersonTrainingEvent( TrainingEventBase trainingEvent )
		{
            // Fills the new event from an existing training event and raises TemplateApplied.
            PersonTrainingEvent person = new PersonTrainingEvent(Session2.NewID);
            person.CopyFrom(trainingEvent);
            return person;
        }

		internal static PersonTrainingEvent GetPersonTrainingEvent( CSLA.Data.SafeDataReader reader )
		{
			// Fetched objects use the parameterless constructor; their data comes from the reader,
			// with textBased passed as true.
			PersonTrainingEvent newobj = new PersonTrainingEvent();
			newobj.Fetch( reader, true );
			return newobj;
		}
		
		protected override void Fetch( SafeDataReader reader, bool textBased )
		{
			base.Fetch( reader, textBased );
            // Children are fetched only when mCanView is set, which ApplySecurity here always sets
            // to true.
            if (mCanView)
            {
                FetchChildren();
            }
        }

		protected override void FetchViaColumnNames( SafeDataReader reader )
		{
			base.FetchViaColumnNames( reader );
			// Fields are assigned directly so that loading does not mark the object dirty.
			mEventTemplateID = reader.GetInt32( "EventTemplateID" );
			base.SetParentID( reader.GetInt32( "PersonID" ) );
			mIsRenewed = reader.GetBoolean( "IsRenewed" );
			mTrainingEventID = reader.GetInt32( "TrainingEventID" );
			mCertificateNumber = reader.GetString( "CertificateNumber" );
			mRenewByDate = reader.GetSmartDate( "RenewByDate", true );
			mDocumentRevisionID = reader.GetInt32("DocumentRevisionID");
            mDocumentRevision = reader.GetString("DocumentRevision");
			mScheduledDate = reader.GetSmartDate( "ScheduledDate", true );
			mCompletedDate = reader.GetSmartDate( "CompletedDate", true );
			// Goes through the property setter, which calls MarkDirtyNotify when the value differs
			// from the current one.
			EvaluationsRequired = reader.GetBoolean( "EvaluationsRequired" );
			mTrainerSupplierID = reader.GetInt32( "TrainerSupplierID" );
            mTrainerSupplierName = reader.GetString("TrainerSupplierName");
            mTrainerPersonID = reader.GetInt32("TrainerPersonID");
            mTrainerPersonName = reader.GetString("TrainerPersonName");
            mEventLocationID = reader.GetInt32("EventLocationID");
            mEventLocationDescription = reader.GetString("EventLocationDescription");
            // Copies exactly eight bytes into the existing arrays used for concurrency checks.
            reader.GetBytes( "EventVersion", 0, mEventVersion, 0, 8 );
            reader.GetBytes( "Version", 0, VersionString, 0, 8 );
			mAttachment = SingleAttachment.GetSingleAttachment( reader, new SingleAttachmentSProcNames( GetType( ).Name ) );
			mEvaluation = Evaluation.GetEvaluation( reader );
            // PersonIsArchived is filled from the PersonIsDeleted column.
            mPersonIsArchived = reader.GetBoolean("PersonIsDeleted");
        }

		private void FetchChildren()
		{
			// Replaces the default empty notes collection with the stored notes and calls
			// RegisterToObjects again afterwards.
			mNotes = PersonTrainingEventNotesCollection.GetPersonTrainingEventNotesCollection( this );
            this.RegisterToObjects();
        }

        protected override void ApplySecurity()
        {
            mCanView = true;
        }

		#endregion // Factory Methods

		#region Attachment

		/// <summary>
		/// The field: target applies these attributes to the event's delegate field, keeping
		/// handlers out of serialization and undo.
		/// </summary>
		[field: NonSerialized]
		[field: NotUndoable]
		public event EventHandler AttachmentNameChanged;

		public void OnAttachmentNameChanged()
		{
			// Raises the event only when a handler is attached.
			if (AttachmentNameChanged != null)
				AttachmentNameChanged(this, EventArgs.Empty);
		}
		public string AttachmentName
		{
			get
			{
				return mAttachment.Name;
			}
		}

		/// <summary>
		/// Get the person attachment attributes.
		/// </summary>
		[VisibilityAttribute( VisibilityTargets.Grid )]
		[Traverse]
		public SingleAttachment Attachment
		{
			get { return mAttachment; }
		}

		protected override void OnNotification( EventBase evt )
		{
			SimpleEvent simpleEvt = evt as SimpleEvent;
			// Reacts only to EndUpdate; a dirty attachment republishes AttachmentName through
			// MarkDirtyNotify.
			if ( simpleEvt.Name.Equals( "EndUpdate" ) )
			{
				if ( simpleEvt.Source is SingleAttachment && ( simpleEvt.Source as SingleAttachment ).IsDirty )
				{
					MarkDirtyNotify( "AttachmentName", AttachmentName );
				}
			}

		}
		#endregion // Attachment

		#region Data Access

		protected override void DoInsertUpdate( AdoHelper helper, UpdateEventArgs args )
		{
			// Runs the insert procedure within the update transaction, using the Insert parameter
			// set.
			using( SafeDataReader reader = new SafeDataReader(
          helper.ExecuteReader(
          args.Transaction,
          InsertSProcName,
          GetParametersCollection( BusinessBaseUpdateType.Insert) ) ) )
			{
				// The first result row supplies the database ID and TrainingEventID; with no row
				// both keep their current values.
				if( reader.Read( ) )
				{
					SetID( reader.GetInt32( "ID" ) );
                    mTrainingEventID = reader.GetInt32("TrainingEventID");
                }
			}
		}

        protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
            // Events without a template skip the renewal adjustment as well as
            // base.DoBeforeUpdate.
            if (mEventTemplateID == -1)
                return;
			PersonTrainingEvent oldObj = args.ServerObject as PersonTrainingEvent;

            if( IsRenewable )
			{

                // Becoming renewable (newly saved, or previously not renewable on the server)
                // computes the renew-by date from the completion date.
                if (oldObj == null || !oldObj.IsRenewable)
                {
                    this.RenewByDate = CalculateRenewDate();
                }
            }
            else if (!IsRenewable && oldObj != null)
            {
                // Losing renewability clears a renew-by date the server copy had; an unchanged
                // state leaves the date alone.
                if (oldObj.IsRenewable)
                {
                    this.RenewByDate = "";
                }
            }
            base.DoBeforeUpdate(args);
		}

		protected override void DoUpdateChildCollections( UpdateEventArgs args )
		{
			// Attachment and evaluation are always updated; notes only when the collection is
			// loaded.
			mAttachment.Update( this, args );
            mEvaluation.Update(this, args);
			if( mNotes != null )
			{
				mNotes.Update( this, args );
			}
		}

		protected override IDataParameter[ ] GetParametersCollection( BusinessBaseUpdateType updateType )
		{
			// Delete needs only the two keys; all other columns are sent for insert or modify
			// only.
			if ( updateType == BusinessBaseUpdateType.Delete )
            {
                return new IDataParameter[] 
				{
					ConnectionFactory.GetParameter( "@PersonTrainingEventID", this.ID, -1, "Sql" ),
					ConnectionFactory.GetParameter( "@TrainingEventID", mTrainingEventID, -1, "Sql" )
				};
            }

			// we are adding or updating here
			IDataParameter [ ] baseParams = base.GetParametersCollection( updateType );
			// Extends the base parameters so the stored procedures receive base and derived
			// columns together.
			var parms = new ArrayList( baseParams );

            parms.Add(ConnectionFactory.GetParameter("@EventTemplateID", mEventTemplateID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@DocumentRevisionID", mDocumentRevisionID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@IsRenewed", mIsRenewed, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@AttendeeCost", mCostPerAttendee, 0.00m, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@PersonID", ParentID, string.Empty, "Sql"));
			// TrainingEventID exists only after insert, so it is sent on Modify alone.
			if( updateType == BusinessBaseUpdateType.Modify )
			{
                parms.Add(ConnectionFactory.GetParameter("@TrainingEventID", mTrainingEventID, -1, "Sql"));
            }
            parms.Add(ConnectionFactory.GetParameter("@RenewByDate", mRenewByDate.DBValue, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@CertificateNumber", mCertificateNumber, string.Empty, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@TrainerSupplierID", mTrainerSupplierID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@TrainerPersonID", mTrainerPersonID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@EventLocationID", mEventLocationID, -1, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@EvaluationsRequired", mEvaluationsRequired, null, "Sql"));
            parms.Add(ConnectionFactory.GetParameter("@CompletedDate", mCompletedDate.DBValue, null, "Sql"));

			// Attachment and evaluation append their own parameters last, after the event columns.
			mAttachment.AddAttachmentParameters( parms );
			mEvaluation.AddParameters(parms);
			return (IDataParameter [ ])parms.ToArray( typeof( IDataParameter ) );
		}

		#endregion // Data Access

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);
            // Non-PersonTrainingEvent sources contribute only what base.CopyValuesTo copies.
            PersonTrainingEvent evt = dbObj as PersonTrainingEvent;

            if (evt != null)
            {
                mEventTemplateID = evt.EventTemplateID;
                mEventLocationID = evt.EventLocationID;
                mEventLocationDescription = evt.EventLocationDescription;
                mTrainerSupplierID = evt.TrainerSupplierID;
                mTrainerSupplierName = evt.TrainerSupplierName;
                mTrainerPersonID = evt.TrainerPersonID;
                mTrainerPersonName = evt.TrainerPersonName;
                // Dates are copied through their text form.
                mCompletedDate.Text = evt.CompletedDate;
                mScheduledDate.Text = evt.ScheduledDate;
                mTrainingEventID = evt.TrainingEventID;
                mCertificateNumber = evt.CertificateNumber;
                mRenewByDate.Text = evt.RenewByDate;
                mDocumentRevisionID = evt.DocumentRevisionID;
                mDocumentRevision = evt.DocumentRevision;
                mEvaluationsRequired = evt.EvaluationsRequired;
                // Shares the source's version array by reference rather than copying its bytes.
                mEventVersion = evt.mEventVersion;
                mAttachment.CopyValuesTo(evt.Attachment);
                mEvaluation.CopyValuesTo(evt.Evaluation);
                mIsRenewed = evt.IsRenewed;
            }
		}

		#region Validation Rules
		protected override void CheckSimpleRules( )
		{
			// Completed date is required, and choosing a document without a revision breaks the
			// NoRevisionSelected rule.
			MandatoryCheck(mCompletedDate, "CompletedDate");
			BrokenRules.Assert("NoRevisionSelected", Strings.GetResourceString("SNoRevisionSelected"), "DocumentRevisionID",
				mDocumentID != -1 && mDocumentRevisionID == -1);
			base.CheckSimpleRules( );
		}

		#endregion // Validation Rules 

		#region ISupportNotes Members

		public NotesCollection GetNotesCollection( )
		{
			// Returns the field as is, without the lazy load performed by Notes.
			return mNotes;
		}

		[VisibilityAttribute(VisibilityTargets.Grid )]
		[Traverse]
		public Evaluation Evaluation
		{
			get { return mEvaluation; }
		}

		[VisibilityAttribute( VisibilityTargets.Grid )]
		public string EventRating
		{
			// Rating columns are read straight from the owned evaluation for grid display.
			get { return Evaluation.EventRating; }
		}
		[VisibilityAttribute( VisibilityTargets.Grid )]
		public string TrainerRating
		{
			get { return Evaluation.TrainerRating; }
		}
		[VisibilityAttribute( VisibilityTargets.Grid )]
		public string OverallRating
		{
			get { return Evaluation.OverallRating; }
		}

        public bool RenewalOverdue
        {
            // All four conditions must hold; an empty renew-by date is never overdue, nor is a
            // renewed event.
            get { return IsRenewable && !IsRenewed && !mRenewByDate.IsEmpty && DateUtilities.DateIsOverdue(mRenewByDate.Date); }
        }
        #endregion
        protected override void AssignServerDefaults()
        {
            // Creation date and creator are filled only when still unset, before the base defaults
            // run.
            if (mDateCreated.IsEmpty)
                mDateCreated.Text = DateTime.Today.ToString("g");
            if (mCreatedByPersonID == -1)
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            base.AssignServerDefaults();
        }
        public override string FriendlyName
        {
            get
            {
                // Used in the concurrency message, e.g. "Induction - " followed by the completed
                // date text.
                StringBuilder name = new StringBuilder();
                name.Append(Title);
                name.Append( " - " );
                name.Append(CompletedDate);
                return name.ToString();
            }
        }

        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.PersonTrainingEvent; } }

        protected override ModuleKey Module { get { return ModuleKey.Personnel; } }
        public override bool IsThisDirty
        {
            // Uses base.IsDirty plus the attachment and evaluation, so changes confined to those
            // children still trigger concurrency checks.
            get { return base.IsDirty || mAttachment.IsThisDirty || mEvaluation.IsThisDirty; }
        }
    }
}
