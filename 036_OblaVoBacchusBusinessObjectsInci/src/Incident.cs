namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    using System;
    using System.Data;
    using System.Threading;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;
    using System.Linq;

    using CSLA;
    using CSLA.Data;

    using GotDotNet.ApplicationBlocks.Data;

    using global::Observer;

    using Filters.Conditions;

    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.ServiceClient;
    using OblaVo.Bacchus.BusinessObjects.Administration;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.BusinessObjects.Security;
    using OblaVo.Bacchus.BusinessObjects.Attributes;
    using OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Bacchus.Traceability;
    using OblaVo.CSLAUtils.Session;
    using OblaVo.Utilities;

    /// <summary>
    /// Incident remote business object.
    /// This class is an item of <see cref="IncidentsList"/> collection.
    /// </summary>
    [Serializable, ListTypeAttribute(typeof(IncidentsList))]
    public class Incident : BacchusAuditableBase, IIncident, ISupportAttachment, IExcludeTemplateFields, IReferencesDocumentRevision
    {
        #region Business Methods

        /// <summary>
        /// Source type of the incident, -1 when none is chosen. CheckSimpleRules raises SourceNull
        /// while it is -1, GenerateNumber does nothing while it is -1, and the mandatory-field set
        /// for closing is looked up by this ID.
        /// </summary>
        private int mIncidentSourceTypeID;
        /// <summary>
        /// Display text for the source type. SetIncidentSourceType, the template-assignment
        /// helpers, CopyFromExistingIncident and Fetch fill it, and GetParametersCollection never
        /// writes it back, so setting it alone changes nothing in the database.
        /// </summary>
        private string mIncidentSourceTypePath;
        /// <summary>
        /// Status of the document revision the incident is raised against. FetchChildren loads it
        /// only when mRaisedAgainstRevisionID is not -1, CopyValuesTo copies it through the
        /// DocumentStatus property, and RevisionDescription reads its current revision reference.
        /// </summary>
        private DocumentRevisionStatus mDocumentStatus;
        /// <summary>
        /// Five separate time values plus a total. TotalTime is stored and saved as given; nothing
        /// in this class adds Time1 to Time5 to produce it.
        /// </summary>
        private int mTime1;
        private int mTime2;
        private int mTime3;
        private int mTime4;
        private int mTime5;
        private int mTotalTime;
        /// <summary>
        /// Flags that ExcludeFields builds for the template logic (Owner and/or TargetDate).
        /// AssignServerDefaults puts them back to None once it has applied the source template.
        /// </summary>
        private AlwaysOverwriteTemplateField mOverwriteTemplateField;
        /// <summary>
        /// Set by ExcludeFields when the source field name is in the excluded list.
        /// AssignServerDefaults reads it once, applies the template of the current source type and
        /// clears it again.
        /// </summary>
        private bool mApplyTemplateOnSave;
        /// <summary>
        /// Audit loaded by UpdateAffectedAudit inside the save transaction when closing or
        /// reopening this incident changes whether that audit's findings are complete.
        /// </summary>
        private AffectedAudit mAffectedAudit;
        /// <summary>
        /// ID of the audit this incident is a finding of, -1 when it is not linked to one.
        /// DoModifyUpdate and PublishDeletedEvent only do their audit work when this is not -1.
        /// </summary>
        private int mAuditID;
        private string mAuditTitle;
        /// <summary>
        /// Audit status as read by Fetch. It has no setter and is not among the saved parameters.
        /// </summary>
        private int mAuditStatus;
        private string mAuditNumber;
        /// <summary>
        /// Each person, customer, supplier or scope ID below pairs with a name, path or description
        /// string. Only the IDs reach GetParametersCollection; the strings come from Fetch,
        /// ApplyAdditionalInfo or the Set... helpers and are for display.
        /// </summary>
        private int mOwnerPersonID;
        private string mOwnerPersonName;
        private int mRecordedByPersonID;
        private string mRecordedByPersonName;
        private int mRaisingPersonID;
        private string mRaisingPersonName;
        /// <summary>
        /// -1 means an internal person raised the incident (mRaisingPersonID). Any other value
        /// means the raiser is contact mRaisingContactID of this customer, and Fetch, RaisedBy and
        /// GetParametersCollection all switch on this value.
        /// </summary>
        private int mRaisingCustomerID;
        private string mRaisingCustomerPath;
        private int mRaisingContactID;
        private string mRaisingContactName;
        /// <summary>
        /// Supplier and department are kept mutually exclusive by their setters: setting the
        /// supplier clears the department, and setting the department clears the supplier and the
        /// raised-against person.
        /// </summary>
        private int mRaisedAgainstSupplierID;
        private string mRaisedAgainstSupplierPath;
        private int mRaisedAgainstRevisionID;
        private string mRaisedAgainstRevisionTitle;
        private int mRaisedAgainstDepartmentID;
        private string mRaisedAgainstDepartmentPath;
        private int mRaisedAgainstAreaOfStandardID;
        private string mRaisedAgainstAreaOfStandardPath;
        private int mRaisedAgainstPersonID;
        private string mRaisedAgainstPersonName;
        private int mRaisedAgainstProcessID;
        private string mRaisedAgainstProcessDescription;
        private int mRaisedAgainstProductServiceID;
        private string mRaisedAgainstProductServiceDescription;
        /// <summary>
        /// Incident number. When it is blank at rule-check time, IsNumberDuplicate fills it through
        /// GenerateNumber; FriendlyName returns it.
        /// </summary>
        private string mNumber;
        /// <summary>
        /// The dates are SmartDates created as empty with emptyIsMin set to true. The string
        /// properties expose their Text and the ...DateTime properties expose their Date.
        /// </summary>
        private SmartDate mRaisedDate;
        private SmartDate mTargetDate;
        private SmartDate mClosedDate;
        /// <summary>
        /// Together with mClosedDate and mStatusID this decides Closed: all three must show a
        /// closed incident.
        /// </summary>
        private int mClosedByPersonID;
        private string mClosedByPersonName;
        private string mDetails;
        private int mCurrencyID;
        private string mCurrencyName;
        private string mCurrencySymbol;
        /// <summary>
        /// Five cost values plus a total, all saved as given. TotalCost is not computed from Cost1
        /// to Cost5 here.
        /// </summary>
        private decimal mCost1;
        private decimal mCost2;
        private decimal mCost3;
        private decimal mCost4;
        private decimal mCost5;
        private decimal mTotalCost;
        /// <summary>
        /// Duration unit; AssignClientDefaults sets it to DurationUnit.Days while it is still -1.
        /// </summary>
        private int mDurationUnitID;
        private string mDurationUnitName;
        private int mRootCauseID;
        private string mRootCausePath;
        private int mResolutionID;
        private string mResolutionPath;
        /// <summary>
        /// Status ID, compared against SystemIncidentStatus.Closed and Open by Closed, the rule
        /// checks, ApplyAdditionalInfo and DoModifyUpdate.
        /// </summary>
        private int mStatusID;
        private string mStatusName;
        private int mSeverityID;
        private string mSeverityName;
        private int mFaultCategoryID;
        private string mFaultCategoryPath;
        private string mKeywords;
        private int mUserDefinedField1ID;
        private string mUserDefinedField1Path;
        private int mUserDefinedField2ID;
        private string mUserDefinedField2Path;
        /// <summary>
        /// User defined fields 3 and 4 are dates and use the same SmartDate handling as the raised,
        /// target and closed dates.
        /// </summary>
        private SmartDate mUserDefinedField3;
        private SmartDate mUserDefinedField4;
        private int mUserDefinedField5PersonID;
        private string mUserDefinedField5PersonName;
        private int mUserDefinedField6PersonID;
        private string mUserDefinedField6PersonName;
        private string mUserDefinedField7;
        private string mUserDefinedField8;
        /// <summary>
        /// Person who created the record. AssignServerDefaults sets it once to the current user,
        /// and GetParametersCollection sends it only for an insert.
        /// </summary>
        private int mCreatedByPersonID;
        /// <summary>
        /// Number of signatures. FetchUsingColumnNames reads it from the "SignatureCount" column,
        /// CopyValuesTo copies it, and AlwaysCopyTo compares it between two instances.
        /// </summary>
        private int mSignatureCount;
        private int mRaisedFromAuditQuestionID;
        private string mRaisedFromAuditQuestionText;
        private int mIncidentTemplateID;
        /// <summary>
        /// Name of a property on this class. On the first save DoBeforeUpdate sets that property to
        /// the parent's ID through reflection; while the name is empty nothing happens.
        /// </summary>
        private string mParentIDField;
        private bool mSaveAsChild;
        /// <summary>
        /// Set during a modify by UpdateAffectedAudit when closing this incident completed its
        /// audit's findings; DoModifyUpdate first puts it back to false.
        /// </summary>
        private bool mLastFindingClosed;
        /// <summary>
        /// Added to the counter value by GenerateNumber while IsNumberDuplicate searches for a free
        /// number. IsNumberDuplicate resets it to 0 on every call, and it is marked NonSerialized,
        /// so it does not go with the object when it is serialized.
        /// </summary>
        [NonSerialized]
        private int mNumberOffset;
        /// <summary>
        /// Link to a stage of an occurrence incident. ApplyAdditionalInfo sets it from an
        /// "OccurrenceIncidentStageID" entry, and FetchChildren sets it when the occurrences
        /// feature is enabled. While it is null the Occurrence... properties return -1 or an empty
        /// string, and no IncidentNonConformance events are queued.
        /// </summary>
        private NonConformanceOccurrenceIncidentStage mNonConformanceIncidentStage;

        /// <summary>
        /// Child collections. The constructor creates them empty, and FetchChildren either loads
        /// them or sets them to null. Null means "not loaded": each property getter loads its
        /// collection on first use, and DoUpdateChildCollections skips a null one.
        /// </summary>
        [AutoDispose, AutoObserve]
        private IncidentStagesCollection mIncidentStagesCollection;
        [AutoDispose, AutoObserve]
        private IncidentAttachmentsCollection mIncidentAttachmentsCollection;
        [AutoDispose, AutoObserve]
        private BatchesCollection mBatchesCollection;
        [AutoDispose, AutoObserve]
        private IncidentNotesCollection mIncidentNotesCollection;
        [AutoDispose, AutoObserve]
        private IncidentEquipmentItemsCollection mIncidentEquipmentItemsCollection;
        [AutoDispose, AutoObserve]
        private IncidentRelatedStandardsCollection mIncidentRelatedStandardsCollection;

        /// <summary>
        /// Change details kept for this incident; the constructor creates the list and the Changes
        /// property exposes it.
        /// </summary>
        private IncidentChanageDetailList mChanges;                

        /// <summary>
        /// These names serve at once as MarkDirtyNotify property names, SystemKeyField targets,
        /// reader column names and the keys ExcludeFields looks for, so changing one changes all of
        /// those uses.
        /// </summary>
        const string OwnerFieldName = "OwnerPersonID";
        private const string TargetDateFieldName = "TargetDate";
        const string Source = "IncidentSourceTypeID";
        // The channel and event names this incident publishes on save and delete (see Update, PublishDeletedEvent).
        public const string EventChannelName = "Incident";
        public const string DeletedEventName = "Deleted";
        public const string UpdatedEventName = "Updated";

        /// <summary>
        /// Cached calculated values, each valid only while its ...IsValid flag is true.
        /// GetCommandUpdateLogic fills all three from the server, the getters compute them from the
        /// loaded collections, and ResetCalculatedValues marks all three as invalid.
        /// </summary>
        private bool mCanCloseIncident;
        private bool mCanCloseIsValid;
        private int mStagesCount;
        private bool mStagesCountIsValid;
        private int mBatchesCount;
        private bool mBatchesCountIsValid;

        #endregion // Business Methods

        #region Constructor
        private Incident()
        {
            // Every ID starts at -1 and every string at empty, because the rest of the class
            // treats exactly these values as "not set".
            mIncidentSourceTypeID = -1;
            mIncidentSourceTypePath = string.Empty;
            mAuditID = -1;
            mAuditTitle = string.Empty;
            mAuditStatus = -1;
            mAuditNumber = string.Empty;
            mOwnerPersonID = -1;
            mOwnerPersonName = string.Empty;
            mRecordedByPersonID = -1;
            mRecordedByPersonName = string.Empty;
            mRaisingPersonID = -1;
            mRaisingPersonName = string.Empty;
            mRaisingCustomerID = -1;
            mRaisingCustomerPath = string.Empty;
            mRaisingContactID = -1;
            mRaisingContactName = string.Empty;
            mRaisedAgainstSupplierID = -1;
            mRaisedAgainstSupplierPath = string.Empty;
            mRaisedAgainstRevisionID = -1;
            mRaisedAgainstRevisionTitle = string.Empty;
            mRaisedAgainstDepartmentID = -1;
            mRaisedAgainstDepartmentPath = string.Empty;
            mRaisedAgainstAreaOfStandardID = -1;
            mRaisedAgainstAreaOfStandardPath = string.Empty;
            mRaisedAgainstPersonID = -1;
            mRaisedAgainstPersonName = string.Empty;
            mRaisedAgainstProcessID = -1;
            mRaisedAgainstProcessDescription = string.Empty;
            mRaisedAgainstProductServiceID = -1;
            mRaisedAgainstProductServiceDescription = string.Empty;
            mNumber = string.Empty;
            // Dates start empty with emptyIsMin true; AssignClientDefaults below then gives the
            // raised date a value.
            mRaisedDate = new CSLA.SmartDate(true);
            mTargetDate = new CSLA.SmartDate(true);
            mClosedDate = new CSLA.SmartDate(true);
            mClosedByPersonID = -1;
            mClosedByPersonName = string.Empty;
            mDetails = string.Empty;
            mCurrencyID = -1;
            mCurrencyName = string.Empty;
            mCurrencySymbol = string.Empty;
            mCost1 = 0.00m;
            mCost2 = 0.00m;
            mCost3 = 0.00m;
            mCost4 = 0.00m;
            mCost5 = 0.00m;
            mTotalCost = 0.00m;
            mDurationUnitID = -1;
            mDurationUnitName = string.Empty;
            mRootCauseID = -1;
            mRootCausePath = string.Empty;
            mResolutionID = -1;
            mResolutionPath = string.Empty;
            mStatusID = -1;
            mStatusName = string.Empty;
            mSeverityID = -1;
            mSeverityName = string.Empty;
            mFaultCategoryID = -1;
            mFaultCategoryPath = string.Empty;
            mKeywords = string.Empty;
            mUserDefinedField1ID = -1;
            mUserDefinedField1Path = string.Empty;
            mUserDefinedField2ID = -1;
            mUserDefinedField2Path = string.Empty;
            mUserDefinedField3 = new CSLA.SmartDate(true);
            mUserDefinedField4 = new CSLA.SmartDate(true);
            mUserDefinedField5PersonID = -1;
            mUserDefinedField5PersonName = string.Empty;
            mUserDefinedField6PersonID = -1;
            mUserDefinedField6PersonName = string.Empty;
            mUserDefinedField7 = string.Empty;
            mUserDefinedField8 = string.Empty;
            mCreatedByPersonID = -1;
            mRaisedFromAuditQuestionID = -1;
            mRaisedFromAuditQuestionText = string.Empty;
            mIncidentTemplateID = -2;
            mParentIDField = string.Empty;
            // A brand-new incident starts with empty, non-null child collections, so it counts as
            // FullyLoaded, and its children are saved without a database load. Fetch later
            // replaces them or sets them to null.
            mIncidentStagesCollection = IncidentStagesCollection.NewIncidentStagesCollection();
            mIncidentAttachmentsCollection = IncidentAttachmentsCollection.NewIncidentAttachmentsCollection();
            mBatchesCollection = BatchesCollection.NewBatchesCollection();
            mIncidentNotesCollection = IncidentNotesCollection.NewIncidentNotesCollection();
            mIncidentEquipmentItemsCollection = IncidentEquipmentItemsCollection.NewIncidentEquipmentItemsCollection();
            mIncidentRelatedStandardsCollection = IncidentRelatedStandardsCollection.NewIncidentRelatedStandardsCollection();
            mChanges = new IncidentChanageDetailList();

            // Register with observer pattern
            RegisterToObjects();
            // Must run after the assignments above, because each default is only written while its
            // field still holds -1 or is empty.
            AssignClientDefaults();
        }

        //this constructor is used in the factory methods NewIncident()
        private Incident(int ID) : this()
        {
            // Used by the NewIncident factories and the copy constructor; the parameterless
            // constructor has already set every default before the ID is assigned.
            SetID(ID);
        }
        #endregion // Constructor

        /// <summary>
        /// List of changes for this side
        /// </summary>
        public IncidentChanageDetailList Changes
        {
            // List of change details for this incident; it exists from construction on, so it is
            // never null.
            get { return mChanges; }
        }

        /// <summary>
        /// Gets and sets the Incident Source Type primary scope item value
        /// </summary>
        public int IncidentSourceTypeID
        {
            get
            {                
                return mIncidentSourceTypeID;
            }
            set
            {
                // Same pattern as all setters here: only a real change updates the field and calls
                // MarkDirtyNotify. Assigning the current value again keeps the object clean and
                // raises no notification.
                if (value != mIncidentSourceTypeID)
                {                    
                    mIncidentSourceTypeID = value;
                    // Notifies under the Source constant, the same name used as the column name
                    // and the ExcludeFields key.
                    MarkDirtyNotify(Source, mIncidentSourceTypeID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the fully qualified path of the parent <see cref="OblaVo.Bacchus.BusinessObjects.Incidents.IncidentSourceType"/> of the <see cref="Incident"/>
        /// </summary>
        [SystemKeyField(Source), Visibility(VisibilityTargets.ClientSide)]
        public string IncidentSourceTypePath
        {
            get
            {
                return mIncidentSourceTypePath;
            }
        }

        /// <summary>
        /// Sets the source type of a <see cref="Incident" /> to the supplied <see cref="IReferenceItem" />.
        /// </summary>
        /// <param name="sourceType"></param>
        public void SetIncidentSourceType(IReferenceItem sourceType)
        {
            // The ID goes through the property, so a change marks the object dirty. The path is
            // written straight into the field because it is display text only. A null item throws
            // when its ID is read.
            this.IncidentSourceTypeID = sourceType.ID;
            mIncidentSourceTypePath = sourceType.FullName;
        }

        /// <summary>
        /// Determines whether this <see cref="Incident" /> should be saved in the database as a child if it is the current incident.
        /// </summary>
        public bool SaveAsChild
        {
            // Read-only here; no code in this class assigns mSaveAsChild.
            get { return mSaveAsChild; }
        }
        /// <summary>
        /// Gets and sets the Audit ID for an Audit Finding Incident, else -1
        /// </summary>
        public int AuditID
        {
            get
            {
                return mAuditID;
            }
            set
            {
                if (value != mAuditID)
                {
                    mAuditID = value;
                    MarkDirtyNotify("AuditID", mAuditID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Template ID of the incident. The constructor starts it at -2, and the setter marks the
        /// object dirty on a change; GetParametersCollection does not send it.
        /// </summary>
        public int IncidentTemplateID
        {
            get { return mIncidentTemplateID; }
            set
            {
                if (value != mIncidentTemplateID)
                {
                    mIncidentTemplateID = value;
                    MarkDirtyNotify("IncidentTemplateID", mIncidentTemplateID, String.Empty);
                }
            }

        }
        /// <summary>
        /// Gets the read only Audit Title field
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("AuditID")]
        public string AuditTitle
        {
            get 
            {
                // With no audit number only the title is shown; otherwise number and title are
                // joined, e.g. number "A7" and title "Stores" give "A7 - Stores".
                if (string.IsNullOrEmpty(mAuditNumber))
                {
                    return mAuditTitle;
                }
                else
                {
                    return string.Format("{0} - {1}", mAuditNumber, mAuditTitle);
                }
            }
        }

        /// <summary>
        /// Gets the read only Audit Status field
        /// </summary>
        public int AuditStatus
        {
            // Audit status as loaded; there is no setter.
            get { return mAuditStatus; }
        }

        /// <summary>
        /// Gets and sets the Incient Owner Person ID value
        /// </summary>
        public int OwnerPersonID
        {
            get
            {
                return mOwnerPersonID;
            }
            set
            {
                if (value != mOwnerPersonID)
                {
                    mOwnerPersonID = value;
                    // Notifies under OwnerFieldName, which ExcludeFields also looks for when
                    // deciding whether the owner is always overwritten by a template.
                    MarkDirtyNotify(OwnerFieldName, mOwnerPersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient Owner Person Name 
        /// </summary>
        [ActionSubType((int) MessageGeneratorEntryClasses.NominatedPerson)]
        [SystemKeyField(OwnerFieldName), Visibility(VisibilityTargets.ClientSide)]
        public string OwnerPersonName
        {
            get 
            {
                return mOwnerPersonName;
            }
            set
            {
                // Name setters here only store the display text; they neither mark the object
                // dirty nor change the matching ID.
                mOwnerPersonName = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Recorded By Person ID value
        /// </summary>
        public int RecordedByPersonID
        {
            get
            {
                return mRecordedByPersonID;
            }
            set
            {
                if (value != mRecordedByPersonID)
                {
                    mRecordedByPersonID = value;
                    MarkDirtyNotify("RecordedByPersonID", mRecordedByPersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient Recorded By Name value
        /// </summary>
        [SystemKeyField("RecordedByPersonID"), Visibility(VisibilityTargets.ClientSide)]
        public string RecordedByPersonName
        {
            get 
            {
                return mRecordedByPersonName;
            }
        }

        /// <summary>
        /// Gets and sets the Incient RaisingPerson ID value
        /// </summary>
        public int RaisingPersonID
        {
            get
            {
                return mRaisingPersonID;
            }
            set
            {
                if (value != mRaisingPersonID)
                {
                    mRaisingPersonID = value;
                    MarkDirtyNotify("RaisingPersonID", mRaisingPersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient RaisingPerson Name 
        /// </summary>
        [SystemKeyField("RaisingPersonID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisingPersonName
        {
            get
            {
                return mRaisingPersonName;
            }
            set
            {
                mRaisingPersonName = value;
            }
        }

        /// <summary>
        /// Customer that raised the incident, -1 for an internal raiser. A value other than -1
        /// makes RaisedBy, RaisingName and the save use the contact ID instead of the raising
        /// person ID.
        /// </summary>
        public int RaisingCustomerID
        {
            get
            {
                return mRaisingCustomerID;
            }
            set
            {
                if (value != mRaisingCustomerID)
                {
                    mRaisingCustomerID = value;
                    MarkDirtyNotify("RaisingCustomerID", mRaisingCustomerID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raising Customer Address 
        /// </summary>
        public string RaisingCustomerAddress { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raising Customer City 
        /// </summary>
        public string RaisingCustomerCity { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raising Customer County 
        /// </summary>
        public string RaisingCustomerCounty { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raising Customer Post Code 
        /// </summary>
        public string RaisingCustomerPostCode { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raising Customer Country 
        /// </summary>
        public string RaisingCustomerCountry { get; set; }

        /// <summary>
        /// Customer display path; ApplyAdditionalInfo sets it through this setter from a
        /// "RaisingCustomerPath" entry.
        /// </summary>
        [SystemKeyField("RaisingCustomerID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisingCustomerPath
        {
            get
            {
                return mRaisingCustomerPath;
            }
            set
            {
                mRaisingCustomerPath = value;
            }
        }

        /// <summary>
        /// Gets and sets the extrenal Raising Contact ID
        /// </summary>
        public int RaisingContactID
        {
            get
            {
                return mRaisingContactID;
            }
            set
            {
                if (value != mRaisingContactID)
                {
                    mRaisingContactID = value;
                    // Contact of the raising customer; when the customer ID is not -1 the save
                    // sends this value as @RaisingPersonID.
                    MarkDirtyNotify("RaisingContactID", mRaisingContactID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the external RaisingPerson Name 
        /// </summary>
        [SystemKeyField("RaisingContactID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisingContactName
        {
            get
            {
                return mRaisingContactName;
            }
        }

        /// <summary>
        /// Gets the Incient Raising Name value
        /// </summary>
        public string RaisingName
        {
            get
            {
                // Without a customer the internal raising person's name is shown. With a customer,
                // the result is "customer path (contact name)" when mRaisingPersonID is above -1,
                // and the bare customer path otherwise.
                if (mRaisingCustomerID == -1)
                {
                    return this.mRaisingPersonName;
                }
                else
                {
                    if (mRaisingPersonID > -1)
                    {
                        return string.Format("{0} ({1})", mRaisingCustomerPath, mRaisingContactName);
                    }
                    else
                    {
                        return mRaisingCustomerPath;
                    }
                }
            }
        }

        public string RaisingPersonOrCustomer
        {
            get
            {
                // Same value as RaisingName under another property name.
                return RaisingName;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier ID value
        /// </summary>
        public int RaisedAgainstSupplierID
        {
            get
            {
                return mRaisedAgainstSupplierID;
            }
            set
            {
                if (value != mRaisedAgainstSupplierID)
                {
                    mRaisedAgainstSupplierID = value;
                    // Choosing a supplier clears the department ID and path directly in the
                    // fields, so RaisedAgainstName and RaisedAgainst switch to the supplier and no
                    // separate department notification is raised.
                    mRaisedAgainstDepartmentPath = string.Empty;
                    mRaisedAgainstDepartmentID = -1;
                    MarkDirtyNotify("RaisedAgainstSupplierID", mRaisedAgainstSupplierID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier Address
        /// </summary>
        public string RaisedAgainstSupplierAddress { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier City
        /// </summary>
        public string RaisedAgainstSupplierCity { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier County
        /// </summary>
        public string RaisedAgainstSupplierCounty { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier PostCode
        /// </summary>
        public string RaisedAgainstSupplierPostCode { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier Country
        /// </summary>
        public string RaisedAgainstSupplierCountry { get; set; }

        /// <summary>
        /// Gets and sets the Incient Raised Against Supplier Name 
        /// </summary>
        [SystemKeyField("RaisedAgainstSupplierID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstSupplierPath
        {
            get
            {
                return mRaisedAgainstSupplierPath;
            }
            set
            {
                mRaisedAgainstSupplierPath = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Agains Revision ID value
        /// </summary>
        public int RaisedAgainstRevisionID
        {
            get
            {
                return mRaisedAgainstRevisionID;
            }
            set
            {
                if (value != mRaisedAgainstRevisionID)
                {
                    mRaisedAgainstRevisionID = value;
                    // Same field as AssociatedDocumentID; the two properties differ only in the
                    // name they notify under.
                    MarkDirtyNotify("RaisedAgainstRevisionID", mRaisedAgainstRevisionID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient Raised Against Revision Title
        /// </summary>
        [SystemKeyField("RaisedAgainstRevisionID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstRevisionTitle
        {
            get
            {
                return mRaisedAgainstRevisionTitle;
            }
            set
            {
                if (value != mRaisedAgainstRevisionTitle)
                {
                    mRaisedAgainstRevisionTitle = value;
                    // Unlike the other title and path properties, this one marks the object dirty,
                    // although the title is not among the saved parameters.
                    MarkDirtyNotify("RaisedAgainstRevisionTitle", mRaisedAgainstRevisionTitle, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Department ID value
        /// </summary>
        public int RaisedAgainstDepartmentID
        {
            get
            {
                return mRaisedAgainstDepartmentID;
            }
            set
            {
                if (value != mRaisedAgainstDepartmentID)
                {
                    mRaisedAgainstDepartmentID = value;
                    // Choosing a department clears the supplier, its path and the raised-against
                    // person directly in the fields, which keeps supplier and department mutually
                    // exclusive.
                    mRaisedAgainstSupplierID = -1;
                    mRaisedAgainstSupplierPath = string.Empty;
                    mRaisedAgainstPersonID = -1;
                    MarkDirtyNotify("RaisedAgainstDepartmentID", mRaisedAgainstDepartmentID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Department Path
        /// </summary>
        [SystemKeyField("RaisedAgainstDepartmentID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstDepartmentPath
        {
            get
            {
                return mRaisedAgainstDepartmentPath;
            }
            set
            {
                mRaisedAgainstDepartmentPath = value;
            }
        }

        /// <summary>
        /// Used for XML serializatrion for smart client
        /// </summary>
        public string RaisedAgainst
        {
            get
            {
                // Packs the target into one string: "supplierID;personID" when a supplier is set,
                // otherwise the department ID alone. Supplier 12 with person 7 gives "12;7";
                // department 5 with no supplier gives "5".
                if (this.RaisedAgainstSupplierID > -1)
                {
                    return string.Format("{0};{1}", this.RaisedAgainstSupplierID, this.RaisedAgainstPersonID);
                }
                else
                {
                    return this.RaisedAgainstDepartmentID.ToString();
                }
            }
            set
            {
                // Null is ignored. Two parts set the supplier first and then the person; any other
                // count uses only the first part as the department. A non-numeric part makes
                // Convert.ToInt32 throw a FormatException.
                if (value != null)
                {
                    string[] splits = value.Split(';');
                    if (splits.Length == 2)
                    {
                        // Supplier must be set before the person, because the supplier setter
                        // clears the department and the department setter would also reset the
                        // person.
                        this.RaisedAgainstSupplierID = Convert.ToInt32(splits[0]);
                        this.RaisedAgainstPersonID = Convert.ToInt32(splits[1]);
                    }
                    else
                    {
                        this.RaisedAgainstDepartmentID = Convert.ToInt32(splits[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Used for display in the user interface
        /// </summary>
        public string RaisedAgainstName
        {
            get
            {
                // Shows the supplier path when no department is set, otherwise the department
                // path, matching the supplier/department exclusivity the setters keep.
                if (this.RaisedAgainstDepartmentID == -1)
                {
                    return this.RaisedAgainstSupplierPath;
                }
                else
                {
                    return this.RaisedAgainstDepartmentPath;
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Area Of Standard Primary Scope ID value
        /// </summary>
        public int RaisedAgainstAreaOfStandardID
        {
            get
            {
                return mRaisedAgainstAreaOfStandardID;
            }
            set
            {
                if (value != mRaisedAgainstAreaOfStandardID)
                {
                    mRaisedAgainstAreaOfStandardID = value;
                    // Area-of-standard ID; ApplyAdditionalInfo can also set this field directly
                    // from two different keys.
                    MarkDirtyNotify("RaisedAgainstAreaOfStandardID", mRaisedAgainstAreaOfStandardID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Area Of Standard Primary Scope Description 
        /// </summary>
        [SystemKeyField("RaisedAgainstAreaOfStandardID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstAreaOfStandardPath
        {
            get
            {
                return mRaisedAgainstAreaOfStandardPath;
            }
            set
            {
                mRaisedAgainstAreaOfStandardPath = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Person ID value
        /// </summary>
        public int RaisedAgainstPersonID
        {
            get
            {
                return mRaisedAgainstPersonID;
            }
            set
            {
                if (value != mRaisedAgainstPersonID)
                {
                    mRaisedAgainstPersonID = value;
                    MarkDirtyNotify("mRaisedAgainstPersonID", mRaisedAgainstPersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Person Name 
        /// </summary>
        [SystemKeyField("RaisedAgainstPersonID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstPersonName
        {
            get
            {
                // Read-only name of the person the incident is raised against, filled by Fetch and
                // CopyValuesTo.
                return mRaisedAgainstPersonName;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Process Primary Scope ID value
        /// </summary>
        public int RaisedAgainstProcessID
        {
            get
            {
                return mRaisedAgainstProcessID;
            }
            set
            {
                if (value != mRaisedAgainstProcessID)
                {
                    mRaisedAgainstProcessID = value;
                    MarkDirtyNotify("RaisedAgainstProcessID", mRaisedAgainstProcessID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Process Primary Scope Description 
        /// </summary>
        [SystemKeyField("RaisedAgainstProcessID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstProcessDescription
        {
            get
            {
                return mRaisedAgainstProcessDescription;
            }
            set
            {
                mRaisedAgainstProcessDescription = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Product Or Service Primary Scope ID value
        /// </summary>
        public int RaisedAgainstProductServiceID
        {
            get
            {
                return mRaisedAgainstProductServiceID;
            }
            set
            {
                if (value != mRaisedAgainstProductServiceID)
                {
                    mRaisedAgainstProductServiceID = value;
                    MarkDirtyNotify("RaisedAgainstProductServiceID", mRaisedAgainstProductServiceID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Against Product Or Service Description ID value
        /// </summary>
        [SystemKeyField("RaisedAgainstProductServiceID"), Visibility(VisibilityTargets.ClientSide)]
        public string RaisedAgainstProductServiceDescription
        {
            get
            {
                return mRaisedAgainstProductServiceDescription;
            }
            set
            {
                // Description is display text only; the save sends just
                // RaisedAgainstProductServiceID.
                mRaisedAgainstProductServiceDescription = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Number value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public string Number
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
                    // Number changes are notified; when the number is still blank at rule-check
                    // time, IsNumberDuplicate generates one.
                    MarkDirtyNotify("Number", mNumber, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Date value
        /// </summary>
        public string RaisedDate
        {
            get
            {
                // DateFormat.ApplyFormat is called on each read, before Text is returned, so the
                // text follows the current date format setting.
                DateFormat.ApplyFormat(mRaisedDate);
                return mRaisedDate.Text;
            }
            set
            {
                // The compare is on Text, so a different spelling of the same date still counts as
                // a change and marks the object dirty.
                if (value != mRaisedDate.Text)
                {
                    mRaisedDate.Text = value;
                    MarkDirtyNotify("RaisedDate", mRaisedDate, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Raised Date value
        /// </summary>
        [ActionSubType((int) MessageGeneratorEntryClasses.RaisedDate)]
        [Visibility(VisibilityTargets.ClientSide)]
        public DateTime RaisedDateTime
        {
            get
            {
                // Returns the SmartDate's Date, which for an empty date created with emptyIsMin
                // true is DateTime.MinValue.
                return mRaisedDate.Date;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Target Date value
        /// </summary>
        public string TargetDate
        {
            get
            {
                DateFormat.ApplyFormat(mTargetDate);
                return mTargetDate.Text;
            }
            set
            {
                if (value != mTargetDate.Text)
                {
                    mTargetDate.Text = value;
                    // Uses TargetDateFieldName, the name that ExcludeFields also checks when
                    // deciding whether a template always overwrites the target date.
                    MarkDirtyNotify(TargetDateFieldName, mTargetDate, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Target Date value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public DateTime TargetDateTime
        {
            get
            {
                // Target date as a DateTime; IsOverdue checks the SmartDate's emptiness itself
                // before comparing.
                return mTargetDate.Date;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Closed Date value
        /// </summary>
        public string ClosedDate
        {
            get
            {
                DateFormat.ApplyFormat(mClosedDate);
                return mClosedDate.Text;
            }
            set
            {
                if (value != mClosedDate.Text)
                {
                    mClosedDate.Text = value;
                    // Setting a closed date alone does not close the incident; Closed also needs a
                    // closing person and the Closed status, and CheckSimpleRules reports whichever
                    // part is missing.
                    MarkDirtyNotify("ClosedDate", mClosedDate, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Closed Date value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public DateTime ClosedDateTime
        {
            get
            {
                return mClosedDate.Date;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Closed By Person ID value
        /// </summary>
        public int ClosedByPersonID
        {
            get
            {
                return mClosedByPersonID;
            }
            set
            {
                if (value != mClosedByPersonID)
                {
                    mClosedByPersonID = value;
                    // One of the three conditions for Closed; CheckSimpleRules raises
                    // NoClosingPerson when a closed date or closed status exists without it.
                    MarkDirtyNotify("ClosedByPersonID", mClosedByPersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient Closed By Person Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("ClosedByPersonID")]
        public string ClosedByPersonName
        {
            get
            {
                return mClosedByPersonName;
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public string Details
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
                    MarkDirtyNotify("Details", mDetails, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Currency ID value
        /// </summary>
        public int CurrencyID
        {
            get
            {
                return mCurrencyID;
            }
            // Currency of the cost fields; the symbol used by the Cost...String properties comes
            // separately from CurrencySymbol.
            set
            {
                if (value != mCurrencyID)
                {
                    mCurrencyID = value;
                    MarkDirtyNotify("CurrencyID", mCurrencyID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Currency Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("CurrencyID")]
        public string CurrencyName
        {
            get
            {
                return mCurrencyName;
            }
            set
            {
                mCurrencyName = value;
            }
        }

        /// <summary>
        /// Gets the Incient Currency Symbol 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public string CurrencySymbol
        {
            get
            {
                return mCurrencySymbol;
            }
            set
            {
                // The Cost...String properties call Trim on this value, so it must not be set to
                // null.
                mCurrencySymbol = value;
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal Cost1
        {
            get
            {
                return mCost1;
            }
            set
            {
                if (value != mCost1)
                {
                    mCost1 = value;
                    MarkDirtyNotify("Cost1", mCost1, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cost1 formatted for XML serialization
        /// </summary>
        public string Cost1String
        {
            get
            {
                // Trimmed currency symbol followed by the cost with the "n2" format of the current
                // culture, e.g. symbol "$" and 1234.5 give "$1,234.50" in an English (US) culture.
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), Cost1);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal Cost2
        {
            get
            {
                return mCost2;
            }
            set
            {
                if (value != mCost2)
                {
                    mCost2 = value;
                    MarkDirtyNotify("Cost2", mCost2, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cost2 formatted for XML serialization
        /// </summary>
        public string Cost2String
        {
            get
            {
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), Cost2);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal Cost3
        {
            get
            {
                return mCost3;
            }
            set
            {
                if (value != mCost3)
                {
                    mCost3 = value;
                    MarkDirtyNotify("Cost3", mCost3, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cost3 formatted for XML serialization
        /// </summary>
        public string Cost3String
        {
            get
            {
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), Cost3);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal Cost4
        {
            get
            {
                return mCost4;
            }
            set
            {
                if (value != mCost4)
                {
                    mCost4 = value;
                    MarkDirtyNotify("Cost4", mCost4, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cost4 formatted for XML serialization
        /// </summary>
        public string Cost4String
        {
            get
            {
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), Cost4);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal Cost5
        {
            get
            {
                return mCost5;
            }
            set
            {
                if (value != mCost5)
                {
                    mCost5 = value;
                    MarkDirtyNotify("Cost5", mCost5, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Cost5 formatted for XML serialization
        /// </summary>
        public string Cost5String
        {
            get
            {
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), Cost5);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public decimal TotalCost
        {
            get
            {
                return mTotalCost;
            }
            set
            {
                if (value != mTotalCost)
                {
                    mTotalCost = value;
                    // Total cost is set and saved independently of Cost1 to Cost5.
                    MarkDirtyNotify("TotalCost", mTotalCost, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the TotalCost formatted for XML serialization
        /// </summary>
        public string TotalCostString
        {
            get
            {
                return string.Format("{0}{1:n2}", CurrencySymbol.Trim(), TotalCost);
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int Time1
        {
            get
            {
                return mTime1;
            }
            set
            {
                if (value != mTime1)
                {
                    mTime1 = value;
                    MarkDirtyNotify("Time1", mTime1, String.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int Time2
        {
            get
            {
                return mTime2;
            }
            set
            {
                if (value != mTime2)
                {
                    mTime2 = value;
                    MarkDirtyNotify("Time2", mTime2, String.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int Time3
        {
            get
            {
                return mTime3;
            }
            set
            {
                if (value != mTime3)
                {
                    mTime3 = value;
                    MarkDirtyNotify("Time3", mTime3, String.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int Time4
        {
            get
            {
                return mTime4;
            }
            set
            {
                if (value != mTime4)
                {
                    mTime4 = value;
                    MarkDirtyNotify("Time4", mTime4, String.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int Time5
        {
            get
            {
                return mTime5;
            }
            set
            {
                if (value != mTime5)
                {
                    mTime5 = value;
                    MarkDirtyNotify("Time5", mTime5, String.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public int TotalTime
        {
            get
            {
                return mTotalTime;
            }
            set
            {
                if (value != mTotalTime)
                {
                    mTotalTime = value;
                    // Total time is set and saved independently of Time1 to Time5.
                    MarkDirtyNotify("TotalTime", mTotalTime, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Duration Unit ID value
        /// </summary>
        public int DurationUnitID
        {
            get
            {
                return mDurationUnitID;
            }
            set
            {
                if (value != mDurationUnitID)
                {
                    mDurationUnitID = value;
                    // Duration unit for the time fields; AssignClientDefaults supplies Days when
                    // it is -1.
                    MarkDirtyNotify("DurationUnitID", mDurationUnitID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Duration Unit Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("DurationUnitID")]
        public string DurationUnitName
        {
            get
            {
                return mDurationUnitName;
            }
            set
            {
                mDurationUnitName = value;
            }
        }
        public int RootCauseID
        {
            get
            {
                return mRootCauseID;
            }
            set
            {
                if (value != mRootCauseID)
                {
                    mRootCauseID = value;
                    // Root cause ID; the matching RootCausePath has no setter and is only
                    // refreshed by Fetch or CopyValuesTo.
                    MarkDirtyNotify("RootCauseID", mRootCauseID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient RootCausePath
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("RootCauseID")]
        public string RootCausePath
        {
            get
            {
                return mRootCausePath;
            }
        }

        public int ResolutionID
        {
            get
            {
                return mResolutionID;
            }
            set
            {
                if (value != mResolutionID)
                {
                    mResolutionID = value;
                    MarkDirtyNotify("ResolutionID", mResolutionID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Incient ResolutionPath
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("ResolutionID")]
        public string ResolutionPath
        {
            get
            {
                return mResolutionPath;
            }
        }

        /// <summary>
        /// Gets and sets the Incient Status ID value
        /// </summary>
        [ActionSubType((int) MessageGeneratorEntryClasses.Status)]
        public int StatusID
        {
            get
            {
                return mStatusID;
            }
            set
            {
                if (value != mStatusID)
                {
                    mStatusID = value;
                    // Status drives Closed, the closing rules, audit completion in DoModifyUpdate
                    // and the audit log subtypes, so a change here can affect the linked audit on
                    // the next save.
                    MarkDirtyNotify("StatusID", mStatusID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient Status Name 
        /// </summary>
        [ActionSubType((int) MessageGeneratorEntryClasses.Status)]
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("StatusID")]
        public string StatusName
        {
            get
            {
                return mStatusName;
            }
            set
            {
                // Setting the name does not change StatusID.
                mStatusName = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incident Severity ID
        /// </summary>
        [ActionSubType((int)MessageGeneratorEntryClasses.Severity)]
        public int SeverityID
        {
            get
            {
                return mSeverityID;
            }
            set
            {
                if (value != mSeverityID)
                {
                    mSeverityID = value;
                    // Severity ID; ApplyAdditionalInfo also sets it through this setter, so that
                    // path marks the object dirty.
                    MarkDirtyNotify("SeverityID", mSeverityID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident Severity Name 
        /// </summary>
        [ActionSubType((int)MessageGeneratorEntryClasses.Severity)]
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("SeverityID")]
        public string SeverityName
        {
            get
            {
                return mSeverityName;
            }
        }

        /// <summary>
        /// Sets the severity of an <see cref="Incident" /> to the supplied <see cref="IReferenceItem" />.
        /// </summary>
        /// <param name="severity"></param>
        public void SetSeverity(IReferenceItem severity)
        {
            // The ID goes through the property for dirty tracking, and the name is copied into the
            // field for display. A null item throws.
            this.SeverityID = severity.ID;
            mSeverityName = severity.Name;
        }

        /// <summary>
        /// Gets and sets the Incident Fault Category ID
        /// </summary>
        public int FaultCategoryID
        {
            get
            {
                return mFaultCategoryID;
            }
            set
            {
                if (value != mFaultCategoryID)
                {
                    mFaultCategoryID = value;
                    MarkDirtyNotify("FaultCategoryID", mFaultCategoryID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident Fault Category Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("FaultCategoryID")]
        public string FaultCategoryPath
        {
            get
            {
                return mFaultCategoryPath;
            }
        }

        /// <summary>
        /// Sets the Fault Category of an <see cref="Incident" /> to the supplied <see cref="IReferenceItem" />.
        /// </summary>
        /// <param name="item"></param>
        public void SetFaultCategory(IReferenceItem item)
        {
            // Same pattern as SetSeverity: the ID is dirty-tracked, and the full name becomes the
            // display path.
            this.FaultCategoryID = item.ID;
            mFaultCategoryPath = item.FullName;
        }

        /// <summary>
        /// Gets and sets the Incident Keywords value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public string Keywords
        {
            get
            {
                return mKeywords;
            }
            set
            {
                if (value != mKeywords)
                {
                    mKeywords = value;
                    // Keywords are trimmed when sent to the database; the stored value here stays
                    // untrimmed.
                    MarkDirtyNotify("Keywords", mKeywords, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 1 ID value
        /// </summary>
        public int UserDefinedField1ID
        {
            get
            {
                return mUserDefinedField1ID;
            }
            set
            {
                if (value != mUserDefinedField1ID)
                {
                    mUserDefinedField1ID = value;
                    MarkDirtyNotify("UserDefinedField1ID", mUserDefinedField1ID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 1 Path 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("UserDefinedField1ID")]
        public string UserDefinedField1Path
        {
            get
            {
                return mUserDefinedField1Path;
            }
            set
            {
                mUserDefinedField1Path = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 2 ID value
        /// </summary>
        public int UserDefinedField2ID
        {
            get
            {
                return mUserDefinedField2ID;
            }
            set
            {
                if (value != mUserDefinedField2ID)
                {
                    mUserDefinedField2ID = value;
                    MarkDirtyNotify("UserDefinedField2ID", mUserDefinedField2ID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient User Defined Field 2 Path 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("UserDefinedField2ID")]
        public string UserDefinedField2Path
        {
            get
            {
                return mUserDefinedField2Path;
            }
            set
            {
                mUserDefinedField2Path = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 3 value
        /// </summary>
        public string UserDefinedField3
        {
            get
            {
                // Formatted through DateFormat.ApplyFormat on each read, like the other date
                // strings.
                DateFormat.ApplyFormat(mUserDefinedField3);
                return mUserDefinedField3.Text;
            }
            set
            {
                if (value != mUserDefinedField3.Text)
                {
                    mUserDefinedField3.Text = value;
                    // Unlike RaisedDate and ClosedDate, this notifies with the date's text, not
                    // the SmartDate.
                    MarkDirtyNotify("UserDefinedField3", mUserDefinedField3.Text, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 3 value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public DateTime UserDefinedField3DateTime
        {
            get
            {
                return mUserDefinedField3.Date;
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 4 value
        /// </summary>
        public string UserDefinedField4
        {
            get
            {
                DateFormat.ApplyFormat(mUserDefinedField4);
                return mUserDefinedField4.Text;
            }
            set
            {
                if (value != mUserDefinedField4.Text)
                {
                    mUserDefinedField4.Text = value;
                    MarkDirtyNotify("UserDefinedField4", mUserDefinedField4.Text, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 4 value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public DateTime UserDefinedField4DateTime
        {
            get
            {
                return mUserDefinedField4.Date;
            }
        }

        /// <summary>
        /// Gets and sets the Incient User Defined Field 5 Person ID value
        /// </summary>
        public int UserDefinedField5PersonID
        {
            get
            {
                return mUserDefinedField5PersonID;
            }
            set
            {
                if (value != mUserDefinedField5PersonID)
                {
                    // Person chosen for user defined field 5; its name property is display only.
                    mUserDefinedField5PersonID = value;
                    MarkDirtyNotify("UserDefinedField5PersonID", mUserDefinedField5PersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient User Defined Field 5 Person Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("UserDefinedField5PersonID")]
        public string UserDefinedField5PersonName
        {
            get
            {
                return mUserDefinedField5PersonName;
            }
            set
            {
                mUserDefinedField5PersonName = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incient User Defined Field 6 Person ID value
        /// </summary>
        public int UserDefinedField6PersonID
        {
            get
            {
                return mUserDefinedField6PersonID;
            }
            set
            {
                if (value != mUserDefinedField6PersonID)
                {
                    mUserDefinedField6PersonID = value;
                    MarkDirtyNotify("UserDefinedField6PersonID", mUserDefinedField6PersonID, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incient User Defined Field 6 Person Name 
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide), SystemKeyField("UserDefinedField6PersonID")]
        public string UserDefinedField6PersonName
        {
            get
            {
                return mUserDefinedField6PersonName;
            }
            set
            {
                mUserDefinedField6PersonName = value;
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 7 value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public string UserDefinedField7
        {
            get
            {
                return mUserDefinedField7;
            }
            set
            {
                if (value != mUserDefinedField7)
                {
                    mUserDefinedField7 = value;
                    MarkDirtyNotify("UserDefinedField7", mUserDefinedField7, String.Empty);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Incident User Defined Field 8 value
        /// </summary>
        [Visibility(VisibilityTargets.ClientSide)]
        public string UserDefinedField8
        {
            get
            {
                return mUserDefinedField8;
            }
            set
            {
                if (value != mUserDefinedField8)
                {
                    mUserDefinedField8 = value;
                    MarkDirtyNotify("UserDefinedField8", mUserDefinedField8, String.Empty);
                }
            }
        }

        /// <summary>
        /// Used for XML serializatrion for smart client
        /// </summary>
        public string RaisedBy
        {
            get
            {
                // Same packing as RaisedAgainst: "customerID;contactID" when a customer is set,
                // otherwise the raising person ID. Customer 4 with contact 9 gives "4;9"; internal
                // person 15 gives "15".
                if (this.RaisingCustomerID > -1)
                {
                    return string.Format("{0};{1}", this.RaisingCustomerID, this.RaisingContactID);
                }
                else
                {
                    return this.RaisingPersonID.ToString();
                }
            }
            set
            {
                // Two parts set the customer and then the contact; any other count sets the
                // raising person from the first part. Null is ignored.
                if (value != null)
                {
                    string[] splits = value.Split(';');
                    if (splits.Length == 2)
                    {
                        this.RaisingCustomerID = Convert.ToInt32(splits[0]);
                        this.RaisingContactID = Convert.ToInt32(splits[1]);
                    }
                    else
                    {
                        this.RaisingPersonID = Convert.ToInt32(splits[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Used for smart client to send raising persojn and customer in one go
        /// </summary>
        public string RaisedByExternal
        {
            get
            {
                // Always writes both parts, so an internal raiser comes out as "-1;contact".
                return string.Format("{0};{1}", this.RaisingCustomerID, this.RaisingContactID);
            }
            set
            {
                // Expects exactly "customerID;contactID": a value without ';' has no second part,
                // and reading splits[1] then throws an IndexOutOfRangeException.
                if (value != null)
                {
                    string[] splits = value.Split(';');
                    this.RaisingCustomerID = Convert.ToInt32(splits[0]);
                    this.RaisingContactID = Convert.ToInt32(splits[1]);
                }
            }
        }

        /// <summary>
        /// If this incident is a report of an audit finding this will detrmine if this was the last finding in the audit.
        /// </summary>
        public bool LastFindingClosed
        {
            // True only after a modify in which closing this incident completed its audit's
            // findings; see UpdateAffectedAudit.
            get { return mLastFindingClosed; }
        }

        /// <summary>
        /// Gets the Incient Reaction Time value
        /// </summary>
        public int ReactionTime
        {
            get
            {
                // An open incident reports 0. A closed one reports whole days from the raised date
                // to the closed date, never less than 1: raised and closed on the same day gives
                // 1, raised on the 1st and closed on the 10th gives 9.
                if (mClosedDate.IsEmpty)
                {
                    return 0;
                }
                else
                {
                    return (Math.Max(mClosedDate.Subtract(mRaisedDate.Date).Days, 1));
                }
            }
        }

        public AlwaysOverwriteTemplateField TemplateOverwriteField
        {
            // Flags computed by ExcludeFields and reset after AssignServerDefaults applies the
            // source template.
            get { return mOverwriteTemplateField; }
        }

        public bool ApplyTemplateOnSave
        {
            get { return mApplyTemplateOnSave; }
        }

        public int RaisedFromQuestionID
        {
            // Plain field access without dirty marking; the value is still sent as
            // @RaisedFromQuestionID on save.
            get { return mRaisedFromAuditQuestionID; }
            set { mRaisedFromAuditQuestionID = value; }
        }

        public string RaisedFromQuestionText
        {
            get { return mRaisedFromAuditQuestionText; }
        }

        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        public int OccurrenceIncidentStageID
        {
            // The next four properties read from the linked occurrence stage and return -1 or an
            // empty string while no stage is linked.
            get { return mNonConformanceIncidentStage != null ? mNonConformanceIncidentStage.StageID : -1; }
        }

        public int NonConformanceIncidentStageID
        {
            get { return mNonConformanceIncidentStage != null ? mNonConformanceIncidentStage.ID : -1; }
        }

        public int OccurrenceIncidentID
        {
            get { return mNonConformanceIncidentStage != null ? mNonConformanceIncidentStage.OccurrenceIncidentID : -1; }
        }

        public string OccurrenceIncidentStageDescription
        {
            get { return mNonConformanceIncidentStage != null ? mNonConformanceIncidentStage.StageDescription : string.Empty; }
        }

        public bool IsOverdue
        {
            // An empty target date is never overdue; otherwise DateUtilities.DateIsOverdue
            // decides.
            get { return !mTargetDate.IsEmpty && DateUtilities.DateIsOverdue(mTargetDate.Date); }
        }

        public bool Closed
        {
            // All three must hold: a closed date, a closing person and the Closed status. Any one
            // missing means the incident is not closed.
            get { return !mClosedDate.IsEmpty && mClosedByPersonID != -1 && mStatusID == (int) SystemIncidentStatus.Closed; }
        }

        public bool CanClose
        {
            // Closable only when every stage is closed and the incident is not already closed.
            get { return CanCloseIncident && !Closed; }
        }

        private bool CanCloseIncident
        {
            get
            {
                // Recomputed only when the cache is invalid. Reading IncidentStagesCollection can
                // load the stages, which resets the flag inside the loop, but the flag is set to
                // true once the loop ends.
                if (!mCanCloseIsValid)
                {
                    bool couldBeClosed = true;
                    foreach (IncidentStage stage in this.IncidentStagesCollection)
                    {
                        // The first open stage ends the search. With no stages at all the result
                        // stays true, so an incident without stages can always be closed.
                        if (!stage.Closed)
                        {
                            couldBeClosed = false;
                            break;
                        }
                    }

                    mCanCloseIncident = couldBeClosed;
                    mCanCloseIsValid = true;
                }

                return mCanCloseIncident;
            }
        }

        public int SignatureCount
        {
            get { return mSignatureCount; }
        }

        public bool IncidentStagesCollectionLoaded
        {
            // False only after FetchChildren(false) has set the collection to null and before the
            // getter has loaded it.
            get { return mIncidentStagesCollection != null; }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public IncidentStagesCollection IncidentStagesCollection
        {
            get 
            {
                if (mIncidentStagesCollection == null)
                {
                    // Lazy load: the collection is fetched for this incident and handed with the
                    // current EditLevel to LazyLoadManager.CompleteLazyLoad, the same steps the
                    // other collection getters use.
                    mIncidentStagesCollection = IncidentStagesCollection.GetIncidentStagesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mIncidentStagesCollection, EditLevel);
                    // Freshly loaded stages may differ from what the cache was computed from, so
                    // CanClose is recomputed on its next read.
                    mCanCloseIsValid = false;
                }

                return mIncidentStagesCollection;
            }
        }

        public int StagesCount
        {
            get
            {
                // Comes either from GetCommandUpdateLogic, which needs no stage load, or from the
                // stage collection, whose getter loads it if needed.
                if (!mStagesCountIsValid)
                {
                    mStagesCount = IncidentStagesCollection.Count;
                    mStagesCountIsValid = true;
                }

                return mStagesCount;
            }
        }

        public bool IncidentAttachmentsCollectionLoaded
        {
            get { return mIncidentAttachmentsCollection != null; }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public IncidentAttachmentsCollection IncidentAttachmentsCollection
        {
            get 
            {
                if (mIncidentAttachmentsCollection == null)
                {
                    // Lazy load of attachments, as for stages; GetAttachmentsCollection also goes
                    // through this getter.
                    mIncidentAttachmentsCollection = IncidentAttachmentsCollection.GetIncidentAttachmentsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mIncidentAttachmentsCollection, EditLevel);
                }

                return mIncidentAttachmentsCollection;
            }
        }

        public bool BatchesCollectionLoaded
        {
            get { return mBatchesCollection != null; }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public BatchesCollection BatchesCollection
        {
            get
            {
                if (mBatchesCollection == null)
                {
                    mBatchesCollection = BatchesCollection.GetBatchesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mBatchesCollection, EditLevel);
                }

                return mBatchesCollection;
            }
        }

        public int BatchesCount
        {
            get
            {
                if (!mBatchesCountIsValid)
                {
                    // Same caching as StagesCount, but based on the batches collection.
                    mBatchesCount = BatchesCollection.Count;
                    mBatchesCountIsValid = true;
                }

                return mBatchesCount;
            }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public IncidentNotesCollection IncidentNotesCollection
        {
            get 
            {
                if (mIncidentNotesCollection == null)
                {
                    // Lazy load of notes; AddIncidentNote uses this getter, so adding a note also
                    // loads any stored notes first.
                    mIncidentNotesCollection = IncidentNotesCollection.GetIncidentNotesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mIncidentNotesCollection, EditLevel);
                }

                return mIncidentNotesCollection;
            }
        }

        public bool IncidentNotesCollectionLoaded
        {
            get { return mIncidentNotesCollection != null; }
        }

        [Visibility(VisibilityTargets.ClientSide)]
        public IEquipmentItemSummarysList EquipmentItems
        {
            // Exposed through the summary-list interface; Assets returns the same collection cast
            // back to its concrete type.
            get 
            {
                if (mIncidentEquipmentItemsCollection == null)
                {
                    mIncidentEquipmentItemsCollection = IncidentEquipmentItemsCollection.GetIncidentEquipmentItemsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mIncidentEquipmentItemsCollection, EditLevel);
                }

                return mIncidentEquipmentItemsCollection;
            }
        }

        public bool EquipmentItemsLoaded
        {
            get { return mIncidentEquipmentItemsCollection != null; }
        }

        public IncidentEquipmentItemsCollection Assets
        {
            // Reads through EquipmentItems, so it also triggers the lazy load.
            get { return (IncidentEquipmentItemsCollection)EquipmentItems; }
        }

        public bool AssetsLoaded
        {
            get { return mIncidentEquipmentItemsCollection != null; }
        }

        public bool IncidentRelatedStandardsCollectionLoaded
        {
            get
            {
                return mIncidentRelatedStandardsCollection != null;
            }
        }

        [Visibility(VisibilityTargets.ClientSide), ChildCollectionName("AreaOfStandard")]
        public IncidentRelatedStandardsCollection IncidentRelatedStandardsCollection
        {
            get
            {
                if (mIncidentRelatedStandardsCollection == null)
                {
                    // Lazy load of related standards; ApplyAdditionalInfo adds to this collection
                    // through the getter.
                    mIncidentRelatedStandardsCollection = IncidentRelatedStandardsCollection.GetIncidentRelatedStandardsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mIncidentRelatedStandardsCollection, EditLevel);
                }

                return mIncidentRelatedStandardsCollection;
            }
        }

        public bool FullyLoaded
        {
            // True only when none of the six child collections is null, which holds for a new
            // incident and after FetchChildren(true), but not after a positional list fetch until
            // every collection has been used.
            get { return IncidentStagesCollectionLoaded && IncidentAttachmentsCollectionLoaded && BatchesCollectionLoaded && IncidentNotesCollectionLoaded && EquipmentItemsLoaded&& IncidentRelatedStandardsCollectionLoaded; }
        }

        internal int GetActionNumber()
        {
            // Reads the field, not the lazy property, so the stages must already be loaded. A
            // largest number of 4 gives 5; any negative result gives 1.
            int largestNumber = mIncidentStagesCollection.GetLargestActionNumber();
            return largestNumber >= 0 ? (largestNumber + 1) : 1;
        }

        internal void AddIncidentNote(string subject, string noteText)
        {
            // Goes through the lazy property, so stored notes are loaded before the new note is
            // added.
            IncidentNotesCollection.AddNewIncidentNote(subject, noteText);
        }

        internal void SetStagesCollectionConcurrencyRule()
        {
            // Always asserts the rule as broken, under the "CollectionConcurrency" property, with
            // a message naming the incident by its number.
            BrokenRules.Assert("StagesCollectionChanged", String.Format("The structure of stages of Incident {0} has changed", FriendlyName), "CollectionConcurrency", true);
        }

        #region Data Access - CreateCommand

        #region Serverside Code

        /// <summary>
        /// Reads three result sets of "SelectIncidentUpdateData" on its own connection: the stage
        /// count, the batch count, and a value where 0 means the incident may be closed. This fills
        /// the three caches without loading the stage or batch collections.
        /// </summary>
        private void GetCommandUpdateLogic()
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader recordsCount = new SafeDataReader(helper.ExecuteReader(cn, "SelectIncidentUpdateData", ID)))
                    {
                        try
                        {
                            // A result set with no row leaves its cache invalid, so the matching
                            // property falls back to loading the collection.
                            if (recordsCount.Read())
                            {
                                mStagesCount = recordsCount.GetInt32(0);
                                mStagesCountIsValid = true;
                            }

                            recordsCount.NextResult();
                            if (recordsCount.Read())
                            {
                                mBatchesCount = recordsCount.GetInt32(0);
                                mBatchesCountIsValid = true;
                            }

                            recordsCount.NextResult();
                            if (recordsCount.Read())
                            {
                                // Any value other than 0 means closing is not allowed; e.g. 2
                                // gives false.
                                mCanCloseIncident = (recordsCount.GetInt32(0) == 0);
                                mCanCloseIsValid = true;
                            }
                        }
                        finally
                        {
                            recordsCount.Close();
                        }
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        private static CriteriaBase GetCriteria(ListDictionary additionalInfo)
        {
            // Keys are tested in a fixed order, and the first match wins. "TemplateID" (with an
            // optional "IncidentSource" path) beats "ExistingIncidentID", and the source path and
            // source ID are used only when the other one is absent. When both source keys are
            // present, or the dictionary is null or has none of these keys, plain Criteria
            // results.
            if (additionalInfo != null)
            {
                if (additionalInfo.Contains("TemplateID"))
                {
                    // The boxed value must be an int: the cast throws an InvalidCastException for,
                    // e.g., a string "5".
                    return new TemplateCriteria(Session2.NewID, (int) additionalInfo["TemplateID"], additionalInfo["IncidentSource"] as string);
                }
                if (additionalInfo.Contains("ExistingIncidentID"))
                {
                    return new BasedOnCriteria(Session2.NewID, (int) additionalInfo["ExistingIncidentID"]);
                }
                if (additionalInfo.Contains("IncidentSource") && !additionalInfo.Contains(Source))
                {
                    return new SourcePathCriteria(Session2.NewID, additionalInfo["IncidentSource"] as string);
                }
                if (additionalInfo.Contains(Source) && !additionalInfo.Contains("IncidentSource"))
                {
                    // Example: a dictionary holding only IncidentSourceTypeID = 3 gives
                    // SourceCriteria with source type 3.
                    return new SourceCriteria(Session2.NewID, (int)additionalInfo[Source]);
                }
            }
            return new Criteria(Session2.NewID);
        }

        private void AssignTemplateFromSourcePath(string sourcePath, bool applyTemplate)
        {
            // Looks the source type up by its path. Nothing happens if none is returned. Source ID
            // and path are written straight into the fields without dirty marking.
            IncidentSourceType sourceType = IncidentSourceType.GetIncidentSourceType(sourcePath);
            if (sourceType != null)
            {
                // Stays -1 when the source type has no positive ID; applyTemplate then still calls
                // ApplyTemplateFromTemplateID(-1), which applies only a template that comes back
                // with a positive ID.
                int templateID = -1;

                if (sourceType.ID > 0)
                {
                    mIncidentSourceTypeID = sourceType.ID;
                    mIncidentSourceTypePath = sourceType.CalculatedPath;
                    templateID = sourceType.IncidentTemplateID;
                }
                // DataPortal_Create passes false when an explicit template was already applied, so
                // the source sets only the source ID and path and does not replace that template's
                // values.
                if (applyTemplate)
                {
                    ApplyTemplateFromTemplateID(templateID);
                }
            }
        }

        private void AssignTemplateFromIncidentSourceTypeID(int sourceTypeID)
        {
            // Same lookup by ID. Here the template is applied only when the source type has a
            // positive ID.
            IncidentSourceType sourceType = IncidentSourceType.GetIncidentSourceType(sourceTypeID);
            if (sourceType != null)
            {
                int templateID = -1;

                if (sourceType.ID > 0)
                {
                    mIncidentSourceTypeID = sourceType.ID;
                    mIncidentSourceTypePath = sourceType.CalculatedPath;
                    templateID = sourceType.IncidentTemplateID;
                    ApplyTemplateFromTemplateID(templateID);
                }
            }
        }

        private void AssignTemplateFromSourceID()
        {
            // Uses the source ID already on the object. A missing source type or one without a
            // positive ID passes -1, which applies a template only if one with a positive ID is
            // returned for it.
            IncidentSourceType sourceType = IncidentSourceType.GetIncidentSourceType(mIncidentSourceTypeID);
            ApplyTemplateFromTemplateID(sourceType != null && sourceType.ID > 0 ? sourceType.IncidentTemplateID : -1);
        }

        private void GenerateNumber()
        {
            // Without a source type no number is generated and mNumber keeps its value.
            if (mIncidentSourceTypeID != -1)
            {
                using (IDbConnection cn = CreateConnection())
                {
                    IDbTransaction trans = null;
                    cn.Open();

                    try
                    {
                        // Both reads run in one serializable transaction. Only reads are issued,
                        // so nothing here advances the stored Number; uniqueness is checked
                        // afterwards by IsNumberDuplicate.
                        trans = cn.BeginTransaction(IsolationLevel.Serializable);
                        AdoHelper helper = AdoHelper.CreateHelper(Provider);

                        int prefixID;
                        using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(trans, "SelectIncidentNumberDefinitionIDForIncidentSource", mIncidentSourceTypeID)))
                        {
                            prefixID = -1;
                            try
                            {
                                if (reader.Read())
                                {
                                    prefixID = reader.GetInt32("IncidentNumberDefinitionID");
                                }
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }
                        // A source without its own number definition falls back to definition 1.
                        if (prefixID == -1)
                        {
                            prefixID = 1;
                        }

                        using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(trans, "SelectIncidentNumberDefinitionByPK", prefixID)))
                        {
                            try
                            {
                                if (reader.Read())
                                {
                                    string prefix = reader.GetString("Prefix");
                                    string suffix = reader.GetString("Suffix");
                                    int number = reader.GetInt32("Number");

                                    // Prefix, counter plus offset, and suffix are joined: prefix
                                    // "NC-", number 41 and suffix "" give "NC-41" at offset 0 and
                                    // "NC-42" at offset 1. If the definition row is missing,
                                    // mNumber is left unchanged.
                                    mNumber = string.Format("{0}{1}{2}", prefix, number + mNumberOffset, suffix);
                                }
                            }
                            finally
                            {
                                reader.Close();
                            }
                        }

                        trans.Commit();
                    }
                    catch (Exception)
                    {
                        // Any failure rolls back and rethrows the original exception; the
                        // connection is closed in either case.
                        trans.Rollback();
                        throw;
                    }
                    finally
                    {
                        cn.Close();
                    }
                }
            }
        }

        private string CalculateLatestStageTargetDate()
        {
            // Finds the latest stage target date. The result starts empty and takes the first
            // stage's date; each later stage replaces it when the current value compares lower.
            // Stages on the 3rd, 10th and 5th give the 10th; no stages give empty text.
            var calc = new SmartDate(true);

            // Reads the field directly; AssignServerDefaults calls this only when the stages are
            // loaded.
            foreach (IncidentStage stage in mIncidentStagesCollection)
            {
                if (calc.IsEmpty)
                {
                    calc.Text = stage.TargetDate;
                }
                else
                {
                    if (calc.CompareTo(stage.TargetDate) < 0)
                    {
                        calc.Text = stage.TargetDate;
                    }
                }
            }

            return calc.Text;
        }

        private void ApplyAdditionalInfo(ListDictionary additionalInfo)
        {
            if (additionalInfo != null)
            {
                // Most keys write fields directly with no dirty marking. AuditID and SeverityID go
                // through their setters and mark the object dirty; RaisingCustomerPath goes
                // through its setter, which does not. Each value is cast to its expected type and
                // throws when it does not match.
                if (additionalInfo.Contains(Source))
                {
                    mIncidentSourceTypeID = (int) additionalInfo[Source];
                }
                if (additionalInfo.Contains("AuditID"))
                {
                    this.AuditID = (int) additionalInfo["AuditID"];
                }
                if (additionalInfo.Contains("AuditDescription"))
                {
                    mAuditTitle = (string) additionalInfo["AuditDescription"];
                }
                if (additionalInfo.Contains("AuditNumber"))
                {
                    mAuditNumber = (string) additionalInfo["AuditNumber"];
                }
                if (additionalInfo.Contains("OccurrenceIncidentStageID"))
                {
                    // The entry is a KeyValuePair whose key is "incidentID:stageID" and whose
                    // value is the stage description, e.g. key "15:3" links stage 3 of incident
                    // 15. A key that is not two whole numbers is ignored silently.
                    var detail = (KeyValuePair<string, string>)additionalInfo["OccurrenceIncidentStageID"];
                    string[] split = detail.Key.Split(':');
                    int incidentID;
                    int stageID = -1;
                    if (split.Length == 2 && int.TryParse(split[0], out incidentID) && int.TryParse(split[1], out stageID))
                    {
                        mNonConformanceIncidentStage = NonConformanceOccurrenceIncidentStage.NewNonConformanceOccurrenceIncidentStage(incidentID, stageID, detail.Value);
                    }
                }
                if (additionalInfo.Contains("RaisedDate"))
                {
                    // Must be a boxed DateTime; the date is written straight into the SmartDate.
                    mRaisedDate.Date = (DateTime) additionalInfo["RaisedDate"];
                }
                if (additionalInfo.Contains("IncidentDetails"))
                {
                    mDetails = additionalInfo["IncidentDetails"] as string;
                }
                if (additionalInfo.Contains("RaisingPersonID"))
                {
                    mRaisingPersonID = (int) additionalInfo["RaisingPersonID"];
                }
                if (additionalInfo.Contains("AreaOfStandardPrimaryScopeItem"))
                {
                    // When "RelatedStandards" is also supplied this key is ignored, and the
                    // standards are added to the related-standards collection below instead.
                    if (!additionalInfo.Contains("RelatedStandards"))
                    {
                        mRaisedAgainstAreaOfStandardID = (int)additionalInfo["AreaOfStandardPrimaryScopeItem"];
                    }
                }
                if (additionalInfo.Contains("DepartmentPrimaryScopeItem"))
                {
                    mRaisedAgainstDepartmentID = (int) additionalInfo["DepartmentPrimaryScopeItem"];
                }
                if (additionalInfo.Contains("DocumentPrimaryScopeItem"))
                {
                    mRaisedAgainstRevisionID = (int) additionalInfo["DocumentPrimaryScopeItem"];
                }
                if (additionalInfo.Contains("RaisedAgainstRevisionTitle"))
                {
                    mRaisedAgainstRevisionTitle = (string)additionalInfo["RaisedAgainstRevisionTitle"];
                }
                if (additionalInfo.Contains("ProcessPrimaryScopeItem"))
                {
                    mRaisedAgainstProcessID = (int) additionalInfo["ProcessPrimaryScopeItem"];
                }
                if (additionalInfo.Contains("ProductServicePrimaryScopeItem"))
                {
                    mRaisedAgainstProductServiceID = (int) additionalInfo["ProductServicePrimaryScopeItem"];
                }
                if (additionalInfo.Contains("SupplierPrimaryScopeItem"))
                {
                    // Both supplier keys write the same field; "RaisedAgainstSupplierID" is
                    // checked after "SupplierPrimaryScopeItem" and so wins when both are present.
                    // Unlike the setter, this does not clear the department.
                    mRaisedAgainstSupplierID = (int) additionalInfo["SupplierPrimaryScopeItem"];
                }
                if (additionalInfo.Contains("RaisedAgainstSupplierID"))
                {
                    mRaisedAgainstSupplierID = (int)additionalInfo["RaisedAgainstSupplierID"];
                }
                if (additionalInfo.Contains("RaisedAgainstSupplierPath"))
                {
                    mRaisedAgainstSupplierPath = additionalInfo["RaisedAgainstSupplierPath"] as string;
                }
                if (additionalInfo.Contains("RaisingCustomerID"))
                {
                    mRaisingCustomerID = (int) additionalInfo["RaisingCustomerID"];
                }
                if (additionalInfo.Contains("RaisingCustomerPath"))
                {
                    this.RaisingCustomerPath = additionalInfo["RaisingCustomerPath"] as string;
                }
                if (additionalInfo.Contains("SeverityID"))
                {
                    this.SeverityID = (int)additionalInfo["SeverityID"];
                }
                if (additionalInfo.Contains("AreaOfStandardID"))
                {
                    // Uses Convert.ToInt32, so a numeric string is accepted here as well; it runs
                    // after the "AreaOfStandardPrimaryScopeItem" branch and overrides it.
                    mRaisedAgainstAreaOfStandardID = Convert.ToInt32(additionalInfo["AreaOfStandardID"]);
                }
                if (additionalInfo.Contains("AuditQuestionID"))
                {
                    mRaisedFromAuditQuestionID = Convert.ToInt32(additionalInfo["AuditQuestionID"]);
                }
                if (additionalInfo.Contains("IncidentStatus"))
                {
                    // The supplied status replaces only an unset status or a closed one; any other
                    // current status is kept.
                    if (mStatusID == -1 || mStatusID == (int) SystemIncidentStatus.Closed)
                    {
                        mStatusID = Convert.ToInt32(additionalInfo["IncidentStatus"]);
                    }
                }
                if (additionalInfo.Contains("RelatedStandards"))
                {
                    // Must be an IList<int>; anything else or an empty list adds nothing. Each ID
                    // gets a related standard, and if the area of standard is found, its path is
                    // written into the item's private "mStandardDescription" field through
                    // reflection.
                    IList<int> relatedStandards = additionalInfo["RelatedStandards"] as IList<int>;
                    if (relatedStandards != null && relatedStandards.Any())
                    {
                        foreach (int relatedStandardID in relatedStandards)
                        {
                            IncidentRelatedStandard relatedStandard = this.IncidentRelatedStandardsCollection.AddNewIncidentAreaOfStandard(relatedStandardID);
                            AreaOfStandard areaOfStandard = AreaOfStandard.GetAreaOfStandard(relatedStandardID);
                            if (areaOfStandard != null)
                            {
                                ReflectionHelper.SetPrivateFieldValue(relatedStandard, "mStandardDescription", areaOfStandard.CalculatedPath);
                            }
                        }
                    }
                }
            }
        }

        private void CopyFromExistingIncident(Incident incident)
        {
            // Copies raiser, owner, source type and every raised-against target from the existing
            // incident; number, dates, details, costs and closing data are not copied.
            this.mRaisingPersonID = incident.RaisingPersonID;
            this.mRaisingPersonName = incident.RaisingPersonName;
            this.mRaisingCustomerID = incident.RaisingCustomerID;
            this.mRaisingCustomerPath = incident.RaisingCustomerPath;
            this.mOwnerPersonID = incident.OwnerPersonID;
            this.mOwnerPersonName = incident.OwnerPersonName;
            this.mIncidentSourceTypeID = incident.IncidentSourceTypeID;
            this.mIncidentSourceTypePath = incident.IncidentSourceTypePath;
            this.mRaisedAgainstAreaOfStandardID = incident.RaisedAgainstAreaOfStandardID;
            this.mRaisedAgainstAreaOfStandardPath = incident.RaisedAgainstAreaOfStandardPath;
            this.mRaisedAgainstDepartmentID = incident.RaisedAgainstDepartmentID;
            this.mRaisedAgainstDepartmentPath = incident.RaisedAgainstDepartmentPath;
            this.mRaisedAgainstProductServiceID = incident.RaisedAgainstProductServiceID;
            this.mRaisedAgainstProductServiceDescription = incident.RaisedAgainstProductServiceDescription;
            this.mRaisedAgainstRevisionID = incident.RaisedAgainstRevisionID;
            this.mRaisedAgainstRevisionTitle = incident.RaisedAgainstRevisionTitle;
            this.mRaisedAgainstSupplierID = incident.RaisedAgainstSupplierID;
            this.mRaisedAgainstSupplierPath = incident.RaisedAgainstSupplierPath;
            this.mRaisedAgainstProcessID = incident.RaisedAgainstProcessID;
            this.mRaisedAgainstProcessDescription = incident.RaisedAgainstProcessDescription;
            // The copy always starts Open, whatever the status of the source incident.
            this.mStatusID = (int) SystemIncidentStatus.Open;

            // Reads the existing incident's stages through its lazy property, so they load if
            // needed, and adds each one to this incident's collection through
            // AddStageBasedOnExisting.
            foreach (IncidentStage stage in incident.IncidentStagesCollection)
            {
                mIncidentStagesCollection.AddStageBasedOnExisting(stage);
            }

            this.mIncidentRelatedStandardsCollection.Add(incident.IncidentRelatedStandardsCollection);
        }
        #endregion // Serverside Code
        /// <summary>
        /// Used to apply a template to the incident.  Mainly on the smart client but will be applied on the server if it is the current incident.
        /// </summary>
        /// <param name="template"></param>
        /// <param name="append"></param>
        public void ApplyTemplate(IncidentTemplate template, bool append)
        {
            // The template itself writes its values into this incident; append is passed through
            // unchanged, and the calls in this class all pass false.
            template.ApplyValuesTo(this, append);
        }

        private void ApplyTemplateFromTemplateID(int templateID)
        {
            // A null template, or one without a positive ID, is ignored, so asking for template -1
            // normally changes nothing.
            IncidentTemplate incidentTemplate = IncidentTemplate.GetIncidentTemplate(templateID);
            if (incidentTemplate != null && incidentTemplate.ID > 0)
            {
                ApplyTemplate(incidentTemplate, false);
            }
        }


        #endregion

        #region Factory Methods
        public static Incident NewIncident()
        {
            // An empty dictionary leads to plain Criteria, and ApplyAdditionalInfo is skipped
            // because the dictionary has no entries.
            return NewIncident(new ListDictionary());
        }

        public static Incident NewIncident(ListDictionary additionalInfo)
        {             
            var criteria = GetCriteria(additionalInfo);
            // The object comes back from Session2 NewObject; the cast throws if it is not an
            // Incident.
            var incident = (Incident)Session2.Instance().NewObject(criteria);
            if (additionalInfo != null && additionalInfo.Count > 0)
            {
                // Runs after creation, so dictionary values are written over whatever the template
                // or source type set during creation.
                incident.ApplyAdditionalInfo(additionalInfo);
            }

            return incident;
        }

        public static Incident NewIncident(Incident incident)
        {
            return NewIncident(incident, null);
        }

        public static Incident NewIncident(Incident existing, ListDictionary additionalInfo)
        {
            // Built locally through the copy constructor with a new session ID, without Session2
            // NewObject or DataPortal_Create. A null existing incident throws while its fields are
            // copied.
            var incident = new Incident(existing, Session2.NewID);
            if (additionalInfo != null)
            {
                incident.ApplyAdditionalInfo(additionalInfo);
            }

            return incident;
        }

        public Incident NewIncident(IEquipmentItemSummary equipmentItem)
        {
            // Creates an incident from plain Criteria with a new session ID; "as" gives null if
            // the session returns something else.
            var incident = Session2.Instance().NewObject(new Criteria(Session2.NewID));
            return incident as Incident;
        }

        public static Incident NewIncident(int templateID)
        {
            // The template criteria carries no source path, so DataPortal_Create applies the
            // template and leaves the source type unset.
            var criteria = new TemplateCriteria(Session2.NewID, templateID);
            var obj = Session2.Instance().NewObject(criteria);
            return obj as Incident;
        }

        /// <summary>
        /// Runs the defaults constructor, then sets the ID, then copies, so copied values overwrite
        /// the defaults.
        /// </summary>
        private Incident(Incident existing, int ID) : this(ID)
        {
            CopyFromExistingIncident(existing);
        }

        #endregion // Factory Methods

        #region Criteria

        /// <summary>
        /// Base criteria carrying only the ID. The subclasses below all derive from it, which is
        /// why DataPortal_Create tests for each subclass before falling back to a plain Criteria
        /// cast.
        /// </summary>
        [Serializable]
        class Criteria : DefaultCriteria
        {
            public Criteria(int ID) : base(ID, typeof(Incident)) { }
        }

        [Serializable]
        class TemplateCriteria: Criteria
        {
            /// <summary>
            /// Template to apply (-1 when none) and an optional source type path.
            /// </summary>
            public int mTemplateID = -1;
            public string mSourcePath = string.Empty;

            public TemplateCriteria(int ID, int templateID) : base(ID)
            {
                mTemplateID = templateID;
            }

            public TemplateCriteria(int ID, int templateID, string sourcePath)
                : this(ID, templateID)
            {
                mSourcePath = sourcePath;
            }
        }

        [Serializable]
        class BasedOnCriteria : Criteria
        {
            /// <summary>
            /// ID of the incident whose values DataPortal_Create copies.
            /// </summary>
            public int mBasedOnID = -1;

            public BasedOnCriteria(int ID, int basedOnID) : base(ID)
            {
                mBasedOnID = basedOnID;
            }
        }

        [Serializable]
        class SourcePathCriteria : Criteria
        {
            /// <summary>
            /// Source type path resolved in DataPortal_Create; its template is applied.
            /// </summary>
            public string mSourceTypePath = string.Empty;

            public SourcePathCriteria(int ID, string sourcePath)
                : base(ID)
            {
                mSourceTypePath = sourcePath;
            }
        }

        [Serializable]
        class SourceCriteria : Criteria
        {
            /// <summary>
            /// Source type ID resolved in DataPortal_Create; its template is applied when the
            /// source type has a positive ID.
            /// </summary>
            public int SourceTypeID;

            public SourceCriteria(int id, int sourceTypeID) 
                : base(id)
            {
                SourceTypeID = sourceTypeID;
            }
        }
        #endregion


        #region Factory Methods

        public static Incident GetIncident(int id, ListDictionary additionalInfo)
        {
            // Direct cast, so a result that is not an Incident throws. A null dictionary is
            // allowed because ApplyAdditionalInfo checks for null.
            var incident = (Incident)Session2.Instance().GetObject(new Criteria(id));
            incident.ApplyAdditionalInfo(additionalInfo);
            return incident;
        }

        public static Incident GetIncident(int id)
        {
            var criteria = new Criteria(id);
            // Unlike the overload above this uses "as", so the caller gets null instead of an
            // exception.
            return Session2.Instance().GetObject(criteria) as Incident;
        }

        internal static Incident GetIncident(SafeDataReader reader)
        {
            // Builds from the current row of a reader in the positional layout. The children are
            // then not loaded: they stay null until used, and the counts come from
            // GetCommandUpdateLogic.
            var incident = new Incident();
            incident.Fetch(reader, false);
            return incident;
        }
        #endregion // Factory Methods

        #region Notifications

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent propertyEvent = evt as SimpleEvent;
            // The "CanCloseInvalid" event only drops the cached CanClose result; the next read
            // walks the stages again. Events with other names are ignored.
            if (propertyEvent.Name == "CanCloseInvalid")
            {
                mCanCloseIsValid = false;
            }
        }
        #endregion // Notifications

        #region Create

        /// <summary>
        /// Called when a new business object is to be created.
        /// </summary>
        /// <param name="criteria">Criteria object describing the business object.</param>
        protected override void DataPortal_Create(Object criteria)
        {
            // Order matters because every criteria type derives from Criteria: the subclasses are
            // tested first, and only what is left is cast to plain Criteria.
            if (criteria is TemplateCriteria)
            {
                TemplateCriteria templateCriteria = criteria as TemplateCriteria;

                IncidentTemplate incidentTemplate = IncidentTemplate.GetIncidentTemplate(templateCriteria.mTemplateID);
                if (incidentTemplate != null && incidentTemplate.ID > 0)
                {
                    // The explicit template is applied first; the source path below then sets only
                    // the source type, without its own template.
                    ApplyTemplate(incidentTemplate, false);
                }

                if (templateCriteria.mSourcePath != null && templateCriteria.mSourcePath.Trim().Length > 0)
                {
                    AssignTemplateFromSourcePath(templateCriteria.mSourcePath, false);
                }

                // The ID is assigned only after the template and source have been applied.
                SetID(templateCriteria.ID);
            }
            else if (criteria is SourcePathCriteria)
            {
                SourcePathCriteria sourceCriteria = criteria as SourcePathCriteria;
                SetID(sourceCriteria.ID);
                // The ID is set first here, then the source type and its template are applied.
                AssignTemplateFromSourcePath(sourceCriteria.mSourceTypePath, true);
            }
            else if (criteria is BasedOnCriteria)
            {
                BasedOnCriteria basedOnCriteria = criteria as BasedOnCriteria;
                SetID(basedOnCriteria.mID);

                // Loads the existing incident through the data portal and copies it only if it
                // really exists (positive ID).
                Incident existingIncident = DataPortal.Fetch(new Criteria(basedOnCriteria.mBasedOnID)) as Incident;
                if (existingIncident != null && existingIncident.ID > 0)
                {
                    CopyFromExistingIncident(existingIncident);
                }
            }
            else if (criteria is SourceCriteria)
            {
                SourceCriteria sourceCriteria = criteria as SourceCriteria;
                SetID(sourceCriteria.ID);
                // Resolves the source type by ID and applies its template.
                AssignTemplateFromIncidentSourceTypeID(sourceCriteria.SourceTypeID);
            }
            else
            {
                Criteria defaultCriteria = (Criteria) criteria;
                SetID(defaultCriteria.ID);
                // Plain creation still asks for template -1, which only takes effect if a template
                // with a positive ID is returned.
                ApplyTemplateFromTemplateID(-1);
            }
            // Runs after every branch, so mOID always matches the ID that was just assigned.
            mOID = this.ID;
        }
        #endregion // Create
        
        #region Data Access - Fetch

        /// <summary>
		/// Loads a <see cref="Incident"/> object from the database, based on a SafeDataReader passed in.
		/// It also loads all of the <see cref="Incident"/> collections and child objects.
		/// </summary>
		/// <param name="reader">The SafeDataReader to use</param>
		/// <param name="textBased">Is the select performed using textnames</param>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
            // An invalid object is not fetched into at all: no fields, children or observer
            // registration change.
            if (this.IsValid)
            {
                if (textBased)
                {
                    FetchUsingColumnNames(reader);
                }
                else
                {
                    // Positional layout: columns 0 to 89 must come in exactly this order, and a
                    // column added or removed shifts every read after it.
                    SetID(reader.GetInt32(0));
                    mIncidentSourceTypeID = reader.GetInt32(1);
                    mIncidentSourceTypePath = reader.GetString(2);
                    mNumber = reader.GetString(3);
                    mDetails = reader.GetString(4);
                    mRaisedDate = reader.GetSmartDate(5, mRaisedDate.EmptyIsMin);
                    mTargetDate = reader.GetSmartDate(6, mTargetDate.EmptyIsMin);
                    mClosedDate = reader.GetSmartDate(7, mClosedDate.EmptyIsMin);
                    mClosedByPersonID = reader.GetInt32(8);
                    mClosedByPersonName = reader.GetString(9);
                    mAuditID = reader.GetInt32(10);
                    mAuditTitle = reader.GetString(11);
                    mAuditStatus = reader.GetInt32(12);
                    mAuditNumber = reader.GetString(13);
                    mOwnerPersonID = reader.GetInt32(14);
                    mOwnerPersonName = reader.GetString(15);
                    mRecordedByPersonID = reader.GetInt32(16);
                    mRecordedByPersonName = reader.GetString(17);
                    mRaisingCustomerID = reader.GetInt32(18);
                    mRaisingCustomerPath = reader.GetString(19);
                    // Columns 20 and 21 hold the internal raising person when column 18 (the
                    // customer) is -1, and otherwise the customer's contact; the save mirrors this
                    // when it builds @RaisingPersonID.
                    if (mRaisingCustomerID == -1)
                    {
                        mRaisingPersonID = reader.GetInt32(20);
                        mRaisingPersonName = reader.GetString(21);
                    }
                    else
                    {
                        mRaisingContactID = reader.GetInt32(20);
                        mRaisingContactName = reader.GetString(21);
                    }
                    mRaisedAgainstSupplierID = reader.GetInt32(22);
                    mRaisedAgainstSupplierPath = reader.GetString(23);
                    mRaisedAgainstRevisionID = reader.GetInt32(24);
                    mRaisedAgainstRevisionTitle = reader.GetString(25);
                    mRaisedAgainstDepartmentID = reader.GetInt32(26);
                    mRaisedAgainstDepartmentPath = reader.GetString(27);
                    mRaisedAgainstAreaOfStandardID = reader.GetInt32(28);
                    mRaisedAgainstAreaOfStandardPath = reader.GetString(29);
                    mRaisedAgainstPersonID = reader.GetInt32(30);
                    mRaisedAgainstPersonName = reader.GetString(31);
                    mRaisedAgainstProcessID = reader.GetInt32(32);
                    mRaisedAgainstProcessDescription = reader.GetString(33);
                    mRaisedAgainstProductServiceID = reader.GetInt32(34);
                    mRaisedAgainstProductServiceDescription = reader.GetString(35);
                    mCurrencyID = reader.GetInt32(36);
                    mCurrencyName = reader.GetString(37);
                    mCurrencySymbol = reader.GetString(38);
                    mCost1 = reader.GetDecimal(39);
                    mCost2 = reader.GetDecimal(40);
                    mCost3 = reader.GetDecimal(41);
                    mCost4 = reader.GetDecimal(42);
                    mCost5 = reader.GetDecimal(43);
                    mTotalCost = reader.GetDecimal(44);
                    mTime1 = reader.GetInt32(45);
                    mTime2 = reader.GetInt32(46);
                    mTime3 = reader.GetInt32(47);
                    mTime4 = reader.GetInt32(48);
                    mTime5 = reader.GetInt32(49);
                    mTotalTime = reader.GetInt32(50);
                    mDurationUnitID = reader.GetInt32(51);
                    mDurationUnitName = reader.GetString(52);
                    mRootCauseID = reader.GetInt32(53);
                    mRootCausePath = reader.GetString(54);
                    mResolutionID = reader.GetInt32(55);
                    mResolutionPath = reader.GetString(56);
                    mStatusID = reader.GetInt32(57);
                    mStatusName = reader.GetString(58);
                    mSeverityID = reader.GetInt32(59);
                    mSeverityName = reader.GetString(60);
                    mFaultCategoryID = reader.GetInt32(61);
                    mFaultCategoryPath = reader.GetString(62);
                    mKeywords = reader.GetString(63);
                    mUserDefinedField1ID = reader.GetInt32(64);
                    mUserDefinedField1Path = reader.GetString(65);
                    mUserDefinedField2ID = reader.GetInt32(66);
                    mUserDefinedField2Path = reader.GetString(67);
                    mUserDefinedField3 = reader.GetSmartDate(68, mUserDefinedField3.EmptyIsMin);
                    mUserDefinedField4 = reader.GetSmartDate(69, mUserDefinedField3.EmptyIsMin);
                    mUserDefinedField5PersonID = reader.GetInt32(70);
                    mUserDefinedField5PersonName = reader.GetString(71);
                    mUserDefinedField6PersonID = reader.GetInt32(72);
                    mUserDefinedField6PersonName = reader.GetString(73);
                    mUserDefinedField7 = reader.GetString(74);
                    mUserDefinedField8 = reader.GetString(75);
                    mCreatedByPersonID = reader.GetInt32(76);
                    // Copies 8 bytes of column 77 into the VersionString buffer.
                    reader.GetBytes(77, 0, this.VersionString, 0, 8);
                    // The positional layout has no SignatureCount column, so the signature count
                    // is not read on this path.
                    this.RaisedAgainstSupplierAddress = reader.GetString(78);
                    this.RaisedAgainstSupplierCity = reader.GetString(79);
                    this.RaisedAgainstSupplierCounty = reader.GetString(80);
                    this.RaisedAgainstSupplierPostCode = reader.GetString(81);
                    this.RaisedAgainstSupplierCountry = reader.GetString(82);
                    this.RaisingCustomerAddress = reader.GetString(83);
                    this.RaisingCustomerCity = reader.GetString(84);
                    this.RaisingCustomerCounty = reader.GetString(85);
                    this.RaisingCustomerPostCode = reader.GetString(86);
                    this.RaisingCustomerCountry = reader.GetString(87);
                    mRaisedFromAuditQuestionID = reader.GetInt32(88);
                    mRaisedFromAuditQuestionText = reader.GetString(89);
                }

                // AfterFetch runs before the children are loaded.
                AfterFetch();

                // Children are handled only when the user can view the incident or a refetch is
                // running; the text-based flag decides whether they are loaded now or left for
                // lazy loading.
                if (mCanView || mRefetching)
                {
                    FetchChildren(textBased);
                }

                // Registers again because FetchChildren may have replaced or cleared the observed
                // child collections.
                RegisterToObjects();
            }
		}

        private void FetchUsingColumnNames(SafeDataReader reader)
        {
            // Named-column layout; it reads the same fields as the positional one by column name,
            // plus SignatureCount.
            SetID(reader.GetInt32("ID"));
            mIncidentSourceTypeID = reader.GetInt32(Source);
            mIncidentSourceTypePath = reader.GetString("IncidentSourceTypePath");
            mNumber = reader.GetString("Number");
            mDetails = reader.GetString("Details");
            mRaisedDate = reader.GetSmartDate("RaisedDate", mRaisedDate.EmptyIsMin);
            mTargetDate = reader.GetSmartDate(TargetDateFieldName, mTargetDate.EmptyIsMin);
            mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
            mClosedByPersonID = reader.GetInt32("ClosedByPersonID");
            mClosedByPersonName = reader.GetString("ClosedByPersonName");
            mAuditID = reader.GetInt32("AuditID");
            mAuditTitle = reader.GetString("AuditTitle");
            mAuditStatus = reader.GetInt32("AuditStatus");
            mAuditNumber = reader.GetString("AuditNumber");
            mOwnerPersonID = reader.GetInt32(OwnerFieldName);
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mRecordedByPersonID = reader.GetInt32("RecordedByPersonID");
            mRecordedByPersonName = reader.GetString("RecordedByPersonName");
            mRaisingCustomerID = reader.GetInt32("RaisingCustomerID");
            // The "RaisingPersonID" and "RaisingPersonName" columns fill both the person and the
            // contact fields, since the single column holds whichever applies for the row's
            // customer.
            mRaisingPersonID = reader.GetInt32("RaisingPersonID");
            mRaisingPersonName = reader.GetString("RaisingPersonName");
            this.RaisingCustomerAddress = reader.GetString("RaisingCustomerAddress");
            mRaisingContactID = reader.GetInt32("RaisingPersonID");
            mRaisingContactName = reader.GetString("RaisingPersonName");
            this.RaisingCustomerCity = reader.GetString("RaisingCustomerCity");
            this.RaisingCustomerCounty = reader.GetString("RaisingCustomerCounty");
            this.RaisingCustomerPostCode = reader.GetString("RaisingCustomerPostCode");
            this.RaisingCustomerCountry = reader.GetString("RaisingCustomerCountry");
            mRaisingCustomerPath = reader.GetString("RaisingCustomerPath");
            mRaisedAgainstSupplierID = reader.GetInt32("RaisedAgainstSupplierID");
            mRaisedAgainstSupplierPath = reader.GetString("RaisedAgainstSupplierPath");
            mRaisingContactName = reader.GetString("RaisingPersonName");
            this.RaisedAgainstSupplierAddress = reader.GetString("RaisedAgainstSupplierAddress");
            this.RaisedAgainstSupplierCity = reader.GetString("RaisedAgainstSupplierCity");
            this.RaisedAgainstSupplierCounty = reader.GetString("RaisedAgainstSupplierCounty");
            this.RaisedAgainstSupplierPostCode = reader.GetString("RaisedAgainstSupplierPostCode");
            this.RaisedAgainstSupplierCountry = reader.GetString("RaisedAgainstSupplierCountry");
            this.RaisingCustomerCounty = reader.GetString("RaisingCustomerCounty");
            this.RaisingCustomerPostCode = reader.GetString("RaisingCustomerPostCode");
            this.RaisingCustomerCountry = reader.GetString("RaisingCustomerCountry");
            mRaisedAgainstDepartmentID = reader.GetInt32("RaisedAgainstDepartmentID");
            mRaisedAgainstDepartmentPath = reader.GetString("RaisedAgainstDepartmentPath");
            mRaisedAgainstRevisionID = reader.GetInt32("RaisedAgainstRevisionID");
            mRaisedAgainstRevisionTitle = reader.GetString("RaisedAgainstRevisionTitle");
            mRaisedAgainstAreaOfStandardID = reader.GetInt32("RaisedAgainstAreaOfStandardID");
            mRaisedAgainstAreaOfStandardPath = reader.GetString("RaisedAgainstAreaOfStandardPath");
            mRaisedAgainstPersonID = reader.GetInt32("RaisedAgainstPersonID");
            mRaisedAgainstPersonName = reader.GetString("RaisedAgainstPersonName");
            mRaisedAgainstProcessID = reader.GetInt32("RaisedAgainstProcessID");
            mRaisedAgainstProcessDescription = reader.GetString("RaisedAgainstProcessDescription");
            mRaisedAgainstProductServiceID = reader.GetInt32("RaisedAgainstProductServiceID");
            mRaisedAgainstProductServiceDescription = reader.GetString("RaisedAgainstProductServiceDescription");
            mCurrencyID = reader.GetInt32("CurrencyID");
            mCurrencyName = reader.GetString("CurrencyName");
            mCurrencySymbol = reader.GetString("CurrencySymbol");
            mCost1 = reader.GetDecimal("Cost1");
            mCost2 = reader.GetDecimal("Cost2");
            mCost3 = reader.GetDecimal("Cost3");
            mCost4 = reader.GetDecimal("Cost4");
            mCost5 = reader.GetDecimal("Cost5");
            mTotalCost = reader.GetDecimal("TotalCost");
            mTime1 = reader.GetInt32("Time1");
            mTime2 = reader.GetInt32("Time2");
            mTime3 = reader.GetInt32("Time3");
            mTime4 = reader.GetInt32("Time4");
            mTime5 = reader.GetInt32("Time5");
            mTotalTime = reader.GetInt32("TotalTime");
            mDurationUnitID = reader.GetInt32("DurationUnitID");
            mDurationUnitName = reader.GetString("DurationUnitName");
            mRootCauseID = reader.GetInt32("RootCauseID");
            mRootCausePath = reader.GetString("RootCausePath");
            mResolutionID = reader.GetInt32("ResolutionID");
            mResolutionPath = reader.GetString("ResolutionPath");
            mStatusID = reader.GetInt32("StatusID");
            mStatusName = reader.GetString("StatusName");
            mSeverityID = reader.GetInt32("SeverityID");
            mSeverityName = reader.GetString("SeverityName");
            mFaultCategoryID = reader.GetInt32("FaultCategoryID");
            mFaultCategoryPath = reader.GetString("FaultCategoryPath");
            mKeywords = reader.GetString("Keywords");
            mUserDefinedField1ID = reader.GetInt32("UserDefinedField1ID");
            mUserDefinedField1Path = reader.GetString("UserDefinedField1Path");
            mUserDefinedField2ID = reader.GetInt32("UserDefinedField2ID");
            mUserDefinedField2Path = reader.GetString("UserDefinedField2Path");
            mUserDefinedField3 = reader.GetSmartDate("UserDefinedField3", mUserDefinedField3.EmptyIsMin);
            mUserDefinedField4 = reader.GetSmartDate("UserDefinedField4", mUserDefinedField3.EmptyIsMin);
            mUserDefinedField5PersonID = reader.GetInt32("UserDefinedField5PersonID");
            mUserDefinedField5PersonName = reader.GetString("UserDefinedField5PersonName");
            mUserDefinedField6PersonID = reader.GetInt32("UserDefinedField6PersonID");
            mUserDefinedField6PersonName = reader.GetString("UserDefinedField6PersonName");
            mUserDefinedField7 = reader.GetString("UserDefinedField7");
            mUserDefinedField8 = reader.GetString("UserDefinedField8");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mSignatureCount = reader.GetInt32("SignatureCount");
            mRaisedFromAuditQuestionID = reader.GetInt32("RaisedFromQuestionID");
            mRaisedFromAuditQuestionText = reader.GetString("RaisedFromQuestionText");
            // Reads 8 bytes of the "Version" column into VersionString, as the positional path
            // does with column 77.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
        }

        /// <summary>
        /// Used to apply Security to the Non-Conformance and any child objects (e.g: can have access to a stage but not the parent Non-Conformance)
        /// </summary>
        protected override void ApplySecurity()
        {
            // Works out whether the current user may view the incident and merges extra
            // permissions that come from its stages and notes.
            var securityClient = SecurityClient.GetInstance();
            BacchusIdentity principalIdentity = (BacchusIdentity) Thread.CurrentPrincipal.Identity;

            SecurableCommandID[] stageCommands = {};
            SecurableCommandID[] noteCommands = {};

            // Instance permissions for this incident come first; when they already allow viewing,
            // the stage and note steps below are skipped.
            ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(principalIdentity.SessionID, this, SecurableObjectType.Incident, principalIdentity.UserID, ID);
            this.mCanView = securityClient.CanView(principalIdentity.SessionID, this, SecurableCommandID.CanView);

            //It is quite possible that a user has segrated permissions to children and not the parent.
            //create the child collections if they do not exist and evaluate the permissions.
            if (!this.mCanView)
            {
                // Without view rights the stages are loaded directly into the field here, so
                // permissions granted on a stage can be collected even though the parent was not
                // visible.
                this.mIncidentStagesCollection = IncidentStagesCollection.GetIncidentStagesCollection(this);
                if (this.mIncidentStagesCollection != null)
                {
                    // Aggregate starts from the empty array and folds each stage's
                    // ExtendedSecurityInfo into it through AddChildPermissions.
                    stageCommands =
                        this.mIncidentStagesCollection.Cast<IncidentStage>().Aggregate(stageCommands,
                              (current, stage) =>
                              securityClient.AddChildPermissions(current,
                                                       stage.ExtendedSecurityInfo));
                    this.mCanView = securityClient.CanView(principalIdentity.SessionID, this, SecurableCommandID.CanView);
                }
            }

            if (!this.mCanView)
            {
                // The same fallback for notes, used only if the stage step still left the incident
                // not viewable.
                this.mIncidentNotesCollection = IncidentNotesCollection.GetIncidentNotesCollection(this);
                if (this.mIncidentNotesCollection != null)
                {
                    noteCommands =
                        this.mIncidentNotesCollection.Cast<IncidentNote>().Aggregate(noteCommands,
                              (current, note) =>
                              securityClient.AddChildPermissions(current,
                                                       note.ExtendedSecurityInfo));
                    this.mCanView = securityClient.CanView(principalIdentity.SessionID, this, SecurableCommandID.CanView);
                }
            }

            // Of the collected child commands, only those whose object type is Incident are lifted
            // onto the incident; commands of other object types are ignored.
            ArrayList embeddedObjects = new ArrayList();
            foreach (SecurableCommandID commandID in stageCommands)
            {
                if (SecurableCommandUIInfo.GetSecurableObjectType(commandID) == SecurableObjectType.Incident) embeddedObjects.Add(commandID);
            }
            foreach (SecurableCommandID commandID in noteCommands)
            {
                if (SecurableCommandUIInfo.GetSecurableObjectType(commandID) == SecurableObjectType.Incident) embeddedObjects.Add(commandID);
            }
            // The lifted commands join the instance permissions, and this final CanView check
            // gives the mCanView that Fetch uses to decide whether children are handled.
            ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, (SecurableCommandID[])embeddedObjects.ToArray(typeof(SecurableCommandID)));
            this.mCanView = securityClient.CanView(principalIdentity.SessionID, this, SecurableCommandID.CanView);
        }

        /// <summary>
        /// Loads child objects for the <see cref="Incident"/> object.
        /// </summary>
        /// <param name="fetchChildren">Whether the child collections are loaded now.</param>
        private void FetchChildren(bool fetchChildren)
        {
            // True loads all six collections now. False sets them to null, so each lazy getter
            // loads its collection on first use, and reads stage count, batch count and can-close
            // state from the server.
            if (fetchChildren)
            {
                mIncidentStagesCollection = IncidentStagesCollection.GetIncidentStagesCollection(this);
                mIncidentAttachmentsCollection = IncidentAttachmentsCollection.GetIncidentAttachmentsCollection(this);
                mBatchesCollection = BatchesCollection.GetBatchesCollection(this);
                mIncidentNotesCollection = IncidentNotesCollection.GetIncidentNotesCollection(this);
                mIncidentEquipmentItemsCollection = IncidentEquipmentItemsCollection.GetIncidentEquipmentItemsCollection(this);
                mIncidentRelatedStandardsCollection = IncidentRelatedStandardsCollection.GetIncidentRelatedStandardsCollection(this);
            }
            else
            {
                mIncidentStagesCollection = null;
                mIncidentAttachmentsCollection = null;
                mBatchesCollection = null;
                mIncidentNotesCollection = null;
                mIncidentEquipmentItemsCollection = null;
                mIncidentRelatedStandardsCollection = null;
                GetCommandUpdateLogic();
            }

            // Document status is fetched only when a revision is referenced; otherwise
            // RevisionDescription shows just the title.
            if (mRaisedAgainstRevisionID != -1)
            {
                mDocumentStatus = DocumentRevisionStatus.GetDocumentRevisionStatus(mRaisedAgainstRevisionID);
            }

            // The occurrence-stage link is loaded only when the occurrences feature is enabled on
            // the application server.
            if (ApplicationServerClientProxy.DefaultInstance().IsFeatureEnabled(BooleanKeyType.FunctionalityWithOccurrences))
            {
                mNonConformanceIncidentStage = NonConformanceOccurrenceIncidentStage.GetNonConformanceOccurrenceIncidentStage(this);
            }
        }
        #endregion // Data Access

        #region Update

        /// <summary>
        /// Database Save for <see cref="Incident"/> using generic session handling interface
        /// </summary>
        protected override BusinessBase DoSave()
        {
            // Saving is handed to the session, which returns the saved object.
            return (BusinessBase) Session2.Instance().SaveObject(this);
        }

        /// <summary>
        /// Creates a parameter sqlcommand to call an Update stored procedure.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete uses the base parameters; DoDeleteUpdate also passes these to the
            // occurrence-aware delete procedure.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList parameterList = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                // Only a modify sends @ID first; an insert sends @CreatedByPersonID last instead.
                parameterList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
            }
            // The third argument is -1 for IDs and numbers, string.Empty for text and null for
            // dates. Display names and paths are not sent.
            parameterList.Add(ConnectionFactory.GetParameter("@IncidentSourceTypeID", mIncidentSourceTypeID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@AuditID", mAuditID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RecordedByPersonID", mRecordedByPersonID, -1, "Sql"));
            // Sends the contact instead of the raising person when a customer is set, matching how
            // Fetch reads columns 20 and 21.
            parameterList.Add(ConnectionFactory.GetParameter("@RaisingPersonID", mRaisingCustomerID == -1 ? mRaisingPersonID : mRaisingContactID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisingCustomerID", mRaisingCustomerID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstSupplierID", mRaisedAgainstSupplierID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstRevisionID", mRaisedAgainstRevisionID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstDepartmentID", mRaisedAgainstDepartmentID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstAreaOfStandardID", mRaisedAgainstAreaOfStandardID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstProcessID", mRaisedAgainstProcessID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstPersonID", mRaisedAgainstPersonID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedAgainstProductServiceID", mRaisedAgainstProductServiceID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Number", mNumber, string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedDate", mRaisedDate.DBValue, null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@TargetDate", mTargetDate.DBValue, null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ClosedDate", mClosedDate.DBValue, null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ClosedByPersonID", mClosedByPersonID, -1, "Sql"));
            // Details and Keywords are trimmed on the way out; the object's own values stay
            // untrimmed.
            parameterList.Add(ConnectionFactory.GetParameter("@Details", mDetails.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@CurrencyID", mCurrencyID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Cost1", mCost1, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Cost2", mCost2, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Cost3", mCost3, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Cost4", mCost4, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Cost5", mCost5, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@TotalCost", mTotalCost, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Time1", mTime1, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Time2", mTime2, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Time3", mTime3, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Time4", mTime4, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Time5", mTime5, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@TotalTime", mTotalTime, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@DurationUnitID", mDurationUnitID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RootCauseID", mRootCauseID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@ResolutionID", mResolutionID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@StatusID", mStatusID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@SeverityID", mSeverityID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@FaultCategoryID", mFaultCategoryID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@Keywords", mKeywords.Trim(), string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField1ID", mUserDefinedField1ID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField2ID", mUserDefinedField2ID, -1, "Sql"));
            // User defined dates go as their SmartDate DBValue, like the raised, target and closed
            // dates.
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField3", mUserDefinedField3.DBValue, null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField4", mUserDefinedField4.DBValue, null, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField5PersonID", mUserDefinedField5PersonID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField6PersonID", mUserDefinedField6PersonID, -1, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField7", mUserDefinedField7, string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@UserDefinedField8", mUserDefinedField8, string.Empty, "Sql"));
            parameterList.Add(ConnectionFactory.GetParameter("@RaisedFromQuestionID", this.mRaisedFromAuditQuestionID, -1, "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameterList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }

            return (IDataParameter[]) parameterList.ToArray(typeof (IDataParameter));
        }

        /// <summary>
        /// Overridden so that automatic agents can do work before the update/insert/delete
        /// </summary>
        /// <param name="args"></param>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Make sure parent has been assigned
            base.DoBeforeUpdate(args);
            // After the base step, a new incident with a parent-ID property name gets that
            // property set to args.Parent.ID through reflection; an unknown property name is
            // skipped silently.
            if (IsNew && mParentIDField.Trim().Length > 0)
            {
                PropertyInfo pi = GetType().GetProperty(mParentIDField);
                if (pi != null)
                {
                    pi.SetValue(this, args.Parent.ID, null);
                }
            }
        }

        /// <summary>
        /// Deletes the <see cref="Incident"/> object from database.
        /// </summary>
        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // With occurrences enabled the delete runs "DeleteIncidentWithOccurrenceByPK" in the
            // update transaction; otherwise the base delete is used.
            if (ApplicationServerClientProxy.DefaultInstance().IsFeatureEnabled(BooleanKeyType.FunctionalityWithOccurrences))
            {
                helper.ExecuteNonQuery(args.Transaction, "DeleteIncidentWithOccurrenceByPK", GetParametersCollection(BusinessBaseUpdateType.Delete));
            }
            else
            {
                base.DoDeleteUpdate(helper, args);
            }
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Events are queued after the base insert. "AuditIncident Added" is queued for every
            // insert, with or without an audit, and "IncidentNonConformance Added" only when an
            // occurrence stage is linked.
            base.DoInsertUpdate(helper, args);
            args.AddEvent("Incident", "Added");
            args.AddEvent("AuditIncident", "Added");                

            if (this.OccurrenceIncidentStageID != -1)
            {
                args.AddEvent("IncidentNonConformance", "Added");
            }
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoModifyUpdate(helper, args);
            args.AddEvent("Incident", "Updated");
            // Reset before the audit checks, so it is only true after a modify in which this
            // incident completed its audit.
            mLastFindingClosed = false;

            if (mAuditID != -1)
            {                
                // args.ServerObject holds the values from before this save, so the status
                // transition is old status to new status.
                Incident incidentOldValues = args.ServerObject as Incident;
                
                bool shouldAddAuditIncident = true;

                // The open-findings count is taken after base.DoModifyUpdate, in the same
                // transaction. When a transition to Closed leaves 0 open findings, this was the
                // last one: e.g. an audit with findings A and B, B already closed, closing A gives
                // 0, and the audit is updated.
                if (mStatusID == (int) SystemIncidentStatus.Closed && incidentOldValues.StatusID != (int) SystemIncidentStatus.Closed)
                {
                    //Check If this is the last incident in the Audit to close.
                    int openIncidents = (int)helper.ExecuteScalar(args.Transaction, "SelectAuditOpenFindingsCount", mAuditID);
                    if (openIncidents == 0)
                    {
                        this.UpdateAffectedAudit(args);
                        shouldAddAuditIncident = false;
                    }
                }
                else if (mStatusID == (int) SystemIncidentStatus.Open && incidentOldValues.StatusID == (int) SystemIncidentStatus.Closed)
                {
                    //Re-opening a closed incident.
                    int openIncidents = (int)helper.ExecuteScalar(args.Transaction, "SelectAuditOpenFindingsCount", mAuditID);
                    if (openIncidents == 1)
                    {
                        this.UpdateAffectedAudit(args);
                        shouldAddAuditIncident = false;
                    }
                }

                // When the audit itself was updated, "AuditIncident Updated" is not queued.
                if (shouldAddAuditIncident)
                {
                    args.AddEvent("AuditIncident", "Updated");
                }
            }
            else if(this.OccurrenceIncidentStageID != -1)
            {
                args.AddEvent("IncidentNonConformance", "Updated");
            }
        }

        private void UpdateAffectedAudit(UpdateEventArgs args)
        {
            // The audit is loaded inside the update transaction. With a positive ID its
            // CompleteFindings flag follows whether this incident is now closed, and it is saved
            // in the same update.
            this.mAffectedAudit = AffectedAudit.GetAffectedAudit(this.mAuditID, args.Transaction);
            if (mAffectedAudit.ID > 0)
            {
                mAffectedAudit.CompleteFindings = mStatusID == (int) SystemIncidentStatus.Closed;
                mAffectedAudit.Update(this, args);
                this.mLastFindingClosed = mStatusID == (int) SystemIncidentStatus.Closed;

                // Records the audit as changed by this save, under type name "Audit", so that the
                // session can deal with it too.
                UpdatedObject up = new UpdatedObject();
                up.ID = this.mAuditID;
                up.TypeName = "Audit";

                this.UpdatedList.Add(up);
            }
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Saved in this order: occurrence link, stages, attachments, batches, notes, equipment
            // and related standards. Collections left null by a lazy fetch are not saved, so data
            // never loaded cannot be overwritten.
            if (mNonConformanceIncidentStage != null)
            {
                mNonConformanceIncidentStage.Update(this, args);
            }
            if (mIncidentStagesCollection != null)
            {
                mIncidentStagesCollection.Update(this, args);
            }
            if (mIncidentAttachmentsCollection != null)
            {
                mIncidentAttachmentsCollection.Update(this, args);
            }
            if (mBatchesCollection != null)
            {
                mBatchesCollection.Update(this, args);
            }
            if (mIncidentNotesCollection != null)
            {
                mIncidentNotesCollection.Update(this, args);
            }
            if (mIncidentEquipmentItemsCollection != null)
            {
                mIncidentEquipmentItemsCollection.Update(this, args);
            }
            if (mIncidentRelatedStandardsCollection != null)
            {
                mIncidentRelatedStandardsCollection.Update(this, args);
            }
        }

        /// <summary>
        /// Updates the <see cref="Incident"/> within the supplied transaction.
        /// </summary>
        /// <param name="trans"></param>
        public void Update(IDbTransaction trans)
        {
            // Saves within a transaction the caller owns; commit and rollback stay with the
            // caller.
            UpdateEventArgs args = new UpdateEventArgs(trans);
            DoDataPortalUpdate(args);
        }

        #endregion // Update

        #region Copy from one record to another for mergers

        /// <summary>
        /// Used to update this instance with the values from the Incident object on the client
        /// </summary>
        /// <param name="dbObj"></param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies the values of the given incident into this one. An argument that is not an
            // Incident leaves this object unchanged.
            Incident obj = dbObj as Incident;
            if (obj != null)
            {
                mIncidentSourceTypeID = obj.IncidentSourceTypeID;
                mIncidentSourceTypePath = obj.IncidentSourceTypePath;
                mAuditID = obj.AuditID;
                mAuditTitle = obj.AuditTitle;
                mAuditStatus = obj.AuditStatus;


                mOwnerPersonID = obj.OwnerPersonID;
                mOwnerPersonName = obj.OwnerPersonName;
                
                mRaisingPersonID = obj.RaisingPersonID;
                mRaisingPersonName = obj.RaisingPersonName;
                mRaisedAgainstPersonID = obj.RaisedAgainstPersonID;
                mRaisedAgainstPersonName = obj.RaisedAgainstPersonName;
                mRaisingCustomerID = obj.RaisingCustomerID;
                mRaisingCustomerPath = obj.RaisingCustomerPath;
                mRaisingContactID = obj.RaisingContactID;
                mRaisingContactName = obj.RaisingContactName;
                mRaisedAgainstSupplierID = obj.RaisedAgainstSupplierID;
                mRaisedAgainstSupplierPath = obj.RaisedAgainstSupplierPath;
                mRaisedAgainstRevisionID = obj.RaisedAgainstRevisionID;
                mRaisedAgainstRevisionTitle = obj.RaisedAgainstRevisionTitle;
                mRaisedAgainstDepartmentID = obj.RaisedAgainstDepartmentID;
                mRaisedAgainstDepartmentPath = obj.RaisedAgainstDepartmentPath;
                mRaisedAgainstAreaOfStandardID = obj.RaisedAgainstAreaOfStandardID;
                mRaisedAgainstAreaOfStandardPath = obj.RaisedAgainstAreaOfStandardPath;
                mRaisedAgainstProcessID = obj.RaisedAgainstProcessID;
                mRaisedAgainstProcessDescription = obj.RaisedAgainstProcessDescription;
                mRaisedAgainstProductServiceID = obj.RaisedAgainstProductServiceID;
                mRaisedAgainstProductServiceDescription = obj.RaisedAgainstProductServiceDescription;

                mNumber = obj.Number;
                // Dates are copied as formatted text and reparsed into this object's own
                // SmartDates, not by sharing the SmartDate values.
                mRaisedDate.Text = obj.RaisedDate;
                mTargetDate.Text = obj.TargetDate;
                mClosedDate.Text = obj.ClosedDate;
                mClosedByPersonID = obj.ClosedByPersonID;
                mClosedByPersonName = obj.ClosedByPersonName;
                mDetails = obj.Details;
                mCurrencyID = obj.CurrencyID;
                mCurrencyName = obj.CurrencyName;
                mCurrencySymbol = obj.CurrencySymbol;
                mCost1 = obj.Cost1;
                mCost2 = obj.Cost2;
                mCost3 = obj.Cost3;
                mCost4 = obj.Cost4;
                mCost5 = obj.Cost5;
                mTotalCost = obj.TotalCost;
                mTime1 = obj.Time1;
                mTime2 = obj.Time2;
                mTime3 = obj.Time3;
                mTime4 = obj.Time4;
                mTime5 = obj.Time5;
                mDurationUnitID = obj.DurationUnitID;
                mDurationUnitName = obj.DurationUnitName;
                mTotalTime = obj.TotalTime;
                mRootCauseID = obj.RootCauseID;
                mRootCausePath = obj.RootCausePath;
                mResolutionID = obj.ResolutionID;
                mResolutionPath = obj.ResolutionPath;
                mStatusID = obj.StatusID;
                mStatusName = obj.StatusName;
                mSeverityID = obj.SeverityID;
                mSeverityName = obj.SeverityName;
                mFaultCategoryID = obj.FaultCategoryID;
                mFaultCategoryPath = obj.FaultCategoryPath;
                mKeywords = obj.Keywords;
                mUserDefinedField1ID = obj.UserDefinedField1ID;
                mUserDefinedField1Path = obj.UserDefinedField1Path;
                mUserDefinedField2ID = obj.UserDefinedField2ID;
                mUserDefinedField2Path = obj.UserDefinedField2Path;
                mUserDefinedField3.Text = obj.UserDefinedField3;
                mUserDefinedField4.Text = obj.UserDefinedField4;
                mUserDefinedField5PersonID = obj.UserDefinedField5PersonID;
                mUserDefinedField5PersonName = obj.UserDefinedField5PersonName;
                mUserDefinedField6PersonID = obj.UserDefinedField6PersonID;
                mUserDefinedField6PersonName = obj.UserDefinedField6PersonName;
                mUserDefinedField7 = obj.UserDefinedField7;
                mUserDefinedField8 = obj.UserDefinedField8;
                // Document status goes through the property; the raised-from-question fields are
                // read from the other instance's private fields, which C# allows within the class.
                DocumentStatus = obj.DocumentStatus;
                mSignatureCount = obj.SignatureCount;
                this.mRaisedFromAuditQuestionID = obj.mRaisedFromAuditQuestionID;
                this.mRaisedFromAuditQuestionText = obj.mRaisedFromAuditQuestionText;
            }
        }

        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            // Copying is forced when the given incident references a document revision
            // (AssociatedDocumentID above -1) or when the signature counts differ: revision 7
            // forces it, and counts 2 and 3 force it.
            Incident obj = dbObj as Incident;

            if (obj.AssociatedDocumentID > -1)
                return true;

            return this.SignatureCount != obj.SignatureCount;
        }

        protected override void ResetCalculatedValues()
        {
            // Marks all three caches stale, so CanClose, StagesCount and BatchesCount are computed
            // again from the collections or the server on their next read.
            mCanCloseIsValid = false;
            mStagesCountIsValid = false;
            mBatchesCountIsValid = false;
        }

        protected override void PublishDeletedEvent(BacchusCachableBase obj)
        {
            // After the base event, an audit finding also publishes "AuditIncident Deleted" so
            // listeners on the audit side hear of it.
            base.PublishDeletedEvent(obj);

            if (mAuditID != -1)
            {
                PublishToChannel("AuditIncident", "Deleted", this);
            }
        }

        #endregion 

        #region Check Rules

        protected override void CheckDelayedRules()
        {
            // Evaluating IsNumberDuplicate is more than a check: while the number is blank it
            // first generates one, so the incident gets its number here.
            BrokenRules.Assert("IncidentNumberNotUnique", "The Number specified for the Non-Conformance is not unique in the system", "Number", this.IsNumberDuplicate());
            BrokenRules.Assert("NoIncidentRecorderSpecified", "Recorder of Non-Conformance has not been specified", "RecordedByPersonID", mRecordedByPersonID == -1);
            BrokenRules.Assert("NoRaisedDateSpecified", "Raised Date of Non-Conformance has not been specified", "RaisedDate", mRaisedDate.IsEmpty);
            BrokenRules.Assert("NoStatusSpecified", "Status of Non-Conformance has not been specified", "StatusID", mStatusID == -1);
            // The three required-value rules cover recorder, raised date and status.
            base.CheckDelayedRules();
        }

        /// <summary>
        /// Check for errors in the values stored in properties
        /// before a Save takes place.
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // Three close conditions are checked independently so that every missing part gets its
            // own message.
            bool closedDateExists = !this.mClosedDate.IsEmpty;
            bool closedByExists = (this.mClosedByPersonID != -1);
            bool statusClosed = (this.StatusID == (int) SystemIncidentStatus.Closed);

            BrokenRules.Assert("SourceNull", "You must select a source for the Non-Conformance", Source, mIncidentSourceTypeID == -1);
            // Closing with a date and a person is blocked while any stage is open; reading
            // CanCloseIncident may load the stages.
            BrokenRules.Assert("CannotCloseIncident", "Cannot close Non-Conformance until all associated Stages are closed", "Incident", closedDateExists && closedByExists && (this.CanCloseIncident == false));

            // Skipped only when a closing person is set but there is no closed date and the status
            // is not Closed; in that case these three rules are neither raised nor cleared here.
            if (closedDateExists || !closedByExists || statusClosed)
            {
                // Examples: status Closed with no date and no person breaks NoClosedDate and
                // NoClosingPerson; a date with status Open and no person breaks NoClosingPerson
                // and NoClosedStatus.
                BrokenRules.Assert("NoClosedDate", "A Closed Date must be specified to close the Record", "ClosedDate", statusClosed && !closedDateExists);
                BrokenRules.Assert("NoClosingPerson", "A name is required to close the Record", "ClosedByPersonID", (closedDateExists || statusClosed) && !closedByExists);
                BrokenRules.Assert("NoClosedStatus", "You must set the status to Closed in order to close the Non-Conformance", "StatusID", closedDateExists && !statusClosed);

            }

            // Only a fully closed incident turns missing mandatory fields into broken rules;
            // before that, CheckMyWarnings reports them as warnings.
            if (this.Closed)
            {
                IEnumerable<IncidentMandatoryField> mandatoryFields = this.GetMandatoryFieldsForSource();
                foreach (var field in mandatoryFields)
                {
                    if (field.IsValidForIncident(this) == false)
                    {
                        BrokenRules.Assert(field.Identifier, field.DescriptionText, field.PropertyName, true);
                    }
                }
            }
            base.CheckSimpleRules();
        }

        private IEnumerable<IncidentMandatoryField> GetMandatoryFieldsForSource()
        {
            // The mandatory fields are looked up for the current source type; the set's entries
            // are cast to IncidentMandatoryField.
            IncidentMandatoryFieldSet mandatoryFieldSet = IncidentMandatoryFieldSet.GetMandatoryFieldSetForSource(this.mIncidentSourceTypeID);
            return mandatoryFieldSet.MandatoryFields.Cast<IncidentMandatoryField>();
        }

        protected override void CheckMyWarnings()
        {
            // A closed incident gets no warnings. An open one is warned when overdue, and when it
            // could be closed, each mandatory field still missing for its source is warned about
            // too.
            if (!this.Closed)
            {
                this.Warnings.Assert("IncidentTargetDateOverdue", "This Record is overdue", TargetDateFieldName, this.IsOverdue);

                if (this.CanClose)
                {
                    IEnumerable<IncidentMandatoryField> mandatoryFields = this.GetMandatoryFieldsForSource();
                    foreach (var field in mandatoryFields)
                    {
                        if (field.IsValidForIncident(this) == false)
                        {
                            this.Warnings.Assert(field.Identifier, field.DescriptionText, field.PropertyName, true);
                        }
                    }
                }
            }
        }

        #endregion // Check Rules

        #region Set Defaults

        protected override void AssignServerDefaults()
        {
            // The source template is applied here only when ExcludeFields asked for it, and the
            // flags are then cleared so it happens once.
            if (mApplyTemplateOnSave)
            {
                AssignTemplateFromSourceID();
                mApplyTemplateOnSave = false;
                mOverwriteTemplateField = AlwaysOverwriteTemplateField.None;
            }

            // An empty target date takes the latest stage target date, but only when the stages
            // are loaded, since the calculation reads the field directly.
            if (mTargetDate.IsEmpty && this.IncidentStagesCollectionLoaded)
            {
                mTargetDate.Text = CalculateLatestStageTargetDate();
            }

            // Created-by is set only once, the first time this runs while it is still -1.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }


        protected override void AssignClientDefaults()
        {
            // Each default fills only a value that is still unset, so a fetched or template value
            // is never replaced.
            if (mDurationUnitID == -1)
            {
                mDurationUnitID = (int) DurationUnit.Days;
            }
            if (mRaisedDate.IsEmpty)
            {
                // Today's date formatted with "g" (short date and short time), so the time part is
                // midnight.
                mRaisedDate.Text = DateTime.Today.ToString("g");
            }
            if(mRecordedByPersonID == -1)
            {
                // Recorder defaults to the current user, with the name set as well so the display
                // is right before any fetch.
                mRecordedByPersonID = IdentityUtils.GetCurrentUserID();
                mRecordedByPersonName = IdentityUtils.GetCurrentUserFullName();
            }

            base.AssignClientDefaults();
        }

        #endregion

        /// <summary>
        /// Refetch the DataBinding Source from the database
        /// </summary>
        protected override void ReFetch()
        {
            // Reloads this incident by its own ID.
            Fetch(this.ID);
        }

        /// <summary>
        /// Friendly Name (supplied for use in session events).
        /// </summary>
        public override string FriendlyName
        {
            // The number; it is blank until entered or generated during the rule checks.
            get { return Number; }
        }

        private bool IsNumberDuplicate()
        {
            int duplicates;
            // A blank number is generated and regenerated with the offset raised by 1 until no
            // other incident uses it; an entered number is checked only once. E.g. counter 41 with
            // "NC-41" taken: offset 0 gives "NC-41" (duplicate), offset 1 gives "NC-42" (free),
            // and the result is false.
            bool generateNumber = string.IsNullOrEmpty(mNumber.Trim());
            mNumberOffset = 0;
            do
            {
                if (generateNumber)
                {
                    GenerateNumber();
                    // The offset is raised after generating, so the first try uses the counter
                    // value unchanged.
                    mNumberOffset++;
                }

                duplicates = this.CountDuplicateIncidentNumbers();
            }
            while (generateNumber && duplicates > 0);

            return duplicates > 0;
        }

        private int CountDuplicateIncidentNumbers()
        {
            // Counts other incidents with the same number; this incident's own ID is excluded, so
            // saving it again does not find itself.
            Condition condition = new Conjunction(new SimpleCondition("Incident.Number", Operator.Equal, mNumber), new SimpleCondition("Incident.ID", Operator.NotEqual, ID));
            RecordsCount count = RecordsCount.GetRecordsCount(condition, "Incident");
            return count.Count;
        }

        #region IAttachLinkables Members

        public OblaVo.Bacchus.BusinessObjects.Common.AttachmentsCollection GetAttachmentsCollection()
        {
            // Goes through the lazy property, so attachments load if they are not loaded yet.
            return this.IncidentAttachmentsCollection;
        }
        #endregion

        #region IExcludeTemplateFields
        public void ExcludeFields(string[] fieldNames)
        {
            // Starts from None and works out the flags from the excluded names. Names must match
            // exactly (ordinal, case-sensitive), and a null array throws when enumerated.
            mOverwriteTemplateField = AlwaysOverwriteTemplateField.None;
            bool ownerFound = false;
            bool targetDateFound = false;

            foreach (string name in fieldNames)
            {
                if (name.Equals(OwnerFieldName))
                {
                    ownerFound = true;
                    continue;
                }
                if (name.Equals(TargetDateFieldName))
                {
                    targetDateFound = true;
                    continue;
                }
                // Excluding the source field means the template of the current source is applied
                // on save instead of now.
                if (name.Equals(Source))
                {
                    mApplyTemplateOnSave = true;
                    continue;
                }
            }

            // A field missing from the exclusion list is always overwritten by templates.
            // ["OwnerPersonID"] gives TargetDate only, and an empty array gives Owner and
            // TargetDate.
            if (ownerFound == false)
            {
                mOverwriteTemplateField = mOverwriteTemplateField | AlwaysOverwriteTemplateField.Owner;
            }
            if (targetDateFound == false)
            {
                mOverwriteTemplateField = mOverwriteTemplateField | AlwaysOverwriteTemplateField.TargetDate;
            }
        }

        #endregion  
        #region IReferencesDocumentRevision
        public int AssociatedDocumentID
        {
            // Same field as RaisedAgainstRevisionID under the document-revision interface; only
            // the notify name differs.
            get
            {
                return mRaisedAgainstRevisionID;
            }
            set
            {
                if (value != mRaisedAgainstRevisionID)
                {
                    mRaisedAgainstRevisionID = value;
                    MarkDirtyNotify("AssociatedDocumentID", mRaisedAgainstRevisionID, String.Empty);
                }
            }
        }

        public string AssociatedDocumentDescription
        {
            get
            {
                return mRaisedAgainstRevisionTitle;
            }
            set
            {
                // Same field as RaisedAgainstRevisionTitle, notified under the interface's name.
                if (value != mRaisedAgainstRevisionTitle)
                {
                    mRaisedAgainstRevisionTitle = value;
                    MarkDirtyNotify("AssociatedDocumentDescription", mRaisedAgainstRevisionTitle, string.Empty);
                }
            }
        }

        public string RevisionDescription
        {
            get 
            {
                // With a revision set and its status loaded, the title gets the current revision
                // reference appended, e.g. "Manual - C"; otherwise the plain title is returned.
                if (mRaisedAgainstRevisionID > -1 && mDocumentStatus != null)
                {
                   return string.Format("{0} - {1}", mRaisedAgainstRevisionTitle, mDocumentStatus.CurrentRevisionReference);
                }
                return mRaisedAgainstRevisionTitle;            
            }
        }

        public DocumentRevisionStatus DocumentStatus
        {
            get
            {
                return mDocumentStatus;
            }
            set
            {
                // Set by FetchChildren and CopyValuesTo; assigning it does not mark the object
                // dirty.
                mDocumentStatus = value;
            }
        }        

        public SignaturesList Signatures
        {
            get
            { 
                // Loads the signature list from the database on every read; nothing is cached.
                return SignaturesList.GetSignaturesList(SignatureRecordType.Incident, ID);
            }
        }

        /// <summary>
        /// Overload the signature build factory method
        /// </summary>
        /// <returns></returns>
        protected override IModuleSignatureBuilder GetSignatureBuilder()
        {
            // Signatures of incidents are built by IncidentSignatureBuilder.
            return new IncidentSignatureBuilder();
        }

        #endregion

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            // Compares this object with args.ServerObject, the pre-save values, after the base
            // entry is filled.
            base.PopulateAuditLogEntry(args, logEntry);
            if (this.Closed && ((Incident) args.ServerObject).Closed)
            {
                // Saved while already closed: the entry is marked as both changed and Open.
                // Reopening adds ElementChanged only, closing now adds Open only, and two open
                // states add nothing.
                logEntry.ActionSubTypes |= (int)MessageGeneratorActionSubTypes.ElementChanged;
                logEntry.ActionSubTypes |= (int)MessageGeneratorActionSubTypes.Open;
            }
            else if (!this.Closed && ((Incident) args.ServerObject).Closed)
            {
                logEntry.ActionSubTypes |= (int)MessageGeneratorActionSubTypes.ElementChanged;
            }
            else if (this.Closed && !((Incident) args.ServerObject).Closed)
            {
                logEntry.ActionSubTypes |= (int)MessageGeneratorActionSubTypes.Open;
            }
        }

        protected override SecurableObjectType ObjectType
        {
            // Incidents use the Incident securable object type, as ApplySecurity also assumes.
            get { return SecurableObjectType.Incident; }
        }

        protected override ModuleKey Module
        {
            // Places the incident in the Incidents module.
            get { return ModuleKey.Incidents; }
        }
    }
}
