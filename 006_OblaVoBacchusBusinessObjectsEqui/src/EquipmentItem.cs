/*
 * Represents a managed piece of equipment as a business object that loads its attachments,
 * incident summaries and activity history only when first needed. It caches three counts
 * (incidents, activity definitions and current activity items), each with its own validity flag.
 * Each count is filled either from the loaded collection or from one stored-procedure call that
 * returns three result sets. Flags are cleared by ResetCalculatedValues, by the incidents-invalid
 * notification and by each read of ActivityDefinitions. Fetching children either loads the
 * collections or nulls them for later lazy loading, then re-merges history if it was merged before
 * and refreshes the document revision status. View permission is computed per instance and widened
 * from child activity definitions and then from notes when the item alone cannot be viewed.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Threading;
using System.Reflection;
using System.Data;
using System.Data.SqlTypes;
using GotDotNet.ApplicationBlocks.Data;
using Observer;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Represents a managed piece of equipment
    /// </summary>
    [Serializable()]
    [ListType(typeof(EquipmentItemsList))]
    public class EquipmentItem : EquipmentItemBase,
        ISupportAttachment2, ISupportDeleteStatusCheck, ISupportNotes,
            ISupportActivityDefinitions, IEquipmentItem, ISupportsIncidentSummaryList, IReferencesDocumentRevision
    {
        #region Public Members

        #region Fields

        /// <summary>
        /// Set once LoadHistory has merged fetched activity items into the definitions.
        /// FetchChildren uses it to decide whether a refetch must repeat the merge, and the
        /// ActivityDefinitions getter clears it while the definitions field is still null.
        /// </summary>
        bool mHistoryLoaded;
        /// <summary>
        /// Guards LoadHistory against re-entry while it is running. It is reset in a finally block,
        /// so a failed fetch does not leave it set.
        /// </summary>
        bool mHistoryLoading;
        string mCurrentFolderName = string.Empty;
        #region Attachments field

        /// <summary>
        /// Starts as an empty new collection, so a new item has attachments without a fetch.
        /// FetchChildren replaces it with the loaded collection or sets it to null, which defers
        /// loading to the Attachments getter.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        AttachmentsCollection2 mAttachments = AttachmentsCollection2.NewAttachmentsCollection();

        #endregion



        #region Incidents field

        /// <summary>
        /// Has the same lifecycle as the attachments field: empty for new items, loaded or nulled
        /// by FetchChildren, and fetched by the Incidents getter when null.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        EquipmentItemIncidentSummaryCollection mIncidents = EquipmentItemIncidentSummaryCollection.NewEquipmentItemIncidentSummaryCollection();

        #endregion



        #region IncidentsCount field

        /// <summary>
        /// Cached incident count, meaningful only while the paired flag is true. It can come from
        /// the loaded collection or from DoGetLazyLoadData, which avoids loading the incidents
        /// themselves.
        /// </summary>
        int mIncidentsCount;
        bool mIncidentsCountIsValid;

        #endregion

        #region ActivityDefinitionsCount field
        /// <summary>
        /// Cached definitions count, filled either from ActivityDefinitions.Count or from the first
        /// result set of DoGetLazyLoadData.
        /// </summary>
        int mActivityDefinitionsCount;
        bool mActivityDefinitionsCountIsValid;




        #endregion

        #region ActivityItemsCount field
        /// <summary>
        /// Cached count of activity items in their current scheduling interval, filled from the
        /// definitions collection or from the second result set of DoGetLazyLoadData.
        /// BuildCurrentActivityList clears its flag.
        /// </summary>
        int mActivityItemsCount;
        bool mActivityItemsCountIsValid;


        #endregion

        #region DocumentStatus field
        /// <summary>
        /// Revision status of the associated document. FetchChildren fetches it only when an
        /// associated document ID is set; otherwise it stays null and RevisionDescription falls
        /// back to the plain description.
        /// </summary>
        DocumentRevisionStatus mDocumentStatus;
        #endregion
        #region SignatureCount
        /// <summary>
        /// Read from the SignatureCount column during fetch and exposed read-only. A difference
        /// here makes AlwaysCopyTo return true.
        /// </summary>
        int mSignatureCount;
        #endregion

        #endregion


        #region Constructors

        #region Constructor

        /// <summary>
        /// Private, so instances come only from the factory methods. The ID constructors chain
        /// here, so availability defaults to true and RegisterToObjects runs before any ID is
        /// assigned.
        /// </summary>
        private EquipmentItem() /* Require use of factory method */
        {
            mIsAvailable = true;
            RegisterToObjects();
        }



        /// <summary>
        /// Used by NewEquipmentItem with a new session ID; the ID is set after the parameterless
        /// constructor has set the defaults.
        /// </summary>
        private EquipmentItem(int ID) : this()
        {
            SetID(ID);
        }


        /// <summary>
        /// The copy receives a fresh session ID, so it never shares the source's ID.
        /// CopyFromExisting then copies only type, manufacturer, location, owner and department
        /// with their descriptions, plus the activity definitions.
        /// </summary>
        private EquipmentItem(EquipmentItem existing)
            : this(Session2.NewID)
        {
            CopyFromExisting(existing);
        }


        #endregion



        #endregion
                
        #region Properties

        [Visibility(VisibilityTargets.ExcludeIntegration)]
        public override bool IsAvailable
        {
            get
            {
                return base.IsAvailable;
            }
            // When the item goes from unavailable to available, the unavailable reason, its
            // description and the archived flag are cleared. This stops the NoUnavailableReason
            // rule and the unavailable warning from applying. For example, false to true resets
            // the reason to -1; true to true, or any change to false, leaves them as they were.
            set
            {
                // The previous value is captured first because the test needs the state both
                // before and after the base setter runs.
                bool current = base.IsAvailable;
                base.IsAvailable = value;
                if (!current && base.IsAvailable)
                {
                    mUnavailableReasonDescription = string.Empty;
                    UnavailableReasonID = -1;
                    mIsArchived = false;
                }
            }
        }

        /// <summary>
        /// Sets the ID and the display text together, so FriendlyName shows the new type at once.
        /// eqType must not be null.
        /// </summary>
        public void SetEquipmentItemType(IReferenceItem eqType)
        {
            EquipmentItemTypeID = eqType.ID;
            mEquipmentItemTypeDescription = eqType.FullName;
        }

        #region Utility Properties

        /// <summary>
        /// Are all child collections loaded
        /// </summary>
        public bool FullyLoaded
        {
            // Uses only the Loaded flags, so checking never triggers a lazy load of any
            // collection.
            get { return ActivityDefinitionsLoaded && NotesLoaded && AttachmentsLoaded && IncidentsLoaded; }
        }


        #region IncidentsCount property

        /// <summary>
        /// Gets the number of incidents
        /// </summary>
        public int IncidentsCount
        {
            get
            {
                // The first read after invalidation goes through Incidents, which loads the
                // collection if it is null. When DoGetLazyLoadData has already set the flag, the
                // cached count is returned without loading.
                if (!mIncidentsCountIsValid)
                {
                    mIncidentsCount = Incidents.Count;
                    mIncidentsCountIsValid = true;
                }
                return mIncidentsCount;
            }
        }


        #endregion

        public bool HasOutstandingActivities
        {
            get
            {
                // Stops at the first definition reporting outstanding activities. Reading
                // ActivityDefinitions here also clears the cached definitions count.
                foreach (ActivityDefinition def in ActivityDefinitions)
                {
                    if (def.HasOutstandingActivities)
                        return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Removes the outstanding activity items of all activity definitions
        /// </summary>
        public void RemoveOutstandingActivities()
        {
            // Delegates to each definition. The only count flag cleared here is the one cleared by
            // reading ActivityDefinitions.
            foreach (ActivityDefinition def in ActivityDefinitions)
            {
                def.RemoveOutstandingActivityItems();
            }
        }

        #region ActivityDefinitions property

        /// <summary>
        /// Gets or sets the list of activity definitions for the element.
        /// </summary>
        [Visibility(VisibilityTargets.ExcludeIntegration)]
        public override ActivityDefinitionsCollection ActivityDefinitions
        {
            get
            {
                //if there have been changes then recount
                mActivityDefinitionsCountIsValid = false;
                // A null backing field means the definitions are not yet loaded, so any earlier
                // history merge no longer applies. The flag is cleared so LoadHistory will merge
                // again.
                if (mActivityDefinitions == null)
                    mHistoryLoaded = false;
                return base.ActivityDefinitions;
            }
        }


        #endregion
        #region ActivityDefinitionsCount property

        public int ActivityDefinitionsCount
        {
            get
            {

                // Reading ActivityDefinitions inside the branch clears the flag, which is then set
                // again here. The count stays cached until the next direct read of
                // ActivityDefinitions or a reset.
                if (!mActivityDefinitionsCountIsValid)
                {
                    mActivityDefinitionsCount = ActivityDefinitions.Count;
                    mActivityDefinitionsCountIsValid = true;
                }
                return mActivityDefinitionsCount;
            }
        }

        #endregion
        #region ActivityItemsCount property


        #region CurrentActivityItems field

        /// <summary>
        /// Not serialized, so it is null after deserialization and the getter rebuilds it.
        /// DiscardCachedFeatures also nulls it after a copy.
        /// </summary>
        [NonSerialized]
        [AutoDispose]
        private ActivityItemsList mCurrentActivityItems;


        #endregion

        #region CurrentActivityItems property

        /// <summary>
        /// Get the activities that are in their current scheduling interval
        /// </summary>
        public ActivityItemsList CurrentActivityItems
        {
            get
            {
                // Built on first read; later reads return the same list instance, which only
                // BuildCurrentActivityList refreshes.
                if (mCurrentActivityItems == null)
                    return BuildCurrentActivityList();
                return mCurrentActivityItems;
            }
        }


        #endregion
        #region ActivityItemsCount Property
        /// <summary>
        /// Reuses the existing list instance when there is one, so holders of the reference see the
        /// refreshed content. BeginUpdate and EndUpdate bracket the clear-and-refill, and EndUpdate
        /// runs even if a definition throws.
        /// </summary>
        private ActivityItemsList BuildCurrentActivityList()
        {
            //if there have been changes then recount
            mActivityItemsCountIsValid = false;
            if (mCurrentActivityItems == null)
                mCurrentActivityItems = new ActivityItemsList();
            mCurrentActivityItems.BeginUpdate();
            try
            {
                // Cleared first so items from an earlier build are not repeated. For example,
                // definitions with 2 and 3 current items give 5 items on every rebuild, not 10 on
                // the second.
                mCurrentActivityItems.Clear();
                foreach (ActivityDefinition definition in ActivityDefinitions)
                {
                    mCurrentActivityItems.AddActivityItems(definition.CurrentActivityItems);
                }
            }
            finally
            {
                mCurrentActivityItems.EndUpdate();
            }
            return mCurrentActivityItems;
        }


        public int ActivityItemsCount
        {
            get
            {
                if (!mActivityItemsCountIsValid)
                {
                    // Taken from the collection's own aggregate count rather than from
                    // CurrentActivityItems, so reading it never builds the current-items list.
                    mActivityItemsCount = ActivityDefinitions.CurrentActivityItemsCount;
                    mActivityItemsCountIsValid = true;
                }
                return mActivityItemsCount;
            }
        }

        #endregion
                
        #region OpenIncidentsCount property

        /// <summary>
        /// Gets the number of open incidents
        /// </summary>
        public int OpenIncidentsCount
        {
            get
            {
                // Not cached: each read asks the incidents collection, which loads it if needed.
                return Incidents.OpenCount;
            }
        }



        #endregion

        #region Revision Desription
        public string RevisionDescription
        {
            get
            {
                // Appends the revision reference only when a document is associated and its status
                // was fetched. For example, description "Manual" and reference "B" give "Manual -
                // B".
                if (mAssociatedDocumentID > -1 && mDocumentStatus != null)
                {
                    return string.Format("{0} - {1}", mAssociatedDocumentDescription, mDocumentStatus.CurrentRevisionReference);
                }
                else
                    return mAssociatedDocumentDescription;
            }
        }
        #endregion
        #region DocumentStatus
        public DocumentRevisionStatus DocumentStatus
        {
            get { return mDocumentStatus; }
            set { mDocumentStatus = value; }
        }
        #endregion
        #region CurrentFolderName
        public string CurrentFolderName
        {
            get { return mCurrentFolderName; }
            set { mCurrentFolderName = value; }
        }
        #endregion
        #endregion


        #endregion
        #region CopyValuesTo
        /// <summary>
        /// Copies the values the base copy does not cover. Each count travels with its validity
        /// flag, so a copied invalid flag still forces a recount on the next read.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            base.CopyValuesTo(dbObj);
            EquipmentItem equipmentItem = dbObj as EquipmentItem;
            if (equipmentItem != null)
            {
                mDocumentStatus = equipmentItem.DocumentStatus;
                mSignatureCount = equipmentItem.mSignatureCount;
                //can ignore since the values should be the same, but we might as well copy since its quick
                mIncidentsCount = equipmentItem.mIncidentsCount;
                mIncidentsCountIsValid = equipmentItem.mIncidentsCountIsValid;
                mActivityDefinitionsCount = equipmentItem.mActivityDefinitionsCount;
                mActivityDefinitionsCountIsValid = equipmentItem.mActivityDefinitionsCountIsValid;
                mActivityItemsCount = equipmentItem.mActivityItemsCount;
                mActivityItemsCountIsValid = equipmentItem.mActivityItemsCountIsValid;
            }
        }

        /// <summary>
        /// Returns true when the target has an associated document, or when the signature count or
        /// any count validity flag differs. A null target or one of another type gives false.
        /// </summary>
        protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            EquipmentItem equipmentItem = dbObj as EquipmentItem;
            return equipmentItem != null &&
                ((equipmentItem.AssociatedDocumentID > -1) || 
                    mSignatureCount != equipmentItem.mSignatureCount ||
                    this.mIncidentsCountIsValid != equipmentItem.mIncidentsCountIsValid ||
                    this.mActivityDefinitionsCountIsValid != equipmentItem.mActivityDefinitionsCountIsValid ||
                    this.mActivityItemsCountIsValid != equipmentItem.mActivityItemsCountIsValid);
        }
        #endregion
        #region Validation helpers
        /// <summary>
        /// Counts EquipmentItem records with the same number but a different ID, so the item's own
        /// saved row is never counted. Any match makes the number a duplicate, and each read runs a
        /// new count query.
        /// </summary>
        private bool IsNumberDuplicate
        {
            get
            {
                // Check that the number is unique.
                Condition condition = new Conjunction(
                    new SimpleCondition("EquipmentItem.Number", Operator.EqualTo, mNumber),
                    new SimpleCondition("EquipmentItem.ID", Operator.NotEqualTo, ID)
                );
                RecordsCount count = RecordsCount.GetRecordsCount(condition, "EquipmentItem");
                return count.Count > 0;
            }

        }
        #endregion
        #region References
        /// <summary>
        /// Always false for equipment items.
        /// </summary>
        public bool HasReferences
        {
            get
            {
                 return false;
            }
        }
        #endregion
        /// <summary>
        /// Returns all of the data for the new object copied from the existing object
        /// </summary>
        private void CopyFromExisting(EquipmentItem existing)
        {
            // Reads the source through its properties and writes this object's fields directly, so
            // no property setters run on the copy.
            mEquipmentItemTypeID = existing.EquipmentItemTypeID;
            mEquipmentItemTypeDescription = existing.EquipmentItemTypeDescription;
            mManufacturerID = existing.ManufacturerID;
            mManufacturerDescription = existing.ManufacturerDescription;
            mEquipmentItemLocationID = existing.EquipmentItemLocationID;
            mEquipmentItemLocationDescription = existing.EquipmentItemLocationDescription;
            mOwnerPersonID = existing.OwnerPersonID;
            mOwnerPersonName = existing.OwnerPersonName;
            mDepartmentID = existing.DepartmentID;
            mDepartmentDescription = existing.DepartmentDescription;
            CopyActivityDefinitionsFromExisting(existing);
        }

        private void CopyActivityDefinitionsFromExisting(EquipmentItem existing)
        {
            // Delegates to the collection's own CopyFromExisting. Reading
            // existing.ActivityDefinitions may load the source's definitions.
            ActivityDefinitions.CopyFromExisting(existing.ActivityDefinitions);            
        }

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="EquipmentItem"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="EquipmentItem"/> object.</returns>

        public static EquipmentItem NewEquipmentItem()
        {
            return new EquipmentItem(Session2.NewID);
        }


        public static EquipmentItem NewEquipmentItem(EquipmentItem existing)
        {
            return new EquipmentItem(existing);
        }
        /// <summary>
        /// Factory method. Loads a <see cref="EquipmentItem"/> object, based on given parameters.
        /// </summary>
        /// <param name="ID">The ID parameter of the EquipmentItem to fetch.</param>
        /// <returns>A reference to the fetched <see cref="EquipmentItem"/> object.</returns>
        public static EquipmentItem GetEquipmentItem(int ID)
        {
            // Fetches through the session using criteria that name this type. The result is cast
            // with as, so a result of another type comes back as null.
            return Session2.Instance().GetObject
                (new DefaultCriteria(ID, typeof(EquipmentItem))) as EquipmentItem;
        }
        /// <summary>
        /// Factory method. Loads a <see cref="EquipmentItem"/> object from the given <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="dr">A <see cref="SafeDataReader"/> object that can be used to retrieve
        /// the properties of the returned <see cref="EquipmentItem"/> object.</param>
        /// <returns>A reference to the fetched <see cref="EquipmentItem"/> object.</returns>
        internal static EquipmentItem GetEquipmentItem(SafeDataReader reader)
        {
            // Used for rows read from a list query; the reader must already be positioned on a
            // row.
            EquipmentItem obj = new EquipmentItem();
            obj.Fetch(reader, false);
            return obj;
        }


        #endregion

        #region Data Access

        #region Data Access - Implementation of BacchusDbObject

        #region FetchViaColumnNames PartialOverride

        protected override void FetchViaColumnNames(SafeDataReader reader)
        {
            base.FetchViaColumnNames(reader);
            // The reader must include a SignatureCount column in addition to the columns the base
            // class reads.
            mSignatureCount = reader.GetInt32("SignatureCount");
        }

        #endregion

        #region FetchChildren
        /// <summary>
        ///  This method is called to retrieve any child objects.
        /// </summary>
        /// <param name="load">If true load the child objects otherwise just create them</param>
        protected override
            void FetchChildren(bool load)
        {
            // With load false, both collections are nulled so their getters fetch them on first
            // access; with load true they are fetched now.
            if (load)
            {

                mAttachments = AttachmentsCollection2.GetAttachmentsCollection(this);
                mIncidents = EquipmentItemIncidentSummaryCollection.GetEquipmentItemIncidentSummaryCollection(this);
            }
            else
            {
                mAttachments = null;
                mIncidents = null;
            }
            base.FetchChildren(load);
            // If history was merged before this refetch, the flag is cleared and LoadHistory runs
            // again, so the fresh definitions receive their history items.
            if (load && mHistoryLoaded)
            {
                mHistoryLoaded = false;//Force reload
                LoadHistory();
            }
            // -1 means no associated document; otherwise the revision status is refetched on every
            // fetch of children.
            if (mAssociatedDocumentID != -1)
            {
                mDocumentStatus = DocumentRevisionStatus.GetDocumentRevisionStatus(mAssociatedDocumentID);
            }
        }
        #endregion
        #region DoUpdateChildCollections

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            base.DoUpdateChildCollections(args);
            // Only collections that were loaded are saved; a null one has no changes to persist.
            if (mAttachments != null)
            {
                mAttachments.Update(this, args);
            }
            if (mIncidents != null)
            {
                mIncidents.Update(this, args);
            }
        }
        #endregion

        #region DoGetLazyLoadData PartialImplementation

        /// <summary>
        /// One stored-procedure call returns three single-value result sets in a fixed order:
        /// definitions count, current activity items count, then incidents count. A count is marked
        /// valid only if its result set has a row. A missing row leaves the old flag as it was, and
        /// a count left invalid is recomputed from its collection on the next read.
        /// </summary>
        protected override void DoGetLazyLoadData()
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader =
                        new SafeDataReader(helper.ExecuteReader(connection, "SelectEquipmentItemLazyLoadData", ID)))
                    {
                        try
                        {
                            if (reader.Read())
                            {
                                mActivityDefinitionsCount = reader.GetInt32(0);
                                mActivityDefinitionsCountIsValid = true;
                            }
                            // NextResult is called even when the previous set had no row, which
                            // keeps each result set matched to its field.
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mActivityItemsCount = reader.GetInt32(0);
                                mActivityItemsCountIsValid = true;
                            }
                            reader.NextResult();
                            if (reader.Read())
                            {
                                mIncidentsCount = reader.GetInt32(0);
                                mIncidentsCountIsValid = true;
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
        #endregion

        #region GetServerObject PartialOverride

        /// <summary>
        /// Merges the activity history into the server-side object before returning it.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            EquipmentItem result = (EquipmentItem)base.GetServerObject(parentServerObject);
            if (result != null)
            {
                result.LoadHistory();
            }
            return result;
        }
        #endregion

        #region ResetCalculatedValues PartialOverride

        protected override void ResetCalculatedValues()
        {
            // Clearing all three flags makes each count recompute on its next read.
            mIncidentsCountIsValid = mActivityDefinitionsCountIsValid = mActivityItemsCountIsValid = false;
        }

        #endregion
        #region CheckDelayedRules PartialOverride

        protected override void CheckDelayedRules()
        {
            // Uniqueness needs a query, so it is asserted among the delayed rules rather than the
            // simple ones.
            BrokenRules.Assert("EquipmentItemNumberNotUnique", Strings.GetResourceString("SEquipmentNumberNotUnique"),
                "Number", IsNumberDuplicate);
            base.CheckDelayedRules();
        }

        #endregion

        #region CheckSimpleRules PartialOverride

        protected override void CheckSimpleRules()
        {
            // Unavailable items need a reason, and -1 means none was chosen. Setting the item
            // available again through IsAvailable clears the reason, which satisfies this rule.
            BrokenRules.Assert("NoUnavailableReason", "You must specify a reason why the item is unavailable",
                "UnavailableReasonID", !IsAvailable && UnavailableReasonID == -1);
            base.CheckSimpleRules();
        }


        #endregion
        #region CheckMyWarnings
        protected override void CheckMyWarnings()
        {
            // The warning text embeds the unavailable reason description. Incident warnings are
            // then added to the same warnings collection, which loads the incidents if they are
            // not yet loaded.
            Warnings.Assert("UnavailableWarning",
                String.Format(Strings.GetResourceString("SUnavailableWarning"), mUnavailableReasonDescription), "EquipmentItemWarning", !mIsAvailable);
            Incidents.CheckWarnings(Warnings);
            
            base.CheckMyWarnings();
        }
        #endregion
        #region AssignServerDefaults PartialOverride

        protected override void AssignServerDefaults()
        {
            // Fills the creation date and creator only when they are unset, so existing values
            // survive later saves.
            if (mDateCreated.IsEmpty) mDateCreated.Text = DateTime.Today.ToString();
            if (mCreatedByPersonID == -1) mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            base.AssignServerDefaults();
        }

        #endregion

        #region FriendlyName Property
        public override string FriendlyName
        {
            get
            {
                // For example, number "EQ1" and type description "Scale" give "EQ1 - Scale".
                return string.Format("{0} - {1}", mNumber, mEquipmentItemTypeDescription);
            }
        }

        #endregion
        #region NewCriteria
        protected override CriteriaBase NewCriteria()
        {
            return new DefaultCriteria(ID, typeof(EquipmentItem));
        }
        #endregion
        #region ApplySecurity

        /// <summary>
        /// Reads the instance permissions first. If they do not allow viewing, child permissions
        /// are merged in from activity definitions, then from notes, with a re-check after each
        /// stage so a later stage runs only if still needed.
        /// </summary>
        protected override void ApplySecurity()
        {
            SecurityClient client = SecurityClient.GetInstance();
            // The current principal's identity must be a BacchusIdentity, or the cast throws.
            BacchusIdentity principal = (BacchusIdentity)Thread.CurrentPrincipal.Identity;

            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(principal.SessionID, this,
                                                                                    SecurableObjectType.Equipment, principal.UserID, ID);

            mCanView = client.CanView(principal.SessionID, this, SecurableCommandID.EquipmentItemExpand);
            
            if (!mCanView) //try children
            {
                // Loads the definitions into the backing field before the loop, so the loop
                // iterates the freshly fetched collection.
                mActivityDefinitions = ActivityDefinitionsCollection.GetActivityDefinitionsCollection(this);
                foreach (ActivityDefinition child in ActivityDefinitions)
                {
                    ExtendedSecurityInfo = client.AddChildPermissions(ExtendedSecurityInfo, child.ExtendedSecurityInfo);
                }
                mCanView = client.CanView(principal.SessionID, this, SecurableCommandID.EquipmentItemExpand);
            }
            if (!mCanView)
            {
                mNotes = EquipmentItemNotesCollection.GetEquipmentItemNotesCollection(this);
                foreach (EquipmentItemNote child in Notes)
                {
                    ExtendedSecurityInfo = client.AddChildPermissions(ExtendedSecurityInfo, child.ExtendedSecurityInfo);
                }
                mCanView = client.CanView(principal.SessionID, this, SecurableCommandID.EquipmentItemExpand);

            }

        }
        #endregion
        #region Copy Related Members

        /// <summary>
        ///  Resets object state after the cloning a copy of the object
        /// </summary>        
        protected override void RaiseCopyToEndUpdateEvent()
        {
            // After a copy, the cached current-items list is dropped and then rebuilt, so it
            // reflects the copied definitions and not the source's.
            base.RaiseCopyToEndUpdateEvent();
            DiscardCachedFeatures();
            RebuildActivityLists();
        }

        private void DiscardCachedFeatures()
        {
            //These are loaded by event handlers
            //Any calls to load Activity Definitions that happens after this point
            //will not invoke the event handlers until changes are made
            mCurrentActivityItems = null;                       
            
        }
        #endregion

        #region OnEvent partial implementation
        /// <summary>
        /// Every notification reaching here must be a SimpleEvent, since its Name is read directly.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent se = evt as SimpleEvent;
            string eventName = se.Name;

            switch (eventName)
            {
                case "EquipmentIncidentsCountInvalid":
                    // Marks the incident count stale. When the event value is true, an EndUpdate
                    // notification is also raised so observers refresh.
                    mIncidentsCountIsValid = false;
                    if ((bool)se.Value)
                        NotifyEvent("EndUpdate", this);
                    break;
            }
        }
        #endregion
        #region RebuildActivityLists
        /// <summary>
        /// Rebuilds only when the definitions are already loaded and the cache was dropped, so a
        /// rebuild never forces the definitions to load.
        /// </summary>
        private void RebuildActivityLists()
        {
            // Rebuild the clone's activity lists if using a cached list
            if (mActivityDefinitions != null && mCurrentActivityItems == null)
                BuildCurrentActivityList();
        }
        #endregion
        #endregion

        #endregion

        #endregion

        #region Public

        #region Attachments Collection
        #region Attachments property

        [Visibility(VisibilityTargets.ExcludeIntegration)]
        public AttachmentsCollection Attachments
        {
            get
            {
                // Fetched on first access, then passed to LazyLoadManager.CompleteLazyLoad
                // together with this object and its current EditLevel.
                if (this.mAttachments == null)
                {
                    this.mAttachments = AttachmentsCollection2.GetAttachmentsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mAttachments, this.EditLevel);
                }
                return this.mAttachments;
            }
        }

        public bool AttachmentsLoaded
        {
            get { return this.mAttachments != null; }
        }

        #endregion


        #endregion
        #region Incidents Collection
        #region Incidents property

        [Visibility(VisibilityTargets.ExcludeIntegration)]
        public EquipmentItemIncidentSummaryCollection Incidents
        {
            get
            {
                // Same on-demand pattern as Attachments: fetched when null, then passed to
                // LazyLoadManager with the current EditLevel.
                if (this.mIncidents == null)
                {
                    this.mIncidents = EquipmentItemIncidentSummaryCollection.GetEquipmentItemIncidentSummaryCollection(this);

                    LazyLoadManager.CompleteLazyLoad(this, mIncidents, this.EditLevel);
                }
                return this.mIncidents;
            }
        }
        public IIncidentSummaryList IncidentsSummaryList
        {
            get { return Incidents; } 
        }
        public bool IncidentsLoaded
        {
            get { return this.mIncidents != null; }
        }
        public bool IncidentsSummaryListLoaded
        {
            get { return IncidentsLoaded; }
        }


        #endregion
        #endregion
        #region ISupportAttachment Members
        public System.Collections.ArrayList DeletableManagedAttachments
        {
            // Always returns null.
            get { return null; }
        }
        public AttachmentsCollection GetAttachmentsCollection()
        {
            return Attachments;
        }
        #endregion
        #region ISupportDeleteStatusCheck members

        /// <summary>
        /// Runs StatusCheck through the delegate's BeginInvoke. EndStatusCheck must receive the
        /// returned IAsyncResult to obtain the result.
        /// </summary>
        public IAsyncResult BeginStatusCheck(AsyncCallback callback, object state)
        {
            DeleteStatusCheckAsynDelegate del = new DeleteStatusCheckAsynDelegate(StatusCheck);
            return del.BeginInvoke(callback, state);
        }

        public IDeleteStatusCheckResult StatusCheck()
        {
            return EquipmentItemDeleteStatusCheck.GetEquipmentItemDeleteStatusCheck(this);
        }


        public IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar)
        {
            // The IAsyncResult must come from BeginStatusCheck, because it is cast to the remoting
            // AsyncResult to recover the delegate for EndInvoke.
            System.Runtime.Remoting.Messaging.AsyncResult result =
                                (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            return ((DeleteStatusCheckAsynDelegate)result.AsyncDelegate).EndInvoke(ar);
        }

        #endregion

        #region ISupportNotes Members

        public NotesCollection GetNotesCollection()
        {
            return Notes;
        }

        #endregion


        #region Implementation of ISupportActivityDefinitions
        /// <summary>
        /// Merges the item's activity history into the matching definitions once. New items skip
        /// the fetch but are still marked as loaded, and each fetched item is added to the
        /// definition whose ID equals its ParentID.
        /// </summary>
        public void LoadHistory()
        {
            if (!mHistoryLoaded && !mHistoryLoading)
            {
                mHistoryLoading = true;
                try
                {
                    if (!IsNew)
                    {
                        EquipmentItemHistoryFetcher target = EquipmentItemHistoryFetcher.Get(ID);
                        foreach (ActivityItem item in target.ActivityItems)
                        {
                            // Each history item's ParentID must match a loaded definition, because
                            // the looked-up owner is used directly.
                            ActivityDefinition owner = (ActivityDefinition)(ActivityDefinitions.ItemByID(item.ParentID));
                            owner.ActivityItems.Add(item);
                        }
                    }
                    mHistoryLoaded = true;
                }
                finally
                {
                    mHistoryLoading = false;
                }
            }
        }
        public ActivityItemsList ActivityItemHistory
        {
            get
            {
                // Builds a new list on every read from all definitions' activity items; these
                // include merged history only after LoadHistory has run.
                ActivityItemsList result = new ActivityItemsList();
                foreach (ActivityDefinition def in ActivityDefinitions)
                {
                    result.AddActivityItems(def.ActivityItems);
                }
                return result;
            }
        }
        #endregion

        #region Utility Methods

        public void UpdateFromEquipmentItem(EquipmentItem updatedItem)
        {
            // Ignores items with a different ID or with unloaded incidents, so this never forces a
            // load of the source's incidents.
            if (updatedItem.ID != this.ID || !updatedItem.IncidentsLoaded)
                return;
            //Do not attempt to update Compliance Records since
            //they can't be edited on the Equipment Item Manager tabs.
            if (mIncidents != null)
                mIncidents.UpdateFromExistingIncidentSummaries(updatedItem.Incidents);
        }
        #endregion

        #region ISupportSignature Members

        public int SignatureCount
        {
            get
            {                
                return mSignatureCount;
            }
        }
        public SignaturesList Signatures
        {
            // Each read fetches a new signatures list for this item's ID.
            get { return SignaturesList.GetSignaturesList(SignatureRecordType.EquipmentItem, ID); }
        }
        protected override IModuleSignatureBuilder GetSignatureBuilder()
        {
            return new EquipmentSignatureBuilder();
        }
        #endregion

        #region ISecurableType members
        protected override SecurableObjectType ObjectType
        { get { return SecurableObjectType.Equipment; } }

        protected override ModuleKey Module
        { get { return ModuleKey.Equipment; } }
        #endregion
        #endregion
        #endregion

        
    }
}
