/*
 * Defines the shared state, data mapping and rules for an incident record in a CSLA-style business
 * object. Each scalar field is exposed through a property whose setter changes the field only when
 * the value differs and then calls PropertyHasChanged. Eight child collections either arrive from
 * extra result sets on the same data reader or are fetched one at a time through the Load methods
 * after being reset to null. Saving sends the scalar fields as database parameters and then
 * updates only the collections that are loaded, while CopyValuesFrom pulls values back from a
 * refreshed instance of the same type.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Occurrences;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// OccurrenceIncidentBase.
	/// </summary>
	[Serializable()]
	[IsFactoryObject]
	abstract public class OccurrenceIncidentBase<T> : BacchusAuditableBase<T>, global::Garnoro.BusinessObjects.OccurrencesCommon.IOccurrenceIncidentBase
		where T : OccurrenceIncidentBase<T> 
	{
		#region Members 

		#region Current values
		/// <summary>
		/// Integer keys start at -1 and strings at string.Empty. GetParametersCollection passes
		/// these same values as the third argument for the matching parameters, so a new object
		/// that is never edited hands the parameter builder its own sentinels.
		/// </summary>
		protected string mNumber = string.Empty;
		protected string mTitle = string.Empty;
		protected int mStatusID = -1;
		protected string mStatusName = string.Empty;
		protected int mReportTypeID = -1;
		protected string mReportTypeName = string.Empty;
		protected bool mIsMOR;
		/// <summary>
		/// Every SmartDate is built with true, so an empty date counts as the minimum date.
		/// FetchViaColumnNames and FetchViaIndex pass this field's EmptyIsMin back into
		/// GetSmartDate, which keeps that setting after a load.
		/// </summary>
		protected SmartDate mReportSentDate = new SmartDate(true);
		protected SmartDate mExportedDate = new SmartDate(true);
		protected SmartDate mEventDate = new SmartDate(true);
		protected string mRegulatorNumber = string.Empty;
		protected SmartDate mTargetDate = new SmartDate(true);
		protected SmartDate mClosedDate = new SmartDate(true);
		protected int mOwnerPersonID = -1;
		protected string mOwnerPersonName = string.Empty;
		protected int mCurrencyID = -1;
		protected string mCurrencyName = string.Empty;
		protected int mDurationUnitID = -1;
		protected string mDurationUnitName = string.Empty;
		/// <summary>
		/// Starts at zero, unlike the -1 used for the integer keys. The cost parameter is still
		/// built with -1 as its third argument.
		/// </summary>
		protected decimal mTotalCost = 0.00m;
		/// <summary>
		/// TotalTime and UserDefinedField9 use the int default of 0, not -1, but both parameters
		/// are built with -1 as their third argument.
		/// </summary>
		protected int mTotalTime;
		protected int mDepartmentID = -1;
		protected string mDepartmentDescription = string.Empty;
		protected int mClosedByPersonID = -1;
		protected string mClosedByPersonName = string.Empty;
		protected int mCreatedByPersonID = -1;
		/// <summary>
		/// Only sent to the database on insert. CopyValuesFrom sets it again from the refreshed
		/// object's formatted text.
		/// </summary>
		protected SmartDate mDateCreated = new SmartDate(true);
		protected int mUserDefinedField1ID = -1;
		protected string mUserDefinedField1Description = string.Empty;
		protected int mUserDefinedField2ID = -1;
		protected string mUserDefinedField2Description = string.Empty;
		protected int mUserDefinedField3ID = -1;
		protected string mUserDefinedField3Description = string.Empty;
		protected int mUserDefinedField4ID = -1;
		protected string mUserDefinedField4Description = string.Empty;
		protected SmartDate mUserDefinedField5 = new SmartDate(true);
		protected SmartDate mUserDefinedField6 = new SmartDate(true);
		protected string mUserDefinedField7 = string.Empty;
		protected string mUserDefinedField8 = string.Empty;
		protected int mUserDefinedField9;
		protected bool mIsRestricted;
		protected int mPriorityID = -1;
		protected string mPriorityName = string.Empty;
		protected bool mRaisedFromStandardEvent;
		protected bool mRaisedWithoutOccurrence;
		protected int mRevisionID = -1;
		protected string mRevisionTitle = string.Empty;
		/// <summary>
		/// Read in both fetch paths and sent as a parameter, but it has no property and
		/// CopyValuesFrom does not copy it.
		/// </summary>
		protected SmartDate mModifiedDate = new SmartDate(true);
		/// <summary>
		/// Unlike the other string fields, this one and mSourceName have no initializer, so they
		/// stay null until a fetch, CopyValuesFrom or SetSourceLink assigns them.
		/// </summary>
		protected string mSourceLink;
		protected string mSourceName;
		/// <summary>
		/// Only FetchViaColumnNames reads a real value. FetchViaIndex sets -1, and CopyValuesFrom
		/// leaves it unchanged.
		/// </summary>
		protected int mRelatedOccurrenceIncidentFindingsOpened;
		/// <summary>
		/// Read from the column-name path only. FetchViaIndex resets it to 0, and no parameter
		/// sends it back.
		/// </summary>
		protected int mSignatureCount;
		#endregion

		#region Child collections

		/// <summary>
		/// Each collection starts as a new, empty, non-null instance, so a freshly created object
		/// can take child items at once. ResetChildCollections later sets them to null, and the
		/// Load methods rebuild them.
		/// </summary>
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrencesCollection mOccurrences = OccurrencesCollection.NewOccurrencesCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentNotesCollection mNotes = OccurrenceIncidentNotesCollection.NewOccurrenceIncidentNotesCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected AttachmentsCollection mAttachments = AttachmentsCollection.NewAttachmentsCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentStagesCollection mStages = OccurrenceIncidentStagesCollection.NewOccurrenceIncidentStagesCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentStageWorkflowsCollection mStageWorkflows = OccurrenceIncidentStageWorkflowsCollection.NewOccurrenceIncidentStageWorkflowsCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentRiskAssessmentsCollection mRiskAssessments = OccurrenceIncidentRiskAssessmentsCollection.NewOccurrenceIncidentRiskAssessmentsCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentCostsCollection mCosts = OccurrenceIncidentCostsCollection.NewOccurrenceIncidentCostsCollection();
		[RegisterNotify("___ALL_EVENTS___")]
		protected OccurrenceIncidentClassificationsCollection mClassifications = OccurrenceIncidentClassificationsCollection.NewOccurrenceIncidentClassificationsCollection();
		#endregion

		#endregion

		#region Properties 

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [DefaultSearchField]
        [DisplayColumn]
		public virtual string Number
		{
			get => mNumber;
			set
			{
				// Every editable property uses this guard. Assigning an equal value is skipped, so
				// PropertyHasChanged runs only on a real change, and that is where CSLA marks the
				// object dirty and runs the rules attached to the property name.
				if (value != mNumber)
				{
                    mNumber = value;
                    // The string passed here must match the property name exactly. Validation
                    // rules in AddClientSideRules are keyed by the same names, for example
                    // "Number".
                    PropertyHasChanged("Number");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [DefaultSearchField]
        [DisplayColumn]
		public virtual string Title
		{
			get => mTitle;
			set
			{
				if (value != mTitle)
				{
                    mTitle = value;
                    PropertyHasChanged("Title");
				}
			}
		}

        /// <summary>
        /// Setting the key does not update StatusName. The display name changes only when a fetch
        /// or CopyValuesFrom reloads it.
        /// </summary>
        [ReferenceTypeName("OccurrenceIncidentStatus")]
		public virtual int StatusID
		{
			get => mStatusID;
			set
			{
				if (value != mStatusID)
				{
                    mStatusID = value;
                    PropertyHasChanged("StatusID");
				}
			}
		}

        /// <summary>
        /// Read-only display text linked by SystemKeyField to StatusID. It is filled from the
        /// "StatusName" column or from the field at index 4.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("StatusID")]
        public virtual string StatusName => mStatusName;

        [ReferenceTypeName("ReportType")]
		public virtual int ReportTypeID
		{
			get => mReportTypeID;
			set
			{
				if (value != mReportTypeID)
				{
                    mReportTypeID = value;
                    PropertyHasChanged("ReportTypeID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("ReportTypeID")]
        public virtual string ReportTypeName => mReportTypeName;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual bool IsMOR
		{
			get => mIsMOR;
			set
			{
				if (value != mIsMOR)
				{
                    mIsMOR = value;
                    PropertyHasChanged("IsMOR");
				}
			}
		}

		/// <summary>
		/// The date properties expose the SmartDate as text, so binding and the rules work on
		/// strings. The DateTime twin below gives the raw value.
		/// </summary>
		public virtual string ReportSentDate
		{
			get
			{
				// The field is passed by ref because SmartDate is a struct, so the format applied
				// here is written back into the stored field before Text is read.
				SmartDateFormat.ApplyFormat(ref mReportSentDate);
                return mReportSentDate.Text;
			}
			set
			{
				// Assigning Text makes the SmartDate parse the string. An empty string leaves an
				// empty date, which reads as the minimum date because the field was built with
				// true.
				if (value != mReportSentDate.Text)
				{
                    mReportSentDate.Text = value;
                    PropertyHasChanged("ReportSentDate");
				}
			}
		}

        /// <summary>
        /// Returns the parsed date. For an empty field built with true, this is DateTime.MinValue,
        /// not an error.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime ReportSentDateTime => mReportSentDate.Date;

		public virtual string ExportedDate
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mExportedDate);
                return mExportedDate.Text;
			}
			set
			{
				if (value != mExportedDate.Text)
				{
                    mExportedDate.Text = value;
                    PropertyHasChanged("ExportedDate");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime ExportedDateTime => mExportedDate.Date;

		public virtual string EventDate
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mEventDate);
                return mEventDate.Text;
			}
			set
			{
				if (value != mEventDate.Text)
				{
                    mEventDate.Text = value;
                    PropertyHasChanged("EventDate");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime EventDateTime => mEventDate.Date;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual string RegulatorNumber
		{
			get => mRegulatorNumber;
			set
			{
				if (value != mRegulatorNumber)
				{
                    mRegulatorNumber = value;
                    PropertyHasChanged("RegulatorNumber");
				}
			}
		}

		public virtual string TargetDate
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mTargetDate);
                return mTargetDate.Text;
			}
			set
			{
				if (value != mTargetDate.Text)
				{
                    mTargetDate.Text = value;
                    PropertyHasChanged("TargetDate");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime TargetDateTime => mTargetDate.Date;

		public virtual string ClosedDate
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mClosedDate);
                return mClosedDate.Text;
			}
			set
			{
				if (value != mClosedDate.Text)
				{
                    mClosedDate.Text = value;
                    PropertyHasChanged("ClosedDate");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime ClosedDateTime => mClosedDate.Date;

        [ReferenceTypeName("Person")]
		public virtual int OwnerPersonID
		{
			get => mOwnerPersonID;
			set
			{
				if (value != mOwnerPersonID)
				{
                    mOwnerPersonID = value;
                    PropertyHasChanged("OwnerPersonID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("OwnerPersonID")]
        public virtual string OwnerPersonName => mOwnerPersonName;

        [ReferenceTypeName("Currency")]
		public virtual int CurrencyID
		{
			get => mCurrencyID;
			set
			{
				if (value != mCurrencyID)
				{
                    mCurrencyID = value;
                    PropertyHasChanged("CurrencyID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("CurrencyID")]
        public virtual string CurrencyName => mCurrencyName;

		/// <summary>
		/// Carries no ReferenceTypeName attribute, unlike the other key properties. Its name still
		/// comes from the "DurationUnitName" column.
		/// </summary>
		public virtual int DurationUnitID
		{
			get => mDurationUnitID;
			set
			{
				if (value != mDurationUnitID)
				{
                    mDurationUnitID = value;
                    PropertyHasChanged("DurationUnitID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("DurationUnitID")]
        public virtual string DurationUnitName => mDurationUnitName;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual decimal TotalCost
		{
			get => mTotalCost;
			set
			{
				if (value != mTotalCost)
				{
                    mTotalCost = value;
                    PropertyHasChanged("TotalCost");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual int TotalTime
		{
			get => mTotalTime;
			set
			{
				if (value != mTotalTime)
				{
                    mTotalTime = value;
                    PropertyHasChanged("TotalTime");
				}
			}
		}

        /// <summary>
        /// The only key here that also carries a DataType attribute marking it as an integer key.
        /// Its description is read from the DepartmentID.CalculatedPath field.
        /// </summary>
        [ReferenceTypeName("Department")]
		[DataType(FieldDataType.Int, FieldDataSubType.Key)]
		public virtual int DepartmentID
		{
			get => mDepartmentID;
			set
			{
				if (value != mDepartmentID)
				{
                    mDepartmentID = value;
                    PropertyHasChanged("DepartmentID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("DepartmentID")]
        public virtual string DepartmentDescription => mDepartmentDescription;

        [ReferenceTypeName("Person")]
		public virtual int ClosedByPersonID
		{
			get => mClosedByPersonID;
			set
			{
				if (value != mClosedByPersonID)
				{
                    mClosedByPersonID = value;
                    PropertyHasChanged("ClosedByPersonID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("ClosedByPersonID")]
        public virtual string ClosedByPersonName => mClosedByPersonName;

        [ReferenceTypeName("Person")]
		public virtual int CreatedByPersonID
		{
			get => mCreatedByPersonID;
			set
			{
				if (value != mCreatedByPersonID)
				{
                    mCreatedByPersonID = value;
                    PropertyHasChanged("CreatedByPersonID");
				}
			}
		}

		/// <summary>
		/// Exposed for reading and writing like the other dates, but GetParametersCollection sends
		/// it only on insert, so edits after creation are not sent on modify.
		/// </summary>
		public virtual string DateCreated
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mDateCreated);
                return mDateCreated.Text;
			}
			set
			{
				if (value != mDateCreated.Text)
				{
                    mDateCreated.Text = value;
                    PropertyHasChanged("DateCreated");
				}
			}
		}

        /// <summary>
        /// Named DateCreatedTime rather than DateCreatedDateTime. It still returns the underlying
        /// SmartDate's Date.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime DateCreatedTime => mDateCreated.Date;

        [ReferenceTypeName("OccurrenceIncidentUserDefinedField1")]
		public virtual int UserDefinedField1ID
		{
			get => mUserDefinedField1ID;
			set
			{
				if (value != mUserDefinedField1ID)
				{
                    mUserDefinedField1ID = value;
                    PropertyHasChanged("UserDefinedField1ID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("UserDefinedField1ID")]
        public virtual string UserDefinedField1Description => mUserDefinedField1Description;

        [ReferenceTypeName("OccurrenceIncidentUserDefinedField2")]
		public virtual int UserDefinedField2ID
		{
			get => mUserDefinedField2ID;
			set
			{
				if (value != mUserDefinedField2ID)
				{
                    mUserDefinedField2ID = value;
                    PropertyHasChanged("UserDefinedField2ID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("UserDefinedField2ID")]
        public virtual string UserDefinedField2Description => mUserDefinedField2Description;

        [ReferenceTypeName("OccurrenceIncidentUserDefinedField3")]
		public virtual int UserDefinedField3ID
		{
			get => mUserDefinedField3ID;
			set
			{
				if (value != mUserDefinedField3ID)
				{
                    mUserDefinedField3ID = value;
                    PropertyHasChanged("UserDefinedField3ID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("UserDefinedField3ID")]
        public virtual string UserDefinedField3Description => mUserDefinedField3Description;

        [ReferenceTypeName("OccurrenceIncidentUserDefinedField4")]
		public virtual int UserDefinedField4ID
		{
			get => mUserDefinedField4ID;
			set
			{
				if (value != mUserDefinedField4ID)
				{
                    mUserDefinedField4ID = value;
                    PropertyHasChanged("UserDefinedField4ID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("UserDefinedField4ID")]
        public virtual string UserDefinedField4Description => mUserDefinedField4Description;

		/// <summary>
		/// UserDefinedField5 and UserDefinedField6 are free dates, not keys, so they follow the
		/// same text-and-DateTime pattern as the built-in dates.
		/// </summary>
		public virtual string UserDefinedField5
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mUserDefinedField5);
                return mUserDefinedField5.Text;
			}
			set
			{
				if (value != mUserDefinedField5.Text)
				{
                    mUserDefinedField5.Text = value;
                    PropertyHasChanged("UserDefinedField5");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime UserDefinedField5Time => mUserDefinedField5.Date;

		public virtual string UserDefinedField6
		{
			get
			{
				SmartDateFormat.ApplyFormat(ref mUserDefinedField6);
                return mUserDefinedField6.Text;
			}
			set
			{
				if (value != mUserDefinedField6.Text)
				{
                    mUserDefinedField6.Text = value;
                    PropertyHasChanged("UserDefinedField6");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual DateTime UserDefinedField6Time => mUserDefinedField6.Date;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual string UserDefinedField7
		{
			get => mUserDefinedField7;
			set
			{
				if (value != mUserDefinedField7)
				{
                    mUserDefinedField7 = value;
                    PropertyHasChanged("UserDefinedField7");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual string UserDefinedField8
		{
			get => mUserDefinedField8;
			set
			{
				if (value != mUserDefinedField8)
				{
                    mUserDefinedField8 = value;
                    PropertyHasChanged("UserDefinedField8");
				}
			}
		}

        /// <summary>
        /// Plain integer that starts at 0. Its parameter is built with -1 as the third argument,
        /// like the keys.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual int UserDefinedField9
		{
			get => mUserDefinedField9;
			set
			{
				if (value != mUserDefinedField9)
				{
                    mUserDefinedField9 = value;
                    PropertyHasChanged("UserDefinedField9");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual bool IsRestricted
		{
			get => mIsRestricted;
			set
			{
				if (value != mIsRestricted)
				{
                    mIsRestricted = value;
                    PropertyHasChanged("IsRestricted");
				}
			}
		}

        [ReferenceTypeName("OccurrenceIncidentPriority")]
		public virtual int PriorityID
		{
			get => mPriorityID;
			set
			{
				if (value != mPriorityID)
				{
                    mPriorityID = value;
                    PropertyHasChanged("PriorityID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("PriorityID")]
        public virtual string PriorityName => mPriorityName;

        /// <summary>
        /// Read-only. It is set only by a fetch or CopyValuesFrom and is sent only with the insert
        /// parameters.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual bool RaisedFromStandardEvent => mRaisedFromStandardEvent;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual bool RaisedWithoutOccurrence
		{
			get => mRaisedWithoutOccurrence;
            // Only derived types can change this flag. The guard and PropertyHasChanged still run,
            // so a change marks the object dirty before the first save, which is the only save
            // that sends it.
            protected set
			{
				if (mRaisedWithoutOccurrence != value)
				{
                    mRaisedWithoutOccurrence = value;
                    PropertyHasChanged("RaisedWithoutOccurrence");
				}
			}
		}

        /// <summary>
        /// Has no property setter. SetSourceLink is the public way to change it, and it is sent
        /// only on insert.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual string SourceLink => mSourceLink;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual string SourceName => mSourceName;

        /// <summary>
        /// Read-only count. Only FetchViaColumnNames loads a real value; after an ordinal fetch it
        /// reads -1.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual int RelatedOccurrenceIncidentFindingsOpened => mRelatedOccurrenceIncidentFindingsOpened;

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual int SignatureCount => mSignatureCount;

        [ReferenceTypeName("Revision")]
		public virtual int RevisionID
		{
			get => mRevisionID;
			set
			{
				if (value != mRevisionID)
				{
                    mRevisionID = value;
                    PropertyHasChanged("RevisionID");
				}
			}
		}

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        [SystemKeyField("RevisionID")]
        public virtual string RevisionTitle => mRevisionTitle;

		#region Child collections

        /// <summary>
        /// Returns the field as it is, so after ResetChildCollections this is null until
        /// LoadOccurrences or a reader fetch fills it again.
        /// </summary>
        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual OccurrencesCollection Occurrences => mOccurrences;

        /// <summary>
        /// Lazy load that acts only when the collection has been reset to null. An existing
        /// collection, even an empty new one, is left untouched, so calling this twice does not
        /// reload.
        /// </summary>
        public virtual void LoadOccurrences()
        {
            if (mOccurrences == null)
            {
                mOccurrences =
                OccurrencesCollection.GetOccurrencesCollection(this);
                // Called after the fetch so the loaded collection can bind itself to this parent.
                // Skipping it would leave the collection unattached.
                mOccurrences.CompleteLazyLoad(this);
            }
        }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual OccurrenceIncidentNotesCollection Notes => mNotes;

	    /// <summary>
	    /// Same null-check lazy load as LoadOccurrences, for the notes collection.
	    /// </summary>
	    public virtual void LoadNotes()
	    {
	        if (mNotes == null)
	        {
	            mNotes = OccurrenceIncidentNotesCollection.GetOccurrenceIncidentNotesCollection(this);
	            mNotes.CompleteLazyLoad(this);
	        }
	    }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual AttachmentsCollection Attachments => mAttachments;

        /// <summary>
        /// Same pattern for attachments. AttachmentsCollection is fetched with this object as the
        /// parent.
        /// </summary>
        public virtual void LoadAttachments()
        {
            if (mAttachments == null)
            {
                mAttachments = AttachmentsCollection.GetAttachmentsCollection(this);
                mAttachments.CompleteLazyLoad(this);
            }
        }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
        public virtual OccurrenceIncidentStagesCollection Stages => mStages;

	    /// <summary>
	    /// Same pattern for the stages collection.
	    /// </summary>
	    public virtual void LoadStages()
	    {
	        if (mStages == null)
	        {
	            mStages = OccurrenceIncidentStagesCollection.GetOccurrenceIncidentStagesCollection(this);
	            mStages.CompleteLazyLoad(this);
	        }
	    }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual OccurrenceIncidentStageWorkflowsCollection StageWorkflows => mStageWorkflows;

	    /// <summary>
	    /// Same pattern for stage workflows.
	    /// </summary>
	    public virtual void LoadStageWorkflows()
	    {
	        if (mStageWorkflows == null)
	        {
	            mStageWorkflows = OccurrenceIncidentStageWorkflowsCollection.GetOccurrenceIncidentStageWorkflowsCollection(this);
	            mStageWorkflows.CompleteLazyLoad(this);
	        }
	    }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual OccurrenceIncidentRiskAssessmentsCollection RiskAssessments => mRiskAssessments;

	    /// <summary>
	    /// Same pattern for risk assessments.
	    /// </summary>
	    public virtual void LoadRiskAssessments()
	    {
	        if (mRiskAssessments == null)
	        {
	            mRiskAssessments = OccurrenceIncidentRiskAssessmentsCollection.GetOccurrenceIncidentRiskAssessmentsCollection(this);
	            mRiskAssessments.CompleteLazyLoad(this);
	        }
	    }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual OccurrenceIncidentCostsCollection Costs => mCosts;

	    /// <summary>
	    /// Same pattern for costs.
	    /// </summary>
	    public virtual void LoadCosts()
	    {
	        if (mCosts == null)
	        {
	            mCosts = OccurrenceIncidentCostsCollection.GetOccurrenceIncidentCostsCollection(this);
	            mCosts.CompleteLazyLoad(this);
	        }
	    }

        [VisibilityAttribute(VisibilityTargets.GenericContainer)]
		public virtual OccurrenceIncidentClassificationsCollection Classifications => mClassifications;

	    /// <summary>
	    /// Same pattern for classifications, the last of the eight collections.
	    /// </summary>
	    public virtual void LoadClassifications()
	    {
	        if (mClassifications == null)
	        {
	            mClassifications = OccurrenceIncidentClassificationsCollection.GetOccurrenceIncidentClassificationsCollection(this);
	            mClassifications.CompleteLazyLoad(this);
	        }
	    }
		#endregion

		#endregion

        #region Source / Recipient
        /// <summary>
        /// Returns early when the link is unchanged. Otherwise it writes the field directly without
        /// PropertyHasChanged, so this path runs no rules and raises no property notification.
        /// </summary>
        public void SetSourceLink(string link)
        {
            if (mSourceLink == link)
                return;
            mSourceLink = link;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// The base select list for this type. For example, the status name entry comes out as
        /// "OccurrenceIncident.StatusID.Name".
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("OccurrenceIncident");
        }

		/// <summary>
		/// Builds 51 field paths, each prefixed with typeName, so derived types can request the
		/// same columns under another type name. The order matches the ordinals read in
		/// FetchViaIndex.
		/// </summary>
		protected static FieldCollection GetPropertiesForType(string typeName)
		{
			FieldCollection result = new FieldCollection();
			// Index 0 here is the ID that FetchViaIndex passes to SetID.
			result.Add(new Field(String.Format("{0}.ID", typeName)));
			result.Add(new Field(String.Format("{0}.Number", typeName)));
			result.Add(new Field(String.Format("{0}.Title", typeName)));
			result.Add(new Field(String.Format("{0}.StatusID", typeName)));
			// Paths with a second segment pull a value through the key, such as the name behind
			// StatusID. FetchViaIndex stores each one in the matching display field, here at index
			// 4.
			result.Add(new Field(String.Format("{0}.StatusID.Name", typeName)));
			result.Add(new Field(String.Format("{0}.ReportTypeID", typeName)));
			result.Add(new Field(String.Format("{0}.ReportTypeID.Name", typeName)));
			result.Add(new Field(String.Format("{0}.IsMOR", typeName)));
			result.Add(new Field(String.Format("{0}.ReportSentDate", typeName)));
			result.Add(new Field(String.Format("{0}.ExportedDate", typeName)));
			result.Add(new Field(String.Format("{0}.EventDate", typeName)));
			result.Add(new Field(String.Format("{0}.RegulatorNumber", typeName)));
			result.Add(new Field(String.Format("{0}.TargetDate", typeName)));
			result.Add(new Field(String.Format("{0}.ClosedDate", typeName)));
			result.Add(new Field(String.Format("{0}.OwnerPersonID", typeName)));
			result.Add(new Field(String.Format("{0}.OwnerPersonID.FullName", typeName)));
			result.Add(new Field(String.Format("{0}.CurrencyID", typeName)));
			result.Add(new Field(String.Format("{0}.CurrencyID.Name", typeName)));
			result.Add(new Field(String.Format("{0}.DurationUnitID", typeName)));
			result.Add(new Field(String.Format("{0}.DurationUnitID.Name", typeName)));
			result.Add(new Field(String.Format("{0}.TotalCost", typeName)));
			result.Add(new Field(String.Format("{0}.TotalTime", typeName)));
			result.Add(new Field(String.Format("{0}.DepartmentID", typeName)));
			// Department and the four keyed user-defined fields use CalculatedPath as their
			// display text, not Name.
			result.Add(new Field(String.Format("{0}.DepartmentID.CalculatedPath", typeName)));
			result.Add(new Field(String.Format("{0}.ClosedByPersonID", typeName)));
			result.Add(new Field(String.Format("{0}.ClosedByPersonID.FullName", typeName)));
			result.Add(new Field(String.Format("{0}.CreatedByPersonID", typeName)));
			result.Add(new Field(String.Format("{0}.DateCreated", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField1ID", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField1ID.CalculatedPath", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField2ID", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField2ID.CalculatedPath", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField3ID", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField3ID.CalculatedPath", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField4ID", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField4ID.CalculatedPath", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField5", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField6", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField7", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField8", typeName)));
			result.Add(new Field(String.Format("{0}.UserDefinedField9", typeName)));
			result.Add(new Field(String.Format("{0}.IsRestricted", typeName)));
			result.Add(new Field(String.Format("{0}.PriorityID", typeName)));
			result.Add(new Field(String.Format("{0}.PriorityID.Name", typeName)));
			result.Add(new Field(String.Format("{0}.RaisedFromStandardEvent", typeName)));
			result.Add(new Field(String.Format("{0}.RevisionID", typeName)));
			result.Add(new Field(String.Format("{0}.RevisionID.Title", typeName)));
			// Version is the 48th entry, so FetchViaIndex reads its bytes from index 47.
			// ModifiedDate follows at index 48.
			result.Add(new Field(String.Format("{0}.Version", typeName)));
			result.Add(new Field(String.Format("{0}.ModifiedDate", typeName)));
			result.Add(new Field(String.Format("{0}.RaisedWithoutOccurrence", typeName)));
		    // SourceLink is the last entry, index 50. SourceName and the two counts are not
		    // listed, which is why FetchViaIndex gives them fixed values.
		    result.Add(new Field(String.Format("{0}.SourceLink", typeName)));
			return result;
		}

		#endregion

		#region Data Access

        /// <summary>
        /// Chooses the mapping by the flag: true reads by column name, false by position. The base
        /// Fetch runs only after this class's fields are filled.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// Each column name must exist in the reader's result. This path is the only one that also
        /// reads SourceName, RelatedOccurrenceIncidentFindingsOpened and SignatureCount.
        /// </summary>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            // The ID goes through SetID, since the identifier belongs to the base class and not to
            // a field here.
            SetID(reader.GetInt32("ID"));
            mNumber = reader.GetString("Number");
            mTitle = reader.GetString("Title");
            mStatusID = reader.GetInt32("StatusID");
            mStatusName = reader.GetString("StatusName");
            mReportTypeID = reader.GetInt32("ReportTypeID");
            mReportTypeName = reader.GetString("ReportTypeName");
            mIsMOR = reader.GetBoolean("IsMOR");
            // Passes the current field's EmptyIsMin so a null database date becomes an empty
            // SmartDate that keeps the minimum-date meaning.
            mReportSentDate = reader.GetSmartDate("ReportSentDate", mReportSentDate.EmptyIsMin);
            mExportedDate = reader.GetSmartDate("ExportedDate", mExportedDate.EmptyIsMin);
            mEventDate = reader.GetSmartDate("EventDate", mEventDate.EmptyIsMin);
            mRegulatorNumber = reader.GetString("RegulatorNumber");
            mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
            mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mCurrencyID = reader.GetInt32("CurrencyID");
            mCurrencyName = reader.GetString("CurrencyName");
            mDurationUnitID = reader.GetInt32("DurationUnitID");
            mDurationUnitName = reader.GetString("DurationUnitName");
            mTotalCost = reader.GetDecimal("TotalCost");
            mTotalTime = reader.GetInt32("TotalTime");
            mDepartmentID = reader.GetInt32("DepartmentID");
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
            mClosedByPersonName = reader.GetString("ClosedByPersonName");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mUserDefinedField1ID = reader.GetInt32("UserDefinedField1ID");
            mUserDefinedField1Description = reader.GetString("UserDefinedField1Description");
            mUserDefinedField2ID = reader.GetInt32("UserDefinedField2ID");
            mUserDefinedField2Description = reader.GetString("UserDefinedField2Description");
            mUserDefinedField3ID = reader.GetInt32("UserDefinedField3ID");
            mUserDefinedField3Description = reader.GetString("UserDefinedField3Description");
            mUserDefinedField4ID = reader.GetInt32("UserDefinedField4ID");
            mUserDefinedField4Description = reader.GetString("UserDefinedField4Description");
            mUserDefinedField5 = reader.GetSmartDate("UserDefinedField5", mUserDefinedField5.EmptyIsMin);
            mUserDefinedField6 = reader.GetSmartDate("UserDefinedField6", mUserDefinedField6.EmptyIsMin);
            mUserDefinedField7 = reader.GetString("UserDefinedField7");
            mUserDefinedField8 = reader.GetString("UserDefinedField8");
            mUserDefinedField9 = reader.GetInt32("UserDefinedField9");
            mIsRestricted = reader.GetBoolean("IsRestricted");
            mPriorityID = reader.GetInt32("PriorityID");
            mPriorityName = reader.GetString("PriorityName");
            mRaisedFromStandardEvent = reader.GetBoolean("RaisedFromStandardEvent");
            mRevisionID = reader.GetInt32("RevisionID");
            mRevisionTitle = reader.GetString("RevisionTitle");
            // Copies eight bytes from the Version column into the VersionString buffer inherited
            // from the base. This fills an existing array and does not assign a new one.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
            mModifiedDate = reader.GetSmartDate("ModifiedDate", mModifiedDate.EmptyIsMin);
            mRaisedWithoutOccurrence = reader.GetBoolean("RaisedWithoutOccurrence");
		    mSourceLink = reader.GetString("SourceLink");
            mSourceName = reader.GetString("SourceName");
            mRelatedOccurrenceIncidentFindingsOpened = reader.GetInt32("RelatedOccurrenceIncidentFindingsOpened");
            mSignatureCount = reader.GetInt32("SignatureCount");
		}

        /// <summary>
        /// Positions 0 to 50 follow the order of GetPropertiesForType exactly, so reordering,
        /// inserting or removing a field there shifts every ordinal after it.
        /// </summary>
        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            mNumber = reader.GetString(1);
            mTitle = reader.GetString(2);
            mStatusID = reader.GetInt32(3);
            mStatusName = reader.GetString(4);
            mReportTypeID = reader.GetInt32(5);
            mReportTypeName = reader.GetString(6);
            mIsMOR = reader.GetBoolean(7);
            mReportSentDate = reader.GetSmartDate(8, mReportSentDate.EmptyIsMin);
            mExportedDate = reader.GetSmartDate(9, mExportedDate.EmptyIsMin);
            mEventDate = reader.GetSmartDate(10, mEventDate.EmptyIsMin);
            mRegulatorNumber = reader.GetString(11);
            mTargetDate = reader.GetSmartDate(12, mTargetDate.EmptyIsMin);
            mClosedDate = reader.GetSmartDate(13, mClosedDate.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32(14);
            mOwnerPersonName = reader.GetString(15);
            mCurrencyID = reader.GetInt32(16);
            mCurrencyName = reader.GetString(17);
            mDurationUnitID = reader.GetInt32(18);
            mDurationUnitName = reader.GetString(19);
            mTotalCost = reader.GetDecimal(20);
            mTotalTime = reader.GetInt32(21);
            mDepartmentID = reader.GetInt32(22);
            mDepartmentDescription = reader.GetString(23);
            mClosedByPersonID = reader.GetInt32(24);
            mClosedByPersonName = reader.GetString(25);
            mCreatedByPersonID = reader.GetInt32(26);
            mDateCreated = reader.GetSmartDate(27, mDateCreated.EmptyIsMin);
            mUserDefinedField1ID = reader.GetInt32(28);
            mUserDefinedField1Description = reader.GetString(29);
            mUserDefinedField2ID = reader.GetInt32(30);
            mUserDefinedField2Description = reader.GetString(31);
            mUserDefinedField3ID = reader.GetInt32(32);
            mUserDefinedField3Description = reader.GetString(33);
            mUserDefinedField4ID = reader.GetInt32(34);
            mUserDefinedField4Description = reader.GetString(35);
            mUserDefinedField5 = reader.GetSmartDate(36, mUserDefinedField5.EmptyIsMin);
            mUserDefinedField6 = reader.GetSmartDate(37, mUserDefinedField6.EmptyIsMin);
            mUserDefinedField7 = reader.GetString(38);
            mUserDefinedField8 = reader.GetString(39);
            mUserDefinedField9 = reader.GetInt32(40);
            mIsRestricted = reader.GetBoolean(41);
            mPriorityID = reader.GetInt32(42);
            mPriorityName = reader.GetString(43);
            mRaisedFromStandardEvent = reader.GetBoolean(44);
            mRevisionID = reader.GetInt32(45);
            mRevisionTitle = reader.GetString(46);
            // Version sits at index 47. As in the column-name path, eight bytes are copied into
            // the inherited VersionString buffer.
            reader.GetBytes(47, 0, VersionString, 0, 8);
            mModifiedDate = reader.GetSmartDate(48, mModifiedDate.EmptyIsMin);
		    mRaisedWithoutOccurrence = reader.GetBoolean(49);
		    mSourceLink = reader.GetString(50);
            // These three values are not in the ordinal select list, so they get fixed values:
            // empty text, -1 and 0.
            mSourceName = string.Empty;
            mRelatedOccurrenceIncidentFindingsOpened = -1;
            mSignatureCount = 0;
		}

		/// <summary>
		/// Reads the eight child collections from the result sets after the main row, in a fixed
		/// order. Each NextResult call advances to the next set, so this order must match the order
		/// the query returns them in.
		/// </summary>
		protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
		{
			// Moves past the parent row's result set before the first child collection is built.
			reader.NextResult();
			mOccurrences = OccurrencesCollection.GetOccurrencesCollection(reader);
            reader.NextResult();
            mNotes = OccurrenceIncidentNotesCollection.GetOccurrenceIncidentNotesCollection(reader);
            reader.NextResult();
            mAttachments = AttachmentsCollection.GetAttachmentsCollection(reader);
            reader.NextResult();
            mStages = OccurrenceIncidentStagesCollection.GetOccurrenceIncidentStagesCollection(reader);
            reader.NextResult();
            mStageWorkflows = OccurrenceIncidentStageWorkflowsCollection.GetOccurrenceIncidentStageWorkflowsCollection(reader);
            reader.NextResult();
            mRiskAssessments = OccurrenceIncidentRiskAssessmentsCollection.GetOccurrenceIncidentRiskAssessmentsCollection(reader);
            reader.NextResult();
            mCosts = OccurrenceIncidentCostsCollection.GetOccurrenceIncidentCostsCollection(reader);
            reader.NextResult();
            // Classifications come from the eighth and last child result set.
            mClassifications = OccurrenceIncidentClassificationsCollection.GetOccurrenceIncidentClassificationsCollection(reader);
            }
		/// <summary>
		/// Nulls every collection so the next access goes through the Load methods.
		/// DoUpdateChildCollections skips the nulls, so collections that are never reloaded are not
		/// saved.
		/// </summary>
		protected override void ResetChildCollections()
		{
			mOccurrences = null;
			mNotes = null;
            mAttachments = null;
            mStages = null;
            mStageWorkflows = null;
            mRiskAssessments = null;
            mCosts = null;
            mClassifications = null;
            }

        /// <summary>
        /// Reloads the whole object by its current ID through the base Fetch overload that takes an
        /// identifier.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(ID);
        }

		/// <summary>
		/// Saves each loaded collection with this object as the parent and the same update
		/// arguments. Null collections are skipped, so collections that were never reloaded are not
		/// written.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mOccurrences != null)
				mOccurrences.Update(this, args);
            if (mNotes != null)
                mNotes.Update(this, args);
            if (mAttachments != null)
                mAttachments.Update(this, args);
            if (mStages != null)
                mStages.Update(this, args);
            if (mStageWorkflows != null)
                mStageWorkflows.Update(this, args);
            if (mRiskAssessments != null)
                mRiskAssessments.Update(this, args);
            if (mCosts != null)
                mCosts.Update(this, args);
            if (mClassifications != null)
	            mClassifications.Update(this, args);
		}

		/// <summary>
		/// Builds the parameters for a save. Delete uses the base parameters only, Modify puts ID
		/// first, and Insert adds the creation and origin fields at the end.
		/// </summary>
		protected override System.Collections.ObjectModel.Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete returns at once with the base parameters, so none of this class's fields are
			// sent.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}

			System.Collections.ObjectModel.Collection<IDataParameter> parameterCollection =
				new System.Collections.ObjectModel.Collection<IDataParameter>();

			// Only Modify sends ID, and it goes first. An insert has no ID to send, and the -1
			// default serves as its paired value.
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				parameterCollection.Add(ConnectionFactory.GetParameter("ID", ID, -1));
			}
				
			// The third argument is the field's starting sentinel, string.Empty or -1. IsMOR,
			// IsRestricted and the SmartDate DBValue parameters are built without one.
			parameterCollection.Add(ConnectionFactory.GetParameter("Number", mNumber, string.Empty));
			parameterCollection.Add(ConnectionFactory.GetParameter("Title", mTitle, string.Empty));
			parameterCollection.Add(ConnectionFactory.GetParameter("StatusID", mStatusID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("ReportTypeID", mReportTypeID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("IsMOR", mIsMOR));
			// DBValue is the SmartDate's database form. For an empty date this is the database
			// null rather than the minimum date.
			parameterCollection.Add(ConnectionFactory.GetParameter("ReportSentDate", mReportSentDate.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("ExportedDate", mExportedDate.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("EventDate", mEventDate.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("RegulatorNumber", mRegulatorNumber, string.Empty));
			parameterCollection.Add(ConnectionFactory.GetParameter("TargetDate", mTargetDate.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("ClosedDate", mClosedDate.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("OwnerPersonID", mOwnerPersonID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("CurrencyID", mCurrencyID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("DurationUnitID", mDurationUnitID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("TotalCost", mTotalCost, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("TotalTime", mTotalTime, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("DepartmentID", mDepartmentID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("ClosedByPersonID", mClosedByPersonID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField1ID", mUserDefinedField1ID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField2ID", mUserDefinedField2ID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField3ID", mUserDefinedField3ID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField4ID", mUserDefinedField4ID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField5", mUserDefinedField5.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField6", mUserDefinedField6.DBValue));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField7", mUserDefinedField7, string.Empty));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField8", mUserDefinedField8, string.Empty));
			parameterCollection.Add(ConnectionFactory.GetParameter("UserDefinedField9", mUserDefinedField9, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("IsRestricted", mIsRestricted));
			parameterCollection.Add(ConnectionFactory.GetParameter("PriorityID", mPriorityID, -1));
			parameterCollection.Add(ConnectionFactory.GetParameter("RevisionID", mRevisionID, -1));
			// ModifiedDate is sent on both insert and modify, using the value loaded by the last
			// fetch.
			parameterCollection.Add(ConnectionFactory.GetParameter("ModifiedDate", mModifiedDate.DBValue));

			// These fields are sent only on insert, so later edits to CreatedByPersonID,
			// DateCreated, RaisedWithoutOccurrence or SourceLink are not sent when the object is
			// modified.
			if (updateType == BusinessBaseUpdateType.Insert)
			{
				parameterCollection.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1));
				parameterCollection.Add(ConnectionFactory.GetParameter("DateCreated", mDateCreated.DBValue));

				parameterCollection.Add(ConnectionFactory.GetParameter("RaisedFromStandardEvent", mRaisedFromStandardEvent));
				parameterCollection.Add(ConnectionFactory.GetParameter("RaisedWithoutOccurrence", mRaisedWithoutOccurrence));
                // Built with no third argument, unlike the other string parameters. A null link
                // reaches the parameter builder as null.
                parameterCollection.Add(ConnectionFactory.GetParameter("SourceLink", mSourceLink));
			}

			return parameterCollection;
		}

		/// <summary>
		/// Copies state from a freshly loaded object of the same type into this one through its
		/// public properties. A null argument leaves everything unchanged.
		/// </summary>
		protected override void CopyValuesFrom(T refreshed)
		{
			if (refreshed != null)
			{
				// Fields are written directly rather than through the setters, so copying runs no
				// PropertyHasChanged and no rules for these values.
				mNumber = refreshed.Number;
				mTitle = refreshed.Title;
				mStatusID = refreshed.StatusID;
				mStatusName = refreshed.StatusName;
				mReportTypeID = refreshed.ReportTypeID;
				mReportTypeName = refreshed.ReportTypeName;
				mIsMOR = refreshed.IsMOR;
				// Dates are copied as text. The refreshed getter applies the format first, then
				// assigning Text parses it back into this object's SmartDate.
				mReportSentDate.Text = refreshed.ReportSentDate;
				mExportedDate.Text = refreshed.ExportedDate;
				mEventDate.Text = refreshed.EventDate;
				mRegulatorNumber = refreshed.RegulatorNumber;
				mTargetDate.Text = refreshed.TargetDate;
				mClosedDate.Text = refreshed.ClosedDate;
				mOwnerPersonID = refreshed.OwnerPersonID;
				mOwnerPersonName = refreshed.OwnerPersonName;
				mCurrencyID = refreshed.CurrencyID;
				mCurrencyName = refreshed.CurrencyName;
				mDurationUnitID = refreshed.DurationUnitID;
				mDurationUnitName = refreshed.DurationUnitName;
				mTotalCost = refreshed.TotalCost;
				mTotalTime = refreshed.TotalTime;
				mDepartmentID = refreshed.DepartmentID;
				mDepartmentDescription = refreshed.DepartmentDescription;
				mClosedByPersonID = refreshed.ClosedByPersonID;
				mClosedByPersonName = refreshed.ClosedByPersonName;
				mCreatedByPersonID = refreshed.CreatedByPersonID;
				mDateCreated.Text = refreshed.DateCreated;
				mUserDefinedField1ID = refreshed.UserDefinedField1ID;
				mUserDefinedField1Description = refreshed.UserDefinedField1Description;
				mUserDefinedField2ID = refreshed.UserDefinedField2ID;
				mUserDefinedField2Description = refreshed.UserDefinedField2Description;
				mUserDefinedField3ID = refreshed.UserDefinedField3ID;
				mUserDefinedField3Description = refreshed.UserDefinedField3Description;
				mUserDefinedField4ID = refreshed.UserDefinedField4ID;
				mUserDefinedField4Description = refreshed.UserDefinedField4Description;
				mUserDefinedField5.Text = refreshed.UserDefinedField5;
				mUserDefinedField6.Text = refreshed.UserDefinedField6;
				mUserDefinedField7 = refreshed.UserDefinedField7;
				mUserDefinedField8 = refreshed.UserDefinedField8;
				mUserDefinedField9 = refreshed.UserDefinedField9;
				mIsRestricted = refreshed.IsRestricted;
				mPriorityID = refreshed.PriorityID;
				mPriorityName = refreshed.PriorityName;
				mRaisedFromStandardEvent = refreshed.RaisedFromStandardEvent;
				mRevisionID = refreshed.RevisionID;
				mRevisionTitle = refreshed.RevisionTitle;
				mRaisedWithoutOccurrence = refreshed.RaisedWithoutOccurrence;
			    // SourceName, ModifiedDate, the version bytes, the two counts and the child
			    // collections are not copied here.
			    mSourceLink = refreshed.SourceLink;
			}
		}

		#endregion

		#region Rules Management

		/// <summary>
		/// Rules are registered by property name and run when PropertyHasChanged reports that name.
		/// </summary>
		protected override void AddClientSideRules()
		{
			// Number and RegulatorNumber are limited to 200 characters. Title, UserDefinedField7
			// and UserDefinedField8 are limited to 2000.
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Number", "", 200));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Title", "", 2000));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("RegulatorNumber", "", 200));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("UserDefinedField7", "", 2000));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("UserDefinedField8", "", 2000));
			// StatusID and ReportTypeID must name a related record. The second argument is the
			// friendly name shown in the broken-rule text.
			ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new Csla.Validation.RuleArgs("StatusID", "Status"));
			ValidationRules.AddRule(CommonRuleFactory.ForeignKeyRequired, new Csla.Validation.RuleArgs("ReportTypeID", "Type"));
			// EventDate is checked as a string. An empty SmartDate has empty Text, so the rule is
			// broken until a date is entered.
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, new Csla.Validation.RuleArgs("EventDate", "Event Date"));
		}

		#endregion
	}
}
