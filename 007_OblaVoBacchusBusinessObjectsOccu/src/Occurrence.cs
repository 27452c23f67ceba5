namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	using System;
	using System.Collections.ObjectModel;
	using OblaVo.Bacchus.BusinessObjects.CoreCommon;
	using OblaVo.Bacchus.BusinessObjects.Attributes;
	using OblaVo.Bacchus.BusinessObjects.Core;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using BacchusConcurrencyException = OblaVo.Bacchus.Core.Exceptions.BacchusConcurrencyException;
	using Attachment = OblaVo.Bacchus.BusinessObjects.Core.Attachment;
	using AttachmentItem = OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem;
	using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
	using AttachmentsCollection = OblaVo.Bacchus.BusinessObjects.Core.AttachmentsCollection;
	using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
	using ISupportAttachment = OblaVo.Bacchus.BusinessObjects.Core.ISupportAttachment;
	using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
	using OblaVo.Bacchus.Core.Components;
	using Csla;
	using System.Diagnostics;
	using Csla.Data;
	using System.Data;
	using OblaVo.Bacchus.DataAccess;
	using Csla.Validation;
	using OblaVo.Bacchus.Security.Common;
	using OblaVo.Bacchus.Traceability;
	using OblaVo.Bacchus.ServiceClient;
	using OblaVo.Bacchus.Core.Exceptions;
	using System.Linq;
	using System.Collections.Generic;
	using System.Collections;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes;
	using System.Reflection;
	using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
	using System.Transactions;
	using System.Text;
	using OblaVo.CommonInterfaces;
	using OblaVo.Bacchus.Core.Utilities;
	using OblaVo.ActiveObjects;
	using OblaVo.QueryBuilder;
	using System.Runtime.Remoting.Messaging;

	/// <summary>
	/// This is the BusinessObject of class Occurrence.  
	/// Contains all data that is associated with a particular Occurrence
	/// </summary>
	[Serializable()]
    [ListType(typeof(OccurrencesList))]
	public class Occurrence : OccurrenceBase<Occurrence>, ISupportAttachment, ISupportDeleteStatusCheck, IQPulseDto, IRouteRecipientProvider
	{
        #region locals
        private const string CNumberORMPath = "Occurrence.Number";  //Translates to JavPath
        private const string CIDORMPath = "Occurrence.ID";          //Translates to JavPath

        private string mDataFieldString = string.Empty;
        private int mIncidentOwnerID = -1;
        private bool mLocationIsMandatory;

        [RegisterNotify("___ALL_EVENTS___")]
        private DataFieldList mDataFields = new DataFieldList();

		private int mLocationID = -1;
        private string mLocationName = String.Empty; 
		private int mOriginalLocation = -1;		
		private bool mUserAllowedToView = true;
        private bool mCanEditConfidential = true;
        #endregion

		protected Occurrence()
		{	
			this.SetID(NewID);
            RegisterAndSubscribe();
		}
        private Occurrence(bool markAsChild)
        {
            this.SetID(NewID);
            if (markAsChild)
            {
                this.MarkAsChild();
            }
            RegisterAndSubscribe();
		}

        /// <summary>
        /// Children are saved with their incident, so they are skipped when merging.
        /// </summary>
        public override bool IgnoreDuringMerge
        {
            get { return IsChild; }
        }

        /// <summary>
        /// Gets/Sets                   IncidentID
        /// Max Length                  -
        /// Format                      -
        /// Default Value               -
        /// Unique                      No
        /// Required                    Yes
        /// Foreign Key                 Reference Incident
        /// </summary>  
        [DataType(FieldDataType.Integer)]
		public int IncidentID
		{
			get {return this.ParentID;}
		}

        /// <summary>
        /// Gets/Sets                   IncidentOwnerID
        /// Max Length                  N/A
        /// Format                      N/A
        /// Default Value               N/A
        /// Unique                      N/A
        /// Required                    N/A
        /// Foreign Key                 N/A
        /// </summary>
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [DataType(FieldDataType.Integer)]
        public int IncidentOwnerID
        {
            get { return mIncidentOwnerID; }
        }
        
        /// <summary>
        /// Sets the report type name in derived classes
        /// </summary>
        /// <param name="reportTypeName"></param>
        protected void SetReportTypeName(string reportTypeName)
        {
            this.mReportTypeName = reportTypeName;        
        }
        
        /// <summary>
        /// 
        /// Gets/Sets                   ReportData
        /// Max Length                  -
        /// Format                      -
        /// Default Value               ""
        /// Unique                      No
        /// Required                    Yes
        /// Foreign Key                 No		
        /// </summary>
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        public DataFieldList DataFieldList
        {
            get 
            {
                CanReadProperty("DataFieldList");          
                return mDataFields; 
            }
        }
        
        [DataType(FieldDataType.Boolean)]
        public override bool IsConfidential
        {
            get { return base.IsConfidential; }
            set
            {   // Make sure it's forcibly made confidential if user doesn't
                // have rights to edit that.
                if (mCanEditConfidential)
                {
                    base.IsConfidential = value;
                }
            }
        }

        [DataType(FieldDataType.Integer)]
        public override int IncidentStatusID
        {
            get { return base.IncidentStatusID; }
            set 
            { 
                // The field is written directly, bypassing the base setter, so no property-changed
                // notification is raised for this change.
                mIncidentStatusID = value; 
            }
        }
        
        [DataType(FieldDataType.Boolean)]
        public override bool IsRejected
        {
            get { return base.IsRejected; }
            set 
            {
                base.IsRejected = value;
                // Rejection changes the derived Status value, so a change is raised on "Status" to
                // refresh bindings and auditing.
                PropertyHasChanged("Status");
            }
        }

        [DataType(FieldDataType.Boolean)]
        public override bool IsAccepted
        {
            get { return base.IsAccepted; }
            set
            {
                base.IsAccepted = value;
            }
        }

        public override bool IsThisDirty
        {
            get
            {
                return base.IsThisDirty || mDataFields.IsDirty;
            }
        }

        /// <summary>
        /// Gets/Sets                   RejectReason
        /// Max Length                  -
        /// Format                      -
        /// Default Value               ""
        /// Unique                      No
        /// Required                    Yes
        /// Foreign Key                 No		
        /// </summary>
        [ActionSubType(16384)]
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [DataType(FieldDataType.Integer)]
        public string Status
        {
            get
            {
                // Rejection takes precedence. A record with an incident set is reported as
                // accepted only when it is not rejected.
                if (IsRejected) return Strings.SOccurrenceStatusRejected;

                if (IncidentID != IDifier.NOT_SET_INT)
                    return Strings.SOccurrenceStatusAccepted;
                     
                return Strings.SOccurrenceStatusNew;
            }
        }

        /// <summary>
        /// Gets/Sets                   IsMOR
        /// Max Length                  N/A
        /// Format                      N/A
        /// Default Value               N/A
        /// Unique                      N/A
        /// Required                    N/A
        /// Foreign Key                 N/A
        /// </summary>
        [ActionSubType(32768)]
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [DataType(FieldDataType.Boolean)]
		public override bool IsMOR
		{
			get {return base.IsMOR;}
			set { base.IsMOR = value;}
		}

        [DataType(FieldDataType.String)]
        public override string Title
        {
            get { return base.Title; }
            set { base.Title = value; }
        }

        [DataType(FieldDataType.String)]
        public override string Number
        {
            get { return base.Number; }
            set { base.Number = value; }
        }

        // if the person reported is private to that user
        // (i.e. occurrence is confidential and current user is not 
        // allowed to view confidential stuff and 
        // current user isn't the person reporting
        // and it isn't the current user id),
        // report that the person name is blank - this is a silly cover story in case
        // the Occurrenc is confidential...
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [SystemKeyField("ReportedByPersonID")]
        [DataType(FieldDataType.Integer)]
        public override string ReportedByPersonName
        {
            get 
            {
                // The name is blanked for users without view rights on confidential records,
                // unless they are the reporter themselves.
                if (IsConfidential &&
                    !mUserAllowedToView &&
                    mReportedByPersonID != IdentityUtils.GetCurrentUserID())
                {
                    return string.Empty;
                }
                
                return base.ReportedByPersonName; 
            }
        }

        [ReferenceTypeName("Person")]
        [DataType(FieldDataType.Integer)]
        public override int ReportedByPersonID
        {
            get { return base.ReportedByPersonID; }
            set 
            {
                // On an existing confidential record the reporter can't be changed by users who
                // can't view it, since they see a blanked name.
                if (IsConfidential &&
                    !IsNew &&
                    !mUserAllowedToView)
                {
                    return;   
                }

                base.ReportedByPersonID = value;
            }
        }

        [SystemKeyField("RecordedByPersonID")]
        [DataType(FieldDataType.Integer)]
        public override string RecordedByPersonName
        {
            get 
            {
                // see above for explanation
                if (IsConfidential &&
                    !mUserAllowedToView &&
                    mRecordedByPersonID != IdentityUtils.GetCurrentUserID())
                {
                    return string.Empty;
                }

                return base.RecordedByPersonName; 
            }
        }

        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [ReferenceTypeName("Person")]
        [DataType(FieldDataType.Integer)]
        public override int RecordedByPersonID
        {
            get
            {
                return base.RecordedByPersonID;
            }
            set
            {
                // The same guard as ReportedByPersonID applies: a user who sees the recorder's
                // name blanked can't overwrite the recorder.
                if (IsConfidential &&
                    !IsNew &&
                    !mUserAllowedToView)
                {
                    return;
                }
                base.RecordedByPersonID = value;
            }
        }

        /// <summary>
        /// Audit the date of the occurrence ... since only need a simple string view of the 
        /// date (rather than local time etc) going to convert the date to simple string and use
        /// the REportedDate DataField which has appropriate attributes for that purpose.
        /// </summary>
        [ActionSubType(262144)]
        [Visibility(VisibilityTargets.ReadOnlyControl)]
        [DataType(FieldDataType.Date)]
        public override DateTime ReportedDateTime
        {
            get { return base.ReportedDateTime; }
        }

        [DataType(FieldDataType.Date)]
        public override string ReportedDate
        {
            get { return base.ReportedDate; }
            set { base.ReportedDate = value; }
        }

        /// <summary>
        /// Provides a way for this object to be loaded from SYSVIEW.
        /// you need to explicitly call LoadPropertiesCollections if you
        /// wish to load the collections mechanically (ie outside of Session
        /// mechanism)
        /// </summary>
        public bool FullyLoaded
        {
            get 
            {
                // The collections count as loaded only when both notes and attachments exist.
                // Either one may still be lazily null.
                return (mAttachments != null && mNotes != null);
            }
        }

        [SystemKeyField("LocationID")]
		[DataType(FieldDataType.Integer)]
        public string LocationName
        {
            get { return mLocationName; }
        }

        [ReferenceTypeName("Location")]
		[Visibility(VisibilityTargets.ReadOnlyControl)]
        [DataType(FieldDataType.Integer)]
        public int LocationID
        {
            get { return mLocationID; }
            set 
            { 
                if (mLocationID != value)
                {
                    mLocationID = value;
                    
                    PropertyHasChanged("LocationID");
                }
            }
        }  

        /// <summary>
        /// Occurrences are initially set up as...  Well, their not
        /// ready to be written to the database - yet! Often a few attributes
        /// (such as IncidentID) need setting. So lets make life easy and create
        /// as child and dirty and then set as main, and our friendly ActiveObject
        /// system will read the thing for us and make the change.
        /// This came about when fixing suspect deps that didn't want to
        /// be updated! Various different objects wanted to put this functionality
        /// in (such as occurrenceincident for accepting occurrences, or occurrencer implementations
        /// for adding to the blinkin' system) - ieeeec.
        /// </summary>
        internal void SetAsMain()
        {
            // The object is flagged as main but stays a child, so the ActiveObject system saves it
            // through its parent.
            IsMain = true;
            MarkAsChild();
        }

        protected override void CopyValuesFrom(Occurrence refreshed)
        {
            base.CopyValuesFrom(refreshed);
            SetParentID(refreshed.ParentID);
            // The owner ID is copied because routing parameters depend on it after a refresh.
            mIncidentOwnerID = refreshed.mIncidentOwnerID;  //for routing deps
            ExtendedSecurityInfo = refreshed.ExtendedSecurityInfo;
            this.mLocationID = refreshed.mLocationID;
            // The refreshed location becomes the new baseline for the unchanged-location check in
            // LocationIsValid.
            this.mOriginalLocation = this.mLocationID;
            this.mLocationName = refreshed.mLocationName;
            this.mLocationIsMandatory = refreshed.mLocationIsMandatory;
        }

        /// <summary>
        /// This allows an occurrence to be saved while stored within another BO.
        /// (i.e. as a subset of that other BO).
        /// </summary>
        /// <param name="markDirty">Mark this occurrence as
        /// dirty - ensuring it'll be saved.</param>
        /// <remarks>It implies that it is a child business obeject
        /// stored within another BO.</remarks>
        internal void SetAsChild(bool markDirty)
        {
            MarkAsChild();
            if (markDirty)
                MarkDirty(true);
        }

		protected override object GetIdValue(){return this.ID;}

        /// <summary>
        /// Adds new data fields and updates existing ones from the element collection.
        /// </summary>
        public void ValidateDataFields(UIElementCollection elementCollection)
        {
            foreach (UIElement element in elementCollection)
            {
                BaseDataField dataField = mDataFields.GetDataFieldByName(element.ElementName);

                // Fields missing from the stored data are created from the element definition.
                // Both paths call SetOld so they are not treated as new inserts.
                if (dataField == null)
                {
                    dataField = DataFieldFactory.GetDataField(element.ElementName, element.DataType, null);
                    dataField.ApplyValidators(element.ValidatorCollection);
                    mDataFields.Add(dataField);
                    dataField.SetOld();
                    dataField.PropertyFriendlyName = element.DefaultLabel;
                }
                else
                {
                    dataField.PropertyFriendlyName = element.DefaultLabel;
                    dataField.ApplyValidators(element.ValidatorCollection);
                    dataField.SetOld();
                }
            }
        }

        #region Private classes

        [Serializable()]
        private class NewOccurrenceCriteria : CriteriaBase
        {
            public bool IsChild { get; private set; }

            public int ReportTypeID { get; private set; }

            public string ReportTypeName { get; private set; }

            public NewOccurrenceCriteria(bool ischild, int reportTypeID, string reportTypeName)
                : base(typeof(Occurrence))
            {
                IsChild = ischild;
                ReportTypeID = reportTypeID;
                ReportTypeName = reportTypeName;
            }
        }

        #endregion

        #region Factory Methods
        /// <summary> 
        /// Loads an Occurrence by its ID.
        /// </summary>
        /// <returns>The Occurrence loaded</returns>
        public static Occurrence GetOccurrence(int id)
		{	
            return (Occurrence)Session.Instance().GetObject(new DefaultCriteria(id, typeof(Occurrence)));
		}

        public static Occurrence GetOccurrence(SafeDataReader reader)
        {
            Occurrence occurrence = new Occurrence();
            occurrence.Fetch(reader, false);

            return occurrence;
        }

        public static Occurrence GetOccurrenceAsChild(SafeDataReader reader)
        {
            Occurrence occurrence = new Occurrence(true);
            occurrence.Fetch(reader, true);

            return occurrence;
		}
        /// <summary> 
        /// Retrieve a new Occurrence from the database.
        /// Report Type ID and Parent IncidentId must have been specified.
        /// </summary>
        /// <returns>An Occurrence</returns>
        new public static Occurrence NewOccurrence()
        {
            Occurrence newOcc = Session.Instance().NewObject(new NewOccurrenceCriteria(false, 0, String.Empty)) as Occurrence;
            return newOcc;
        }  
        
        /// <summary> 
        /// Retrieve a new Occurrence from the database.
        /// Report Type ID and Parent IncidentId must have been specified.
        /// </summary>
        /// <returns>An Occurrence</returns>
        new public static Occurrence NewOccurrence(int reportTypeID)
        {
            Occurrence newOcc = Session.Instance().NewObject(new NewOccurrenceCriteria(false, reportTypeID, String.Empty)) as Occurrence;
            return newOcc;
        }

        /// <summary>
        /// Added to support Odin API
        /// </summary>
        /// <param name="reportType"></param>
        /// <returns></returns>
        new public static Occurrence NewOccurrence(ROReportType reportType)
        {
            Occurrence newOcc = Session.Instance().NewObject(new NewOccurrenceCriteria(false, reportType.ID, reportType.Name)) as Occurrence;
            return newOcc;
        }

        /// <summary>
        /// Modified to support Odin API
        /// </summary>
        /// <param name="reportType"></param>
        /// <param name="isChild"></param>
        /// <returns></returns>
        new public static Occurrence NewOccurrence(ROReportType reportType, bool isChild)
        {
            Occurrence newOcc = Session.Instance().NewObject(new NewOccurrenceCriteria(isChild, reportType.ID, reportType.Name)) as Occurrence;
            return newOcc;
        }

        new public static Occurrence NewOccurrence(int reportTypeID, bool isChild)
        {
            Occurrence newOcc = Session.Instance().NewObject(new NewOccurrenceCriteria(isChild, reportTypeID, String.Empty)) as Occurrence;
            return newOcc;
		}

        new public static Occurrence NewOccurrence(bool isChild)
        {
            // No report type is given, so the create step keeps the default report type ID.
            return NewOccurrence(IDifier.NOT_SET_INT, isChild);
        }
        #endregion

        #region Server-side code
        #region Data Access


        /// <summary>
        /// Called by CSLA to obtain a new instance of this class
        /// this should set the ID and can optionally get items
        /// such as instance specific permissions.
        /// </summary>
        /// <returns></returns>
        protected override void DataPortal_Create(Object criteria)
        {
            NewOccurrenceCriteria item = (NewOccurrenceCriteria)criteria;
            if (item != null)
            {
                if (item.IsChild)
                    MarkAsChild();

                // If a ReportTypeName has been provided, then it will be used
                // to select the Report Type ID.
                if (item.ReportTypeID > 0)
                    ReportTypeID = item.ReportTypeID;

                if (!String.IsNullOrEmpty(item.ReportTypeName))
                    SetReportTypeName(item.ReportTypeName);

                ReportType rt = ReportType.GetReportType(ReportTypeID);
                // The report type's default confidentiality is set on the field directly,
                // bypassing the IsConfidential permission check.
                mIsConfidential = rt.ConfidentialByDefault;

                // Determine if routing is configured and if admin is using admin console
                // if not then we don't need to mandate the direction any more...
                mLocationIsMandatory = ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(IdentityUtils.GetCurrentUserConnectionID());
            }        
        }  

        protected override void AddServerSideRules()
        {
            ValidationRules.AddServerRule(new RuleHandler(NumberNotUniqueRule), "Number");
            ValidationRules.AddServerRule(new RuleHandler(CommonRuleFactory.ForeignKeyRequired), new RuleArgs("RecordedByPersonID"));
            ValidationRules.AddServerRule(new RuleHandler(Csla.Validation.CommonRules.StringRequired), new RuleArgs("RecordedDate"));
            ValidationRules.AddServerRule(new RuleHandler(LocationMandatory), new RuleArgs("LocationID"));
        }   
        
        protected override void AddClientSideRules()
        {
               base.AddClientSideRules();

               // The client-side location rule is added only once a report type is known, because
               // LocationMandatory loads the report type by ID.
               if (mReportTypeID > 0)
               {
                    ValidationRules.AddRule(new RuleHandler(LocationMandatory), new RuleArgs("LocationID"));                   
               }
        }  

        //Checks location is used and has a value and they have changed it       
        private static bool LocationIsValid(Occurrence occ, bool isMandatory, RuleArgs e)
        {
            // LocationID is used for the occurrence and it has a value and it has been
            // changed by the user
            if (isMandatory)
            {
                // For an existing record with no location, validation passes if the location has
                // not changed since load. This lets records saved before the rule applied be
                // edited without choosing a location. A new record, or one whose location was
                // cleared by the user, still fails the rule.
                if (!occ.IsNew && occ.LocationID == IDifier.NOT_SET_INT)
                {
                    if (occ.mLocationID == occ.mOriginalLocation)
                    {
                        return true;
                    }
                }

                if (occ.LocationID == IDifier.NOT_SET_INT)
                {
                    e.Description = "Location must be specified";
                    e.Severity = RuleSeverity.Error;
                    return false;
                }
            }
            return true;
        }

        //Location is mandatory when the report type says so
        public static bool LocationMandatory(object target, RuleArgs e)
        {
            Occurrence occ = (Occurrence)target;
            ReportType rt = ReportType.GetReportType(occ.ReportTypeID);
            // The mandatory flag comes from the report type, not from mLocationIsMandatory, so
            // routing configuration does not affect this rule.
            return LocationIsValid(occ, rt.LocationIsMandatory, e);
        }


        /// <summary>
        /// If there are no occurrences with this number (EXCLUDING this
        /// occurrence - if this occurrence has been previously
        /// saved) .. then the number is considered unique.
        /// .. So long as a valid report type has been specified!!
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"> a validation method that will be applied against this
        /// object.</param>
        /// <returns></returns>
        public static bool NumberNotUniqueRule(object target, RuleArgs e)
        {
            Occurrence occ = (Occurrence)target;

            // We mustn't generate a new number until the number of duplicates is zero
            int duplicateCount;
            bool numberNotEntered = String.IsNullOrWhiteSpace(occ.Number);
            // When no number was entered, numbers are drawn from the report type's sequence until
            // one has no duplicates. The loop only ends when a free number comes back, or when an
            // empty number has no duplicates.
            do
            {
                if (numberNotEntered)
                {
                    // Generating a number here gives the rule a side effect: validation can change
                    // the Number property.
                    occ.Number = occ.GetNewNumber();
                }

                // The occurrence's own ID is excluded, so re-saving an existing record does not
                // count its own number as a clash.
                duplicateCount = CountDuplicateOccurrenceNumbers(occ.Number, occ.ID);

            } while (numberNotEntered && duplicateCount > 0);

            // A user-entered number is checked once and never replaced, so a clash is reported as
            // a validation error.
            if (duplicateCount > 0)
            {
                e.Description = Strings.SOccurrenceNumberNotUnique;
                return false;
            }

            return true;
        }

        private static int CountDuplicateOccurrenceNumbers(string number, int occurrenceId)
        {
            Filters.Conditions.Condition condition =
                new Filters.Conditions.Conjunction(
                            new Filters.Conditions.SimpleCondition(CNumberORMPath, Filters.Conditions.Operator.Equal, number),
                            new Filters.Conditions.SimpleCondition(CIDORMPath, Filters.Conditions.Operator.NotEqual, occurrenceId));

            RecordsCount recordsCount = RecordsCount.GetRecordsCount(condition, "Occurrence");
            return recordsCount.Count;
        }

        protected override void AssignServerDefaults()
        {
            //RecordedByPersonID
            if (this.mRecordedByPersonID == IDifier.NOT_SET_INT)
                this.mRecordedByPersonID = IdentityUtils.GetCurrentUserID();

            if (this.mRecordedDate.IsEmpty)
                this.mRecordedDate.Date = DateTime.Now;

            base.AssignServerDefaults();
        }

        /// <summary>
        /// Gets a new auto-generated number for the Occurrence.
        /// </summary>
        /// <returns>A new Number.</returns>
        private string GetNewNumber()
        {
            if (this.mReportTypeID != IDifier.NOT_SET_INT)
            {
                //Create parameter collection
                Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                parameters.Add(ConnectionFactory.GetParameter("ID", this.mReportTypeID, -1));
                parameters.Add(ConnectionFactory.GetParameter("DefaultID", 1, -1));

                using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("SelectOccurrenceNumberSequenceByReportTypeID", parameters, ConnectionID)))
                {
                    if (reader.Read())
                    {
                        string prefix = reader.GetString("Prefix");
                        long number = reader.GetInt64("Number");
                        // The number is the prefix followed directly by the sequence value. For
                        // example, prefix "OCC-" and number 42 give "OCC-42".
                        return string.Format("{0}{1}", prefix, number);
                    }
                }
            }

            // An empty string is returned when the report type is unset or the sequence returns no
            // row. Because an empty number stays "not entered", a duplicate count above zero for
            // the empty string would keep the loop running.
            return string.Empty;
        }

        #endregion

        #region Notes

        /// <summary>
        /// This method is for internal use only.
        /// You should not call this method directly.
        /// </summary>
        public void FetchNote(SafeDataReader reader)
        {
            mNotes.Add(OccurrenceNote.GetOccurrenceNote(reader, true));
        }
        #endregion

        #region Attachment
        /// <summary>
        /// This method is for internal use only.
        /// You should not call this method directly.
        /// </summary>
        public void FetchAttachment(SafeDataReader reader)
        {
            mAttachments.Add(Attachment.GetAttachment(reader));
        }

        public void FetchAttachmentItem(SafeDataReader reader)
        {
            Attachment attachment = mAttachments.ItemByID(reader.GetInt32("AttachmentID"));

            // Item rows for attachments not in the collection are skipped.
            if (attachment != null)
            {
                attachment.AttachmentItems.Add(AttachmentItem.GetAttachmentItem(reader));
            }
        }
        #endregion
        #region SELECT Statements

        /// <summary>
        /// Required in order to retrieve the business object
        /// via Javlin 
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("Occurrence");
        }

        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            FieldCollection collection = OccurrenceBase<Occurrence>.GetSelectProperties();
            collection.Add(new Field("Occurrence.ReportDataXml"));
            collection.Add(new Field("Occurrence.IncidentID.OwnerPersonID"));
            collection.Add(new Field("Occurrence.LocationID"));
            collection.Add(new Field("Occurrence.LocationID.Name"));
            collection.Add(new Field("Occurrence.LocationID.CalculatedPath"));

            return collection;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // add the datafields
            if (textBased)
            {
                this.mDataFieldString = reader.GetString("ReportDataXml");
                this.mIncidentOwnerID = reader.GetInt32("IncidentOwnerID");
            }
            else
            {
                int resultSize = GetSelectProperties().Count;
                // Index reads assume ReportDataXml and the incident owner ID are fifth and fourth
                // from the end of GetSelectProperties. Adding a field after
                // LocationID.CalculatedPath in GetPropertiesForType shifts these offsets. For
                // example, with 40 properties the XML is read from column 35 and the owner from
                // column 36.
                this.mDataFieldString = reader.GetString(resultSize - 5);
                this.mIncidentOwnerID = reader.GetInt32(resultSize - 4);
            }

            //just put them in the datafields list
            this.mDataFields = new DataFieldList();
            this.mDataFields.FromXml(this.mDataFieldString);
            // The object is marked old before base.Fetch runs, so a freshly loaded occurrence is
            // not reported as new or dirty.
            this.MarkOld();

            base.Fetch(reader, textBased);

            // Process confidential fields
            this.ProcessConfidentialFields();
            if (textBased)
            {
                // Only the text-based path reads the routing flag.
                mLocationIsMandatory = ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(IdentityUtils.GetCurrentUserConnectionID());
            }
        }

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            base.FetchViaColumnNames(reader);

            this.mLocationID = reader.GetInt32("LocationID");
            this.mLocationName = reader.GetString("LocationName");  
            this.mOriginalLocation = this.mLocationID;
        }

        protected override void FetchViaIndex(SafeDataReader reader)
        {
            base.FetchViaIndex(reader);

			// These fixed ordinals must match the column order produced for the index-based fetch.
			// If they disagree, a location ID or name is silently read from the wrong column.
			this.mLocationID = reader.GetInt32(28);
			this.mLocationName = reader.GetString(29);
            this.mOriginalLocation = this.mLocationID;
        }

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            // don't try to bring back attachments for child occurrences
            // if the Occurrence is a child then it's already been brought back with
            // the parent incident
            if (IsChild)
            {
                // Child occurrences are loaded with their parent incident, so reading attachment
                // result sets here would consume the parent's reader.
                return;
            }

            base.FetchChildCollectionsFromReader(reader);

            // Attachment items arrive in the next result set, after the child collections read by
            // the base.
            reader.NextResult();
            FetchAttachmentItems(reader);
        }

        /// <summary>
        /// Whether attachments have been loaded yet
        /// </summary>
        public bool AttachmentsLoaded
        {
            get
            {
                return (mAttachments != null);
            }
        }

        private void FetchAttachmentItems(SafeDataReader reader)
        {
            mAttachments.InitialiseAttachmentItems();
            while (reader.Read())
            {
                 Attachment attachment = mAttachments.ItemByID(reader.GetInt32("AttachmentID"));
                // Each item row must belong to an attachment already loaded. An unknown
                // AttachmentID leaves the lookup null and this call throws.
                attachment.FetchAttachmentItem(reader);
            }
        }

        #endregion

        #region Security
		/// <summary>
		/// Before fetching etc - need to attach instance specific permissions if
		/// any available
		/// </summary>
		protected override void ApplySecurity()
        {
            SecurityClient client = SecurityClient.GetInstance();

            this.ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(
                IdentityUtils.GetCurrentUserSessionID(),
                this,
                SecurableObjectType.Occurrence,
                IdentityUtils.GetCurrentUserID(),
                this.ID);

            //careful here! We just retrieved the permissions in lines
            //above! Additionally, the order is important as we use the
            //ExtendedSecurityInfo in CanView - and the BacchusBusinessBase version 
            //of the method!!!

            mCanView = client.CanView(IdentityUtils.GetCurrentUserSessionID(), this, SecurableCommandID.OccurrenceView);
        }

        /// <summary>
        /// Occurrence specific concurrency checks
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="serverState"></param>
        protected override void CheckConcurrency(IBacchusGenericBusinessBase parent, Occurrence serverState)
        {

            // For a child with a saved record, a parent ID that differs from the server's means
            // another user accepted or transferred the occurrence. An unset local parent ID
            // indicates acceptance, and the error carries the AcceptedOccurrencyConcurrency key
            // prefix before the "|".
            if (IsChild && !IsNew)
            {
                if (ParentID != serverState.ParentID)
                {
                    string err = ParentID == IDifier.NOT_SET_INT ?
                        string.Format("{0}|{1}", AcceptedOccurrencyConcurrency, string.Format(Strings.SAcceptOccurrenceFailed, FriendlyName)) :
                        string.Format(Strings.STransferOccurrenceFailed, FriendlyName);

                    ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule("CollectionConcurrency", err));
                    // The error rule is recorded before throwing, so the message is available
                    // through the broken rules.
                    throw new BacchusConcurrencyException();
                }
            }
            else if (!IsNew && IncidentID != serverState.IncidentID)
            {
                ValidationRules.CheckRule(CommonRuleFactory.GetAssertErrorRule(
                    "CollectionConcurrency",
                    string.Format(Strings.SOccurrenceHasBeenAccepted, FriendlyName)));

                throw new BacchusConcurrencyException();
            }

            base.CheckConcurrency(parent, serverState);
        }

        public const string AcceptedOccurrencyConcurrency = "AccepetedOccurrenceConcurrency";

        protected override Occurrence GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (!IsChild)
            {
                // Incidents get loaded in different ways for different situations...
                return base.GetServerObject(parentServerObject);
            }

            // This ain't gonna work for transferred occurrences in the UC.
            Occurrence serverObject = ((OccurrenceIncident)parentServerObject).Occurrences.ItemByID(ID);

            if (serverObject == null)
            {
                // This is the new transferred occurrence being transferred into the incident.
                // Need to get the incarnation dependent object being accepted.
                OccurrenceIncident incarnation = (OccurrenceIncident)base.ParentCollection.Parent;
                // If the parent does not hold it yet, the occurrence is being transferred in, so
                // it is looked up in that incident's accepted-transferred list.
                serverObject = incarnation.mAcceptedTransferredOccurrences.Find(item => item.ID == ID);
            }

            return serverObject;
        }

        #endregion        

        #region lazy loading
		public void InitialiseAttachments()
		{
			if (mAttachments == null)
			{
                // The collection is created empty, and its items are set up with one call rather
                // than per attachment.
                mAttachments = AttachmentsCollection.NewAttachmentsCollection();
                //lazy initialise the attachments: load all their items with a single
                //stored procedure call - no etas for individual attachment items
				mAttachments.InitialiseAttachmentItems();

                // The new collection is registered so its events reach this object.
                RegisterAndSubscribe();
			}
		}

		public void InitialiseNotes()
		{
			if (mNotes == null)
			{
                mNotes = OccurrenceNotesCollection.NewOccurrenceNotesCollection();
                RegisterAndSubscribe();
			}
		}
        
        protected override void ReFetch()
        {
            // Only top-level occurrences refetch. A child occurrence is refreshed through its
            // incident.
            if (!IsChild)
            {
                //a re-fetch of incidents doesn't turn out well at all
                //it turns into a re-fetch of the occurrences + all associated
                //objects and well you know the rest...
                Fetch(ID);
            }
        }

        #endregion

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses only the base parameters. Insert and update also send the report XML and
            // the location.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            Collection<IDataParameter> parameters = base.GetParametersCollection(updateType);

            parameters.Add(ConnectionFactory.GetParameter("ReportDataXml", this.mDataFields.GetXml(), "", DbType.Xml));
            // A location of -1 is passed as the null marker for this parameter.
            parameters.Add(ConnectionFactory.GetParameter("LocationID", this.mLocationID, -1));

            return parameters;
        }

        protected override void AfterFetch()
        {
            // Display values are not looked up while an ambient transaction is active, so fetches
            // inside a save don't run extra queries.
            if (Transaction.Current == null)
            {
                PopulateReferenceListDisplayValues();
            }
            base.AfterFetch();
        }

        //only children of incidents need have their updated type and key 
        //set when updated
        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
            base.DoModifyUpdate(args);

            // Children report their update to the parent collection so the incident can track
            // which occurrences changed.
            if (IsChild && ParentCollection != null)
            {
                ParentCollection.AddUpdatedObject(new UpdatedObject() { UpdatedType = this.GetType(), Key = this.ID});
            }
        }
                
        #endregion

        public void LoadPropertiesCollections()
        {
            LoadNotes();
            LoadAttachments();
        }

        /// <summary>
        /// Fills in the display values of the reference list data fields.
        /// </summary>
        private void PopulateReferenceListDisplayValues()
        {
            // Only need reference list datafields here...
            DataFieldList referenceListFields = new DataFieldList();

            foreach (BaseDataField field in mDataFields)
            {
                if (field is ReferenceListDataField)
                {
                    referenceListFields.Add(field);
                }
            }

            foreach (ReferenceListDataField dataField in referenceListFields)
            {
                // List IDs above the Occurrence definition are resolved item by item from the
                // comma-separated value. Other lists are resolved with a single stored procedure
                // call. Each ID segment must parse as an integer, or Convert throws.
                if (dataField.ListID > (int) ReferenceListDefinition.Occurrence)
                {
                    // If multiple items, then need a comma separated list of display values...
                    StringBuilder listOfItems = new StringBuilder();
                    int index = 0;
                    // Go and get each display value individually.......
                    foreach (ReferenceListItem item in from id in dataField.Value.ToString().Split(',')
                                                       select ReferenceListItem.GetReferenceListItem(Convert.ToInt32(id)))
                    {
                        // Display values are joined with newlines and have no trailing separator.
                        // The stored procedure branch, by contrast, leaves a trailing newline.
                        if (index++ > 0)
                        {
                            listOfItems.Append(Environment.NewLine);
                        }

                        listOfItems.Append(item.DisplayValue);
                    }

                    dataField.FriendlyValue = listOfItems.ToString();
                }
                else
                {
                    Collection<IDataParameter> parameters = new Collection<IDataParameter>();
                    parameters.Add(ConnectionFactory.GetParameter("ElementName", dataField.Name, null));
                    parameters.Add(ConnectionFactory.GetParameter("Items", dataField.Value.ToString(), null));
                    using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader("GetReferenceItemDisplayValue", parameters, ConnectionID)))
                    {
                        StringBuilder builder = new StringBuilder();
                        while (reader.Read())
                        {
                            builder.Append(reader.GetString(0));
                            builder.Append(Environment.NewLine);
                        }
                        dataField.FriendlyValue = builder.ToString();
                    }
                }
            }
        }

        #region Auditing
        /// <summary>
        /// Override method for audit
        /// </summary>
        protected override ModuleKey Module
        {
            get { return ModuleKey.LorbeLia; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.Occurrence; }
        }

        protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            Occurrence serverObject = args.ServerObject as Occurrence;

            this.mBusinessObjectAuditLogger.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(),
                                                            ID,
                                                            Module,
                                                            FriendlyNameHelper.GetFriendlyName(this),
                                                            ObjectType,
                                                            new OccurrenceProxy(serverObject),
                                                            new OccurrenceProxy(this),
                                                            CreateXmlChangeSetGenerator());

            // Status-change subtypes are added only when the status differs from the server copy.
            // Other changes get the base log entry only.
            if (this.Status == serverObject.Status)
            {
                return;
            }

            if (this.Status == Strings.SOccurrenceStatusAccepted)
            {
                // Bit 1 marks acceptance and bit 2 marks rejection. They are combined into
                // ActionSubTypes without clearing other bits.
                logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceAccepted;
            }

            if (this.Status == Strings.SOccurrenceStatusRejected)
            {
                logEntry.ActionSubTypes |= (int)OccurrenceActionSubTypes.OccurrenceRejected;
            }
        }
        #endregion Auditing

        /// <summary>
        /// Implements ISupportAttachments
        /// </summary>
        public override string FriendlyName
        {
            get { return string.Format("{0} - {1}", mNumber, mReportTypeName); }
        }

        #region Attachment implementation
        public override void LoadAttachments()
        {
            if (mAttachments == null)
            {
                mAttachments = AttachmentsCollection.GetAttachmentsCollection(this);
                mAttachments.CompleteLazyLoad(this);
            }
        }

        public ArrayList DeletableManagedAttachments
        {
            get { return new ArrayList(); }
        }

        public AttachmentsCollection GetAttachmentsCollection()
        {
            return this.mAttachments;
        }
        #endregion

        public override void ProcessConfidentialFields()
        {
            if (mIsConfidential)
            {
                List<SecurableCommandID> nonInstancePermissions =
                    new List<SecurableCommandID>(SecurityClient.GetInstance().GetNonInstanceSpecificPermissions(IdentityUtils.GetCurrentUserSessionID()));

                mUserAllowedToView = (nonInstancePermissions.Contains(SecurableCommandID.ConfidentialOccurrenciesView) || 
                    HasSecurableCommand(SecurableCommandID.ConfidentialOccurrenciesView));

                mCanEditConfidential = (nonInstancePermissions.Contains(SecurableCommandID.ConfidentialOccurrenciesEditConfidential) || 
                    HasSecurableCommand(SecurableCommandID.ConfidentialOccurrenciesEditConfidential));
                // The creator of a new record can always set or clear confidentiality, whatever
                // their permissions.
                mCanEditConfidential |= IsNew;

                string[] confidentialFields = MetadataClient.GetInstance().GetConfidentialFields(IdentityUtils.GetCurrentUserConnectionID());
                List<string> confidentialFieldNames = new List<string>();
                confidentialFieldNames.AddRange(confidentialFields);

                foreach (BaseDataField field in DataFieldList)
                {
                    // Fields are only flagged, never cleared. A field already marked confidential
                    // stays so even for users who are allowed to view.
                    if ((confidentialFieldNames.Contains(field.Name)) &&
                        !mUserAllowedToView)
                    {
                        field.IsConfidential = true;
                    }
                }        
            }
        }

        #region Implementation of IQPulseDto
        public IAsyncResult BeginStatusCheck(AsyncCallback callback, object state)
        {
            // Create the delegate.
            DeleteStatusCheckAsynDelegate del = StatusCheck;
            // The status check runs on a thread-pool thread. EndStatusCheck must be given this
            // same IAsyncResult.
            return del.BeginInvoke(callback, state);
        }     

        public IDeleteStatusCheckResult StatusCheck()
        {
            return OccurrenceDeleteStatusCheck.GetOccurrenceDeleteStatusCheck(this);
        }

        public IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar)
        {
            AsyncResult result = (AsyncResult)ar;
            DeleteStatusCheckAsynDelegate del = (DeleteStatusCheckAsynDelegate)result.AsyncDelegate;
            return del.EndInvoke(ar);
        }

        public object GetFieldValue(string fieldName)
        {
            switch (fieldName)
            {
                case "Title":
                    return Title;
                case "ReportedDateTime":
                    return ReportedDateTime;
                case "IsNew":
                    // For a child, the state comes from the owning incident. A top-level
                    // occurrence always reports new and not closed.
                    if (IsChild)
                    {
                        OccurrenceIncident parentObj = (OccurrenceIncident)ParentCollection.Parent;
                        return parentObj.IsNew;
                    }
                    return true;
                case "IsClosed":
                    if (IsChild)
                    {
                        OccurrenceIncident parentObj = (OccurrenceIncident)ParentCollection.Parent;
                        return parentObj.StatusID == (int)SystemOccurrenceIncidentStatus.Closed;
                    }
                    return false;
                case "ReportType":
                    if (IsChild)
                    {
                        OccurrenceIncident parentObj = (OccurrenceIncident)ParentCollection.Parent;
                        return parentObj.ReportTypeName;
                    }
                    return ReportTypeName;
                case "OccurrenceReportType":
                    return ReportTypeName;
            }

            // Names that don't match a fixed property fall back to data fields. The friendly
            // display value is returned, and null is returned for an unknown name.
            BaseDataField rltBaseDataField = this.DataFieldList.GetDataFieldByName(fieldName);
            if (rltBaseDataField == null)
                return null;
            
            return rltBaseDataField.FriendlyValue; 
        }

        public bool SetFieldValue(string fieldName, object value, IReferenceListItemResolver itemResolver, string columnName = null)
        {
            //occurence object design is unique!
            BaseDataField rltBaseDataField = this.DataFieldList.GetDataFieldByName(fieldName);
            if (rltBaseDataField == null)
                return false;

            if (rltBaseDataField as ReferenceListDataField != null)
            {
                // Reference list fields can't be set without a resolver, and in that case the
                // field is left unchanged.
                if (itemResolver == null)
                    return false;

                rltBaseDataField.Value = itemResolver.GetItemID(
                                        ((ReferenceListDataField)rltBaseDataField).ListID,
                                        ((ReferenceListDataField)rltBaseDataField).Name,
                                        value != null ? value.ToString() : null, 
                                        columnName);
                // Success requires a non-empty input that the resolver mapped to a non-negative
                // int ID. The value is still assigned even when this returns false.
                return (value != null) && (!String.IsNullOrEmpty(value.ToString())) &&
                            (rltBaseDataField.Value is int) && ((int)(rltBaseDataField.Value) >= 0);
            }

            rltBaseDataField.Value = value;
            return true;
        }

        #endregion

        #region IRouteRecipientProvider implementation
        public Dictionary<string, object> Parameters
        {
            get
            {
                Dictionary<string, object> ownerParams = new Dictionary<string, object>();
                // These keys are the parameters used by SelectOccurrenceRoutedRecipients.
                // IsMandatory carries the IsMOR flag.
                ownerParams.Add("LocationID", mLocationID);
                ownerParams.Add("ReportTypeID", mReportTypeID);
                ownerParams.Add("IsMandatory", mIsMOR);

                return ownerParams;
            }
        }

        public string SprocName
        {
            get { return "SelectOccurrenceRoutedRecipients"; }
        }
        #endregion
    }
}
