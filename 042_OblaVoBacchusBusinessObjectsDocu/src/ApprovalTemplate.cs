/*
 * Manages an editable, auditable approval template: a name, a description, a draft-approved flag,
 * the creating person and three child collections (approver templates, document action templates
 * and assigned types). A template is created with a fresh session ID, copied from another
 * template, or fetched by ID through Session2 or the DataPortal. Fetching by ID reads columns by
 * name and loads the approver and action children at once. Building from a caller's reader reads
 * columns by position and leaves those two children null, so their property getters lazy-load them
 * on first use. On save, deletion first unassigns the template from its types, parameters are
 * built per update type, and only child collections that are present are written.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using CSLA;
	using CSLA.Data;
	using System.Collections;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes; 
	using OblaVo.Bacchus.BusinessObjects.Attributes; 
	using OblaVo.Filters.Conditions;
	using GotDotNet.ApplicationBlocks.Data;
	using Observer;
	using OblaVo.Bacchus.DataAccess;
	using System.Reflection;	using OblaVo.Bacchus.Security.Common;
	using OblaVo.CSLAUtils.Session;
	
	
    [Serializable]
    public class ApprovalTemplate : BacchusAuditableBase
    {

        #region Instance Variables

        /// <summary>
        /// Name and description limits are tested on the trimmed text in CheckSimpleRules; for
        /// example, a name of 201 characters after trimming breaks "NameLengthExceeded".
        /// </summary>
        private const int NameLength = 200;
        private const int DescriptionLength = 2000;
        private string mName = string.Empty;
        private string mDescription = string.Empty;
        private bool mUseDraftApproved = false;
        /// <summary>
        /// -1 means no creator is set yet; AssignServerDefaults then fills in the current user.
        /// </summary>
        private int mCreatedByPersonID = -1;
        /// <summary>
        /// New templates start with empty child collections from these initialisers; a null field
        /// means "not loaded" and makes the matching getter fetch it.
        /// </summary>
        [AutoDispose, AutoObserve]
        private ApproverTemplatesCollection mApproverTemplatesCollection = ApproverTemplatesCollection.NewApproverTemplatesCollection();
        [AutoDispose, AutoObserve]
        private DocumentActionTemplatesCollection mDocumentActionTemplatesCollection
            = DocumentActionTemplatesCollection.NewDocumentActionTemplatesCollection();
        [AutoDispose, AutoObserve]
        private ApprovalTemplateAssignedTypesCollection mApprovalTemplateAssignedTypesCollection = ApprovalTemplateAssignedTypesCollection.NewApprovalTemplateAssignedTypesCollection();
        #endregion

        #region Constructors
        /// <summary>
        /// Hidden constructor that should be used with Csla DataPortal.
        /// Use the static create methods in this class.
        /// </summary>
        private ApprovalTemplate()
        {
            RegisterToObjects();
        }

        private ApprovalTemplate(int ID) : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// Chaining to this(Session2.NewID) gives the copy its own ID and empty children before the
        /// source's approver and action templates are appended.
        /// </summary>
        private ApprovalTemplate(ApprovalTemplate existing) : this(Session2.NewID)
        {
            CopyFromExistingTemplate(existing);
        }
        #endregion

        #region Properties
        [Visibility(VisibilityTargets.General)]
        public string Name
        {
            get { return mName; }
            set
            {
                // Only a real change marks the object dirty and raises a notification, so
                // assigning the current value again does nothing.
                if (value != mName)
                {
                    mName = value;
                    MarkDirtyNotify("Name", mName);
                }
            }
        }

        [Visibility(VisibilityTargets.General)]
        public string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription);
                }
            }
        }

        [Visibility(VisibilityTargets.General)]
        public bool UseDraftApproved
        {
            get { return mUseDraftApproved; }
            set
            {
                if (value != mUseDraftApproved)
                {
                    mUseDraftApproved = value;
                    MarkDirtyNotify("UseDraftApproved", mUseDraftApproved);
                }
            }
        }

        [Visibility(VisibilityTargets.General)]
        public ApproverTemplatesCollection ApproverTemplatesCollection
        {
            get
            {
                // Lazy load: when null, the approvers are fetched with expandGroups false and
                // registered with LazyLoadManager at the current EditLevel.
                if (mApproverTemplatesCollection == null)
                {
                    mApproverTemplatesCollection = ApproverTemplatesCollection.
                        GetApproverTemplatesCollection(this, false);
                    LazyLoadManager.CompleteLazyLoad(this, mApproverTemplatesCollection, EditLevel);
                }
                return mApproverTemplatesCollection;
            }
        }
        
        /// <summary>
        /// Tests the field directly, so checking it never triggers the lazy load.
        /// </summary>
        public bool ApproverTemplatesCollectionLoaded
        {
            get
            {
                return mApproverTemplatesCollection != null;
            }
        }

        [Visibility(VisibilityTargets.General)]
        public DocumentActionTemplatesCollection DocumentActionTemplatesCollection
        {
            get
            {
                if (mDocumentActionTemplatesCollection == null)
                {
                    mDocumentActionTemplatesCollection = DocumentActionTemplatesCollection.GetDocumentActionTemplatesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mDocumentActionTemplatesCollection, EditLevel);
                }
                return mDocumentActionTemplatesCollection;
            }
        }

        public bool DocumentActionTemplatesCollectionLoaded
        {
            get
            {
                return mDocumentActionTemplatesCollection != null;
            }
        }

        public bool ApprovalTemplateAssignedTypesCollectionLoaded
        {
            get
            {
                // Every reader-based fetch sets this collection, so it is normally loaded after a
                // fetch.
                return mApprovalTemplateAssignedTypesCollection != null;
            }
        }


        [Visibility(VisibilityTargets.General)]
        public ApprovalTemplateAssignedTypesCollection ApprovalTemplateAssignedTypesCollection
        {
            get
            {
                if (mApprovalTemplateAssignedTypesCollection == null)
                {
                    mApprovalTemplateAssignedTypesCollection = ApprovalTemplateAssignedTypesCollection.GetApprovalTemplateAssignedTypesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mApprovalTemplateAssignedTypesCollection, EditLevel);
                }
                return mApprovalTemplateAssignedTypesCollection;
            }
        }

        public int CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }
        #endregion


        private void CopyFromExistingTemplate(ApprovalTemplate existingTemplate)
        {
            // Reading the source's properties lazy-loads its children if needed. Name,
            // description, UseDraftApproved and assigned types are not copied.
            mApproverTemplatesCollection.Add(existingTemplate.ApproverTemplatesCollection);
            mDocumentActionTemplatesCollection.Add(existingTemplate.DocumentActionTemplatesCollection);

        }

        internal void SetApproversConcurrencyError()
        {
            // Always breaks the "ApproversChanged" rule on "CollectionConcurrency"; the message
            // names the template through FriendlyName, which is its Name.
            BrokenRules.Assert("ApproversChanged", string.Format(
                                    "The workflow of approvers on template {0} has changed",
                                    FriendlyName),
                                    "CollectionConcurrency", true);
        }
        #region Factory Methods
        /// <summary>
        /// Factory method. Creates a new <see cref="ApprovalTemplate"/> object
        /// using default values.
        /// </summary>
        /// <returns>A reference to the created <see cref="ApprovalTemplate"/> object.</returns>
        public static ApprovalTemplate NewApprovalTemplate()
        {
            return new ApprovalTemplate(Session2.NewID);
        }

        public static ApprovalTemplate NewApprovalTemplate(ApprovalTemplate existing)
        {
            return new ApprovalTemplate(existing);            
        }
        /// <summary>
        /// Factory method. Loads a <see cref="ApprovalTemplate"/> object, based on given parameters.
        /// </summary>
        /// <param name="ID">The Id of the ApprovalTemplate to fetch.</param>
        /// <returns>A reference to the fetched <see cref="ApprovalTemplate"/> object.</returns>
        public static ApprovalTemplate GetApprovalTemplate(int ID)
        {
            // Approver groups are expanded by default.
            return GetApprovalTemplate(ID, true);
        }

        public static ApprovalTemplate GetApprovalTemplate(int ID, bool expandGroups)
        {
            // SessionCallRequired chooses between going through Session2 and calling
            // DataPortal.Fetch directly; both carry the same Criteria.
            if (BacchusBusinessBase.SessionCallRequired)
                return Session2.Instance().GetObject(new Criteria(ID,expandGroups)) as ApprovalTemplate;
            else
                return DataPortal.Fetch(new Criteria(ID, expandGroups)) as ApprovalTemplate;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ApprovalTemplate"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="reader">A SafeDataReader object pointing to a ApprovalTemplate</param>
        /// <returns>A reference to the fetched <see cref="ApprovalTemplate"/> object.</returns>
        internal static ApprovalTemplate GetApprovalTemplate(SafeDataReader reader)
        {
            ApprovalTemplate returnObject = new ApprovalTemplate();
            // Reads by column position with textBased false, so the approver and action children
            // stay null until first accessed.
            returnObject.Fetch(reader, false,false);
            return returnObject;
        }
        #endregion
        #region Data Access

        /// <summary>
        /// This method fetches the initial information about the ApprovalTemplate record.
        /// </summary>
        /// <param name="criteria">base call to Data Portal fetch method, which should be an Instance of Criteria</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria fetchCriteria = (Criteria)criteria;
            Fetch(fetchCriteria.mID, fetchCriteria.mExpandGroups);
        }

        /// <summary>
        /// Used to retrieve ApprovalTemplate based on the primary key of the ApprovalTemplate record
        /// </summary>
        /// <param name="fetchID">Unique identifier for the ApprovalTemplate record to fetch.</param>
        private void Fetch(int fetchID, bool expandGroups)
        {
            // mOID holds the requested ID even when no row comes back; after a successful read,
            // Fetch sets it again from ID.
            mOID = fetchID;
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection,
                                            "SelectApprovalTemplateByPK",
                                            fetchID)))
                    {
                        try
                        {
                            // At most one row is expected; only the first row is read.
                            if (reader.Read())
                            {
                                Fetch(reader, true,expandGroups);
                            }
                            else
                            {
                                // When no row matches, ID becomes -1 instead of the method
                                // throwing, so callers must check the ID.
                                SetID(-1);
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
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// This method fetches the initial information about the ApprovalTemplate record.
        /// </summary>
        /// <param name="reader">The reader positioned on the ApprovalTemplate record.</param>
        private void Fetch(SafeDataReader reader, bool textBased,bool expandGroups)
        {
            if (textBased)
            {                
                // Name-based branch, used by the by-ID fetch; it copies 8 bytes of the Version
                // column into VersionString.
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
                mDescription = reader.GetString("Description");
                mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                reader.GetBytes("Version", 0, VersionString, 0, 8);
                mUseDraftApproved = reader.GetBoolean("UseDraftApproved");
                // Children are loaded eagerly here, and expandGroups affects only the approver
                // templates.
                mApproverTemplatesCollection = ApproverTemplatesCollection.GetApproverTemplatesCollection(this, expandGroups);
                mDocumentActionTemplatesCollection = DocumentActionTemplatesCollection.GetDocumentActionTemplatesCollection(this);
            }
            else
            {
                // Ordinals 0 to 5 must follow the reader's column order: ID, Name, Description,
                // CreatedByPersonID, Version, UseDraftApproved.
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
                mDescription = reader.GetString(2);
                mCreatedByPersonID = reader.GetInt32(3);
                reader.GetBytes(4, 0, VersionString, 0, 8);
                mUseDraftApproved = reader.GetBoolean(5);
                // Null leaves these for the property getters to lazy-load.
                mApproverTemplatesCollection = null;
                mDocumentActionTemplatesCollection = null;
            }
            
            // The assigned types are fetched on both branches.
            mApprovalTemplateAssignedTypesCollection = ApprovalTemplateAssignedTypesCollection.GetApprovalTemplateAssignedTypesCollection(this);
            mOID = ID;
            // Marking the object old makes a later save update the existing record rather than
            // insert a new one.
            MarkOld();
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // For a stored template being deleted, its type assignments are removed inside the
            // same transaction first. Server defaults and rule checks are then turned off because
            // the record is being removed.
            if(IsDeleted && !IsNew)                
            {
                if (IsDeleted)
                {
                    //We need to delete the assigned types  
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    helper.ExecuteNonQuery(args.Transaction, "UnassignTemplateFromTypeByTemplateID", ID);                  
                }
                args.AssignServerDefaults = false;
                args.CheckRules = false;
            }
            base.DoBeforeUpdate(args);
        }
        
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            base.DoInsertUpdate(helper, args);
            // The "ApprovalTemplate"/"Added" event is recorded only after the base write
            // completes.
            args.AddEvent("ApprovalTemplate", "Added");
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Only collections that exist are saved; a child that was never lazy-loaded stays null
            // and nothing is written for it.
            if (mApproverTemplatesCollection != null)
            {
                mApproverTemplatesCollection.Update(this, args);
            }
            if (mDocumentActionTemplatesCollection != null)
            {
               mDocumentActionTemplatesCollection.Update(this, args);
            }
            if (mApprovalTemplateAssignedTypesCollection != null)
            {
                mApprovalTemplateAssignedTypesCollection.Update(this, args);
            }
        }

        /// <summary>
        /// Transfer the values between the supplied ApprovalTemplate object and the existing ApprovalTemplate
        /// This method can only be called if the supplied object is of the correct type and only as
        /// part of the save procedure
        /// </summary>
        /// <remarks>
        /// This method only sets the original values and leaves the rest of the transition as is so
        /// that the Csla framework can continue with its save transition.
        /// </remarks>
        /// <param name="dbObj">Reference to the object passed to the save routine</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Only Name, Description and UseDraftApproved are taken from the saved object;
            // CreatedByPersonID and the children are left as they are. An object of another type
            // is ignored.
            ApprovalTemplate dbApprovalTemplate = dbObj as ApprovalTemplate;
            if (dbApprovalTemplate != null)
            {
                mName = dbApprovalTemplate.Name;
                mDescription = dbApprovalTemplate.Description;
                mUseDraftApproved = dbApprovalTemplate.mUseDraftApproved;               
            }
        }
        #endregion
        #region Override Methods
        protected override void CheckDelayedRules()
        {
            // Counts ApprovalTemplate records that match a unique-name condition built from the
            // name and this ID, which needs a database query. Any count above zero breaks
            // "NameNotUnique".
            RecordsCount count = RecordsCount.GetRecordsCount(ConditionUtils.GetUniqueNameCondition("ApprovalTemplate",mName, ID),
            "ApprovalTemplate");
            BrokenRules.Assert("NameNotUnique", "The name specified is not unique within the system",
                                    "Name",
                                    count.Count > 0);
            base.CheckDelayedRules();
        }
        /// <summary>
        /// Override CheckSimpleRules method of BusinessBase class
        /// to add rules on the fields
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // An empty or whitespace-only name breaks this rule.
            BrokenRules.Assert("NameNotSpecified",
                "You must specify a name for the ApprovalTemplate",
                "Name", mName.Trim().Length == 0);
            BrokenRules.Assert("NameLengthExceeded",
                string.Format("The Name has exceeded the maximum length of {0}", NameLength),
                "Name", mName.Trim().Length > NameLength);
            BrokenRules.Assert("DescriptionLengthExceeded",
                string.Format("The Description has exceeded the maximum length of {0}", DescriptionLength),
                "Description", mDescription.Trim().Length > DescriptionLength);
            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // A creator set before saving is kept; only the -1 default is replaced.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection
                                                (BusinessBaseUpdateType updateType)
        {
            // Deletion uses the base parameters unchanged. Otherwise @ID is added only for Modify
            // and @CreatedByPersonID only for Insert, so an update never changes the creator.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);
            ArrayList parameters = new ArrayList();
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                parameters.Add(ConnectionFactory.
                    GetParameter("@ID", ID, -1, this.Provider));
            }
            // Name and description are trimmed before being stored, the same way the length rules
            // measure them.
            parameters.Add(ConnectionFactory.
                    GetParameter("@Name", mName.Trim(), string.Empty, this.Provider));
            parameters.Add(ConnectionFactory.
                    GetParameter("@Description", mDescription.Trim(), string.Empty, this.Provider));
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(ConnectionFactory.
                        GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, Provider));
            }
            parameters.Add(ConnectionFactory.
                    GetParameter("@UseDraftApproved", mUseDraftApproved, false, this.Provider));
            // Converts the untyped ArrayList into the IDataParameter array the base expects.
            return ((IDataParameter[])(parameters.ToArray(typeof(IDataParameter))));
        }


        protected override CriteriaBase NewCriteria()
        {
            // Re-fetching through the criteria or ReFetch does not expand approver groups, unlike
            // the public GetApprovalTemplate(int).
            return new Criteria(ID, false);
        }

        protected override void ReFetch()
        {
            Fetch(ID, false);
        }
        #endregion


        #region System.Object overrides
        public override string FriendlyName
        {
            get
            {
                return Name;
            }
        }

        protected override SecurableObjectType ObjectType { get { return SecurableObjectType.ApprovalTemplateObject;} }        
        protected override ModuleKey Module { get { return ModuleKey.Admin;} }
        #endregion
        #region Private Class


        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// A Criteria built with only an ID keeps mExpandGroups at true; the two-argument
            /// constructor overrides it.
            /// </summary>
            public int mID = -1;
            public bool mExpandGroups = true;
            /// <summary>
            /// Called by the data portal on the server when trying to 
            /// fetch this object
            /// </summary>
            public Criteria(int ID) : base(typeof(ApprovalTemplate))
            {                
                mID = ID;
            }

            public Criteria(int ID, bool expandGroups) : this(ID) {
                mExpandGroups = expandGroups;
            }
        }
        #endregion



    }
}
