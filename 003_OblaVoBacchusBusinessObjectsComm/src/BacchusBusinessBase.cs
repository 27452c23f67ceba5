#region using
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;

using System.Threading;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Messaging.ServiceClient;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Versioning;

using CSLA;

using CSLASessionNamespace = OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CommonInterfaces;

#endregion using

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Base class for all Bacchus busines objects.
	/// </summary>
    [Serializable]
	public abstract class BacchusBusinessBase : ActiveBusinessBase, ISelectionVisited, ISecurable, IBacchusEditableBusinessBase, IBacchusBusinessBase, IFolderRelatedObject
    {
        #region Declarations
        /// <summary>
        /// -1 marks an object with no database identity yet; DoInsertUpdate replaces it with the
        /// scalar returned by the insert procedure, and Equals, GetHashCode and ToString are all
        /// built on it.
        /// </summary>
        private int mID = -1;
        /// <summary>
        /// Stays -1 until set; DoDataPortalUpdate overwrites it with the parent's ID whenever an
        /// update runs under a parent.
        /// </summary>
        private int mParentID = -1;
        /// <summary>
        /// Eight bytes holding the row version, read as a 64-bit value by Version; excluded from
        /// undo so CancelEdit cannot restore an older version after CheckConcurrency or CopyTo has
        /// adopted a newer one.
        /// </summary>
        [NotUndoable]
        private byte[] mVersion = new byte[8];

        /// <summary>For tracking transaction status</summary>
        [NotUndoable]
        private int mUpdates;

        // security
        private Warnings mWarnings = new Warnings();
        /// <summary>
        /// Read through CanView; this class never assigns it, so derived code must set it.
        /// </summary>
        protected bool mCanView;
        /// <summary>
        /// Starts as an empty array rather than null so the loop in HasSecurableCommand simply
        /// finds nothing.
        /// </summary>
        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[] { };
        /// <summary>
        /// True only while ReFetch runs after a successful commit in DoDataPortalUpdate, so
        /// overrides can tell a post-commit reload apart from a normal fetch.
        /// </summary>
        protected bool mRefetching;
        /// <summary>
        /// When false, CopyTo copies only this object's own values and leaves owned collections and
        /// objects untouched.
        /// </summary>
        protected bool mCascadeApply = true;
        /// <summary>
        /// Holds the ID captured by SnapshotState before an insert, so RollbackObject can restore
        /// it if the transaction fails; it is not serialized because it only matters during one
        /// server-side update.
        /// </summary>
        [NonSerialized, NotUndoable]
        private int mTempID = -1;
        /// <summary>
        /// Records which state flag RollbackObject must restore; set by SnapshotState at the start
        /// of DoBeforeUpdate.
        /// </summary>
        [NonSerialized, NotUndoable]
        private UpdateSnapshotState mSnapshotState;
        /// <summary>
        /// Cleared by DoUpdateThis when the object is deleted so its children are not written;
        /// DoDataPortalUpdate sets it back to true when it skips the child update.
        /// </summary>
        protected bool mUpdateChildren = true;
        /// <summary>
        /// Only exposed through the ManagedDeletePaths property; nothing in this class reads it.
        /// </summary>
        private ArrayList mManagedDeletePaths = new ArrayList();
        /// <summary>
        /// Cache of owned-member fields built lazily by TypedFields; it is not serialized, so it is
        /// rebuilt on first use after crossing the data portal.
        /// </summary>
        [NonSerialized, NotUndoable]
        private ArrayList mTypedFields;

        /// <summary>
        /// Base types used to recognise owned members; IsSubclassOf is false for the type itself,
        /// so a field declared exactly as one of these abstract types is not treated as owned.
        /// </summary>
        private static Type BizType = typeof(BacchusBusinessBase);
        private static Type CollType = typeof(BacchusBusinessCollectionBase);
        private static Type ReadOnlyCollType = typeof(BacchusReadOnlyCollectionBase);

        /// <summary>
        /// Signatures gathered by CheckSignatures and written by UpdateSignatures after the
        /// children are updated.
        /// </summary>
        private SignatureData mSignatureData = new SignatureData();

        /// <summary>
        /// One-way switch set by AllowAllSecurity; nothing in this class resets it.
        /// </summary>
        private bool _allowAllSecurity = false;

        protected BacchusBusinessBase()
        {
        }

        #endregion Declarations

        #region Properties

        /// <summary>
        /// Used in the concurrency messages that CheckConcurrency records.
        /// </summary>
        public abstract string FriendlyName { get; }

        /// <summary>
        /// Returns the fetch criteria of the object.
        /// </summary>
        protected abstract CriteriaBase NewCriteria();

        /// <summary>
        /// Invoked once after a root transaction commits, with mRefetching set, to reload this
        /// object's state from the database.
        /// </summary>
        protected abstract void ReFetch();

        /// <summary>
        /// Gets the unique identifier of the object.
        /// </summary>
        public int ID { get { return mID; } }

        /// <summary>
        /// Gets the row version of the object.
        /// </summary>
        public virtual long Version
        {
            // BitConverter reads the eight bytes in the machine's byte order, so comparisons
            // between Version values only mean something when both arrays were filled the same
            // way.
            get { return BitConverter.ToInt64(mVersion, 0); }
        }

        /// <summary>
        /// The setter copies into the existing eight-byte array: a longer value throws, and a
        /// shorter one overwrites only the leading bytes and leaves the rest unchanged.
        /// </summary>
        protected byte[] VersionString
        {
            get { return mVersion; }
            set { value.CopyTo(mVersion, 0); }
        }

        /// <summary>
        /// Sets/Gets ID of the parent of the object (if one exists).
        /// </summary>
        public int ParentID
        {
            get { return mParentID; }
            // Goes through MarkDirtyNotify, so while BeginUpdate is in effect the change only
            // marks the object dirty and raises no per-property notification.
            set
            {
                mParentID = value;
                MarkDirtyNotify("ParentID", mParentID, "");
            }
        }

        /// <summary>
        /// Sets the identity without marking the object dirty; used for inserted IDs, for rollback
        /// and by CheckConcurrency.
        /// </summary>
        protected void SetID(int value)
        {
            mID = value;
        }

        /// <summary>
        /// Unlike the ParentID setter, this does not mark the object dirty; DoDataPortalUpdate uses
        /// it to copy the parent's ID during a save.
        /// </summary>
        protected void SetParentID(int value)
        {
            mParentID = value;
        }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Returns the list instance itself, so callers that add to it change this object's state
        /// directly.
        /// </summary>
        public ArrayList ManagedDeletePaths
        {
            get { return mManagedDeletePaths; }
            set { mManagedDeletePaths = value; }
        }
        #endregion //Properties

        #region Public Methods

        /// <summary>
        /// A root object (no parent server copy) reloads its current database state through
        /// DataPortal.Fetch using NewCriteria. For a child the base returns null, and
        /// CheckConcurrency treats null as "deleted by another user", so child types that check
        /// concurrency must override this and look themselves up in the parent's server copy.
        /// </summary>
        protected internal virtual BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject == null)
            {
                return DataPortal.Fetch(NewCriteria()) as BacchusBusinessBase;
            }
            return null;
        }

        /// <summary>
        /// Compares this object with its database copy before writing. New objects skip the checks.
        /// A missing server copy, or one with ID below 0, means the row is gone. If the row is gone
        /// and this object is not deleted, a Deleted rule is recorded and the tree is reset to new
        /// so it would be re-inserted. If it was deleted locally too, the object just loses its ID
        /// and is marked old. When only this object's fields are dirty and the versions differ, an
        /// Updated rule is recorded. Any invalid state, including invalid children, ends in a
        /// BacchusConcurrencyException.
        /// </summary>
        protected virtual void CheckConcurrency(BacchusBusinessBase parent, BacchusBusinessBase serverState)
        {
            if (this.IsNew == false)
            {
                if (serverState == null || serverState.ID < 0)
                {
                    if (IsDeleted == false)
                    {
                        this.BrokenRules.Assert(this.GetType().Name + "Deleted",
                                                string.Format("The item {0} has been deleted by another user", FriendlyName),
                                                "ObjectConcurrency", true);
                        // SetNew cascades, so every owned child also becomes new and the whole
                        // subtree would be inserted again on a later save.
                        this.SetNew();
                    }
                    else
                    {
                        // The row was already deleted elsewhere, so there is nothing left to
                        // delete; the object drops its ID and is marked old.
                        this.SetID(-1);
                        this.MarkOld();
                    }
                }
                else if (IsThisDirty && serverState.Version != Version)
                {
                    this.BrokenRules.Assert(this.GetType().Name + "Updated",
                                            string.Format("The item {0} has been updated since it was fetched", FriendlyName),
                                            "ObjectConcurrency", true);
                    // Adopts the server's version, so that after the user has dealt with the
                    // conflict a later save compares against the current row version and does not
                    // report the same conflict again.
                    VersionString = serverState.VersionString;
                }
            }
            // IsValid also covers owned children and any broken rules recorded earlier, so this
            // throws even when neither concurrency branch above fired.
            if (IsValid == false)
                throw new BacchusConcurrencyException();
        }

        public BacchusBusinessCollectionBase ParentCollection
        {
            get { return Parent as BacchusBusinessCollectionBase; }
        }

        /// <summary>
        /// Forwards the updated-object record to the parent collection when there is one, so it
        /// collects at the collection level; a standalone object keeps it in its own list.
        /// </summary>
        public void AddUpdatedObject(UpdatedObject updatedObj)
        {
            if (this.ParentCollection != null)
            {
                this.ParentCollection.AddUpdatedObject(updatedObj);
            }
            else
            {
                base.UpdatedList.Add(updatedObj);
            }
        }

        /// <summary>
        /// The reflection scan runs once per instance. GetFields with NonPublic returns this
        /// runtime type's own private fields and inherited protected or internal ones, but not
        /// private fields declared in an intermediate base class, so such fields are never treated
        /// as owned.
        /// </summary>
        private ArrayList TypedFields
        {
            get
            {
                if (mTypedFields == null)
                {
                    mTypedFields = new ArrayList();

                    FieldInfo[] fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    foreach (FieldInfo field in fields)
                    {
                        if (field.FieldType.IsSubclassOf(BizType) || field.FieldType.IsSubclassOf(CollType) || field.FieldType.IsSubclassOf(ReadOnlyCollType))
                        {
                            mTypedFields.Add(field);
                        }
                    }
                }
                return mTypedFields;
            }
        }

        /// <summary>
        /// Builds a new table on every access, keyed by field name, with null values for unset
        /// fields. Hashtable order is unspecified, so child traversal does not follow declaration
        /// order.
        /// </summary>
        protected Hashtable OwnedCollections
        {
            get
            {
                Hashtable collectionsTable = new Hashtable();
                foreach (FieldInfo field in TypedFields)
                {
                    if (field.FieldType.IsSubclassOf(CollType) || field.FieldType.IsSubclassOf(ReadOnlyCollType))
                    {
                        collectionsTable.Add(field.Name, field.GetValue(this));
                    }
                }
                return collectionsTable;
            }
        }

        /// <summary>
        /// Builds a new table on every access, holding only the single-object fields; values can be
        /// null, so every caller checks them.
        /// </summary>
        protected Hashtable OwnedObjects
        {
            get
            {
                Hashtable objectsTable = new Hashtable();
                foreach (FieldInfo field in TypedFields)
                {
                    if (field.FieldType.IsSubclassOf(BizType))
                    {
                        objectsTable.Add(field.Name, field.GetValue(this));
                    }
                }
                return objectsTable;
            }
        }

        /// <summary>
        /// Merges the server copy (dbObj) back into this client object. Own values and the version
        /// are copied when AlwaysCopyTo says so or the versions differ; for example, local version
        /// 5 against server version 6 copies them. When cascading, each owned collection and object
        /// is matched by field name on dbObj's type and copied recursively. The result reports only
        /// whether this object's own values changed, while a change anywhere still triggers the
        /// "Updated" publication and the EndUpdate event.
        /// </summary>
        protected internal bool CopyTo(BacchusBusinessBase dbObj)
        {
            if (dbObj == null)
            {
                return false;
            }

            bool valueFieldsChanged = false;
            bool childObjectsChanged = false;


            if (AlwaysCopyTo(dbObj) || Version != dbObj.Version)
            {
                valueFieldsChanged = true;
                this.CopyValuesTo(dbObj);
                this.VersionString = dbObj.VersionString;
            }

            if (this.mCascadeApply == true)
            {
                foreach (DictionaryEntry collectionEntry in OwnedCollections)
                {
                    string fieldName = collectionEntry.Key as string;
                    IList sourceCollection = collectionEntry.Value as IList;
                    // The field found on dbObj's type is later written on this instance too, so
                    // this object and dbObj must share the type that declares the field.
                    FieldInfo targetCollectionField = dbObj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (targetCollectionField != null)
                    {
                        IList targetCollection = targetCollectionField.GetValue(dbObj) as IList;
                        if (targetCollection != null)
                        {
                            if (sourceCollection == null)
                            {
                                // Passing true allows a non-public parameterless constructor; the
                                // new collection takes the server collection's runtime type.
                                sourceCollection = Activator.CreateInstance(targetCollection.GetType(), true) as IList;
                                targetCollectionField.SetValue(this, sourceCollection);
                                if (sourceCollection is BacchusBusinessCollectionBase)
                                {
                                    // A collection created here has not been lazily loaded, so it
                                    // is marked complete at this object's edit level and attached
                                    // to the server collection's channels before the copy fills
                                    // it.
                                    LazyLoadManager.CompleteLazyLoad(this, (BacchusBusinessCollectionBase)sourceCollection, this.EditLevel);

                                    ((BacchusBusinessCollectionBase)sourceCollection).UpdateChannels((BacchusBusinessCollectionBase)targetCollection);

                                }
                            }

                            // Any collection that is not an editable business collection is
                            // handled as a read-only collection.
                            childObjectsChanged = childObjectsChanged || (sourceCollection != null &&
                                                                          (sourceCollection is BacchusBusinessCollectionBase ?
                                                                           (sourceCollection as BacchusBusinessCollectionBase).CopyTo(targetCollection as BacchusBusinessCollectionBase) :
                                                                           (sourceCollection as BacchusReadOnlyCollectionBase).CopyTo(targetCollection as BacchusReadOnlyCollectionBase)));
                        }
                        else
                        {
                            // The server no longer has this collection, so the local one is
                            // dropped to match.
                            if (sourceCollection != null)
                            {
                                targetCollectionField.SetValue(this, null);
                            }
                        }
                    }
                }

                foreach (DictionaryEntry objectEntry in OwnedObjects)
                {
                    string fieldName = objectEntry.Key as string;
                    BacchusBusinessBase sourceObj = objectEntry.Value as BacchusBusinessBase;
                    FieldInfo targetField = dbObj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (targetField != null)
                    {
                        BacchusBusinessBase targetObj = targetField.GetValue(dbObj) as BacchusBusinessBase;

                        if (sourceObj == null && targetObj != null)
                        {
                            // When only the server side holds the object, a fresh instance of the
                            // server object's runtime type receives the copy.
                            sourceObj = Activator.CreateInstance(targetObj.GetType(), true) as BacchusBusinessBase;
                        }
                        childObjectsChanged = childObjectsChanged || (sourceObj != null && sourceObj.CopyTo(targetObj));
                    }
                }

            }
            // Derived totals or other calculated values may depend on children, so they are reset
            // only when a child actually changed.
            if (childObjectsChanged == true)
            {
                ResetCalculatedValues();
            }

            // The non-short-circuit OR evaluates both flags; subscribers on the channel named
            // after the runtime type receive "Updated" once, followed by an EndUpdate event.
            if (valueFieldsChanged | childObjectsChanged)
            {
                PublishToChannel(this.GetType().Name, "Updated", this);
                RaiseCopyToEndUpdateEvent();
            }
            return valueFieldsChanged;
        }

        protected virtual void RaiseCopyToEndUpdateEvent()
        {
            NotifyEvent("EndUpdate", this);
        }

        /// <summary>
        /// Override to return true when own values must be copied even though the versions match.
        /// </summary>
        protected virtual bool AlwaysCopyTo(BacchusBusinessBase dbObj)
        {
            return false;
        }

        protected virtual void CopyValuesTo(BacchusBusinessBase dbObj)
        {
        }

        protected virtual void ResetCalculatedValues()
        {
        }

        /// <summary>
        /// True only when the data portal is remote and this code is running on the client side.
        /// </summary>
        public static bool SessionCallRequired
        {
            get { if (DataPortal.IsRemotePortal == true && CodeLocations.OnClient == true) return true; else return false; }
        }

        /// <summary>
        /// Reflects only this object's own dirty flag; the concurrency check, snapshot and
        /// DoUpdateThis use it so that dirty children do not cause a write of this row.
        /// </summary>
        public virtual bool IsThisDirty
        {
            get { return base.IsDirty; }
        }

        /// <summary>
        /// Dirty when this object or any owned collection or object is dirty; CheckDirty recurses,
        /// because each child's IsDirty applies the same rule.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // check whether this object IsDirty
                if (base.IsDirty == true)
                {
                    return true;
                }

                // check whether any of the other dependent objects or collections are dirty
                return CheckDirty(this);
            }
        }

        /// <summary>
        /// The explicit interface members pass straight through to the CSLA base implementation, so
        /// interface callers get the same clone and edit-level behaviour.
        /// </summary>
        IBacchusEditableBusinessBase IBacchusEditableBusinessBase.Clone()
        {
            return (IBacchusEditableBusinessBase)Clone();
        }

        bool IBacchusEditableBusinessBase.IsNew
        {
            get { return base.IsNew; }
        }

        void IBacchusEditableBusinessBase.BeginEdit()
        {
            base.BeginEdit();
        }

        void IBacchusEditableBusinessBase.ApplyEdit()
        {
            base.ApplyEdit();
        }

        void IBacchusEditableBusinessBase.CancelEdit()
        {
            base.CancelEdit();
        }

        /// <summary>
        /// Invalid when this object or any owned collection or object is invalid, which is why
        /// CheckConcurrency and the update path see broken child rules too.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // check whether this object IsValid
                if (base.IsValid == false)
                {
                    return false;
                }

                // check whether any of the other dependent objects or collections are valid
                return CheckValid(this);
            }
        }

        /// <summary>
        /// Combines this object's own warnings with a recursive check of its owned collections and
        /// objects.
        /// </summary>
        public bool ContainsWarnings
        {
            get
            {
                // check whether object contains warnings
                if (mWarnings.ContainsWarnings() == true)
                {
                    return true;
                }

                // check whether any of the other dependent objects or collections or objects contain warnings
                return BacchusBusinessBase.CheckWarnings(this);
            }
        }


        /// <summary>
        /// Marks this object deleted first, then cascades to every non-null owned collection and
        /// object; SetNew, SetOld and SetUnDeleted below follow the same order.
        /// </summary>
        public virtual void SetDeleted()
        {
            base.MarkDeleted();

            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase kid = col as BacchusBusinessCollectionBase;
                if (kid != null)
                {
                    kid.SetDeleted();
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase kid = col as BacchusBusinessBase;
                if (kid != null)
                {
                    kid.SetDeleted();
                }
            }
        }

        public virtual void SetNew()
        {
            MarkNew();

            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase kid = col as BacchusBusinessCollectionBase;
                if (kid != null)
                {
                    kid.SetNew();
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase kid = col as BacchusBusinessBase;
                if (kid != null)
                {
                    kid.SetNew();
                }
            }
        }

        public virtual void SetOld()
        {
            MarkOld();

            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase kid = col as BacchusBusinessCollectionBase;
                if (kid != null)
                {
                    kid.SetOld();
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase kid = col as BacchusBusinessBase;
                if (kid != null)
                {
                    kid.SetOld();
                }
            }
        }

        public virtual void SetUnDeleted()
        {
            UnDelete();

            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase kid = col as BacchusBusinessCollectionBase;
                if (kid != null)
                {
                    kid.SetUnDeleted();
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase kid = col as BacchusBusinessBase;
                if (kid != null)
                {
                    kid.SetUnDeleted();
                }
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        public bool IsUpdating
        {
            get { return (mUpdates > 0); }
        }

        /// <summary>
        /// Calls nest. For example, two BeginUpdate calls followed by one EndUpdate leave the
        /// counter at 1 and raise nothing; the second EndUpdate reaches 0, runs BeforeEndUpdate and
        /// raises EndUpdate once.
        /// </summary>
        public void BeginUpdate()
        {
            mUpdates += 1;
        }

        public void EndUpdate()
        {
            mUpdates -= 1;

            if (mUpdates == 0) // "commit" update
            {
                BeforeEndUpdate();
                this.NotifyEvent("EndUpdate", this);
            }
            else if (mUpdates < 0)
                mUpdates = 0;
        }

        protected virtual void BeforeEndUpdate()
        {
        }
        /// <summary>
        /// While BeginUpdate is in effect, property changes only mark the object dirty; the single
        /// EndUpdate event then stands in for the individual notifications.
        /// </summary>
        protected override void MarkDirtyNotify(string propertyName, object val, string ruleName)
        {
            if (mUpdates == 0)
            {
                if (propertyName != null || propertyName != "")
                {
                    base.MarkDirtyNotify(propertyName, val, ruleName);
                }
                else
                {
                    base.MarkDirty();
                }
            }
            else
            {
                base.MarkDirty();
            }
        }

        /// <summary>
        /// Gathers the broken rules from the whole tree and keeps those whose property is
        /// "ObjectConcurrency", as recorded by CheckConcurrency, or "CollectionConcurrency".
        /// </summary>
        public CSLA.BrokenRules.RulesCollection GetAllConcurrencyRules()
        {
            CSLA.BrokenRules.RulesCollection rulesCollection = new CSLA.BrokenRules.RulesCollection();

            CSLA.BrokenRules.RulesCollection brokenRules = GetAllBrokenRules();
            foreach (CSLA.BrokenRules.Rule rule in brokenRules)
            {
                if (rule.Property.Equals("ObjectConcurrency") || rule.Property.Equals("CollectionConcurrency"))
                {
                    rulesCollection.Add(rule.Name, rule.Description, rule.Property);
                }
            }
            return rulesCollection;
        }

        /// <summary>
        /// Keeps only the three property names that CheckSignatures records, across the whole tree.
        /// </summary>
        public CSLA.BrokenRules.RulesCollection GetAllSignatureRules()
        {
            CSLA.BrokenRules.RulesCollection rulesCollection = new CSLA.BrokenRules.RulesCollection();

            CSLA.BrokenRules.RulesCollection brokenRules = GetAllBrokenRules();
            foreach (CSLA.BrokenRules.Rule rule in brokenRules)
            {
                if (rule.Property.Equals("Signature Failed") || rule.Property.Equals("Signature Required") || rule.Property.Equals("Signature Fail - User Logout"))
                {
                    rulesCollection.Add(rule.Name, rule.Description, rule.Property);
                }
            }
            return rulesCollection;
        }

        public CSLA.BrokenRules.RulesCollection GetAllBrokenRules()
        {
            CSLA.BrokenRules.RulesCollection rulesCollection = new CSLA.BrokenRules.RulesCollection();

            AddMyBrokenRules(ref rulesCollection);
            return rulesCollection;
        }

        /// <summary>
        /// Adds rules depth-first into the shared collection: this object's rules, then each item
        /// of each owned business collection, then each owned object. Duplicates are not removed,
        /// and read-only collections are skipped.
        /// </summary>
        public void AddMyBrokenRules(ref CSLA.BrokenRules.RulesCollection rulesCollection)
        {
            // first add this objects rules
            CSLA.BrokenRules.RulesCollection brokenRules = GetBrokenRulesCollection();
            foreach (CSLA.BrokenRules.Rule rule in brokenRules)
            {
                rulesCollection.Add(rule.Name, rule.Description, rule.Property);
            }

            // now check each child collection 
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;

                if (busColl != null)
                {
                    foreach (BacchusBusinessBase obj in busColl)
                    {
                        obj.AddMyBrokenRules(ref rulesCollection);
                    }
                }
            }

            // now check each child object 
            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.AddMyBrokenRules(ref rulesCollection);
                }
            }
        }

        public WarningsCollection GetAllWarnings()
        {
            WarningsCollection warningsCollection = new WarningsCollection();

            AddMyWarnings(ref warningsCollection);
            return warningsCollection;
        }

        /// <summary>
        /// Walks the tree in the same order as AddMyBrokenRules, appending warnings into the
        /// caller's collection.
        /// </summary>
        public void AddMyWarnings(ref WarningsCollection warningsColl)
        {
            // first add this objects warnings
            foreach (Warning warning in this.Warnings.WarningsCollection)
            {
                warningsColl.Add(warning.WarningName, warning.Description, warning.Property);
            }

            // now check each child collection 
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;

                if (busColl != null)
                {
                    foreach (BacchusBusinessBase obj in busColl)
                    {
                        obj.AddMyWarnings(ref warningsColl);
                    }
                }
            }

            // now check each child object 
            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.AddMyWarnings(ref warningsColl);
                }
            }
        }

        /// <summary>
        /// Returns the text after the last backslash: "a\b\c" gives "c", and "a\" gives an empty
        /// string; a path with no backslash comes back unchanged, and a null path throws.
        /// </summary>
        protected static string GetLastPathItem(string path)
        {
            if (path.IndexOf('\\') != -1)
            {
                char[] delimiter = { '\\' }; // the character that delimits each path name
                string[] pieces = path.Split(delimiter);
                return pieces[pieces.GetUpperBound(0)];
            }
            else
                return path;

        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Scans only the first level of owned members, which is enough because their own IsDirty
        /// overrides recurse further.
        /// </summary>
        private static bool CheckDirty(BacchusBusinessBase busObject)
        {
            // check all collections for dirty
            foreach (Object col in busObject.OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busCollection = col as BacchusBusinessCollectionBase;

                if (busCollection != null && busCollection.IsDirty == true)
                {
                    return true;
                }
            }

            // check all objects such as owned file info for folder structures, etc.
            foreach (Object col in busObject.OwnedObjects.Values)
            {
                BacchusBusinessBase bizBase = col as BacchusBusinessBase;

                if (bizBase != null && bizBase.IsDirty == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first invalid owned collection or object; null members and read-only
        /// collections count as valid.
        /// </summary>
        private static bool CheckValid(BacchusBusinessBase busObject)
        {
            // check all collections for being valid
            foreach (Object col in busObject.OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busCollection = col as BacchusBusinessCollectionBase;

                if (busCollection != null && busCollection.IsValid == false)
                {
                    return false;
                }
            }

            // check all objects for being valid
            foreach (Object col in busObject.OwnedObjects.Values)
            {
                BacchusBusinessBase bizBase = col as BacchusBusinessBase;

                if (bizBase != null && bizBase.IsValid == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stops at the first owned collection or object that reports warnings.
        /// </summary>
        private static bool CheckWarnings(BacchusBusinessBase busObject)
        {
            // check all collections for containing warnings
            foreach (Object col in busObject.OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busCollection = col as BacchusBusinessCollectionBase;

                if (busCollection != null && busCollection.ContainsWarnings == true)
                {
                    return true;
                }
            }

            // check all objects for containing warnings
            foreach (Object col in busObject.OwnedObjects.Values)
            {
                BacchusBusinessBase bizBase = col as BacchusBusinessBase;

                if (bizBase != null && bizBase.ContainsWarnings == true)
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                ArrayList paramList = new ArrayList();
                paramList.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
                return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
            }
            else
            {
                return this.GetParametersCollection(updateType == BusinessBaseUpdateType.Modify);
            }
        }

        /// <summary>
        /// Publishes channels events based on message communication passed with args
        /// </summary>
        private void PublishEvents(UpdateEventArgs args)
        {
            // Each entry is "DataType|Event"; an entry without a '|' leaves infoParts with one
            // element, and indexing it at 1 throws.
            foreach (string eventString in args.mUpdateEvents)
            {
                string[] infoParts = eventString.Split('|'); // 0 = DataType, 1 = ChannelEvent to publish to
                if (infoParts[0].Length > 0 && infoParts[1].Length > 0)
                {
                    // A source registered in the args for this type and event is published with
                    // its own event name and source object; otherwise this object is published as
                    // the source.
                    SourceEventInfo sourceEvent = args.GetSource(infoParts[0], infoParts[1]);
                    if (sourceEvent != null)
                    {
                        this.PublishToChannel(infoParts[0], sourceEvent.EventName, sourceEvent.EventSource);
                    }
                    else
                    {
                        this.PublishToChannel(infoParts[0], infoParts[1], this);
                    }
                }
            }
        }

        public override string ToString()
        {
            // Gives the runtime type name and ID joined by '/', so a new object ends with "/-1".
            return this.GetType().Name + "/" + ID.ToString();
        }

        #endregion //Private Methods

        #region Base Overrides

        /// <summary>
        /// Equality needs the same runtime type and the same ID, so two unsaved objects of one
        /// type, both with ID -1, compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || ! obj.GetType().Equals(this.GetType()))
            {
                return false;
            }

            return this.ID.Equals((obj as BacchusBusinessBase).ID);
        }

        public static bool operator ==(BacchusBusinessBase itemA, BacchusBusinessBase itemB)
        {
            // Object.Equals returns true when both operands are null and false when only one is,
            // before it calls the Equals override above.
            return Object.Equals(itemA, itemB);
        }

        public static bool operator !=(BacchusBusinessBase itemA, BacchusBusinessBase itemB)
        {
            return !(itemA == itemB);
        }

        /// <summary>
        /// Built from the same type name and ID as Equals, so the hash changes when an insert
        /// assigns the real ID; an object used as a hash key before saving cannot be found under it
        /// afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.GetType().Name + "/" + ID.ToString()).GetHashCode();
        }

        #endregion // Base Overrides

        #region Warnings

        protected Warnings Warnings
        {
            get { return mWarnings; }
        }

        public WarningsCollection GetWarningsCollection()
        {
            return mWarnings.WarningsCollection;
        }

        public WarningsCollection WarningsCollection
        {
            get { return mWarnings.WarningsCollection; }
        }

        public virtual string GetWarningsString()
        {
            return mWarnings.ToString();
        }
        #endregion //Warnings

        #region Rules
        /// <summary>
        /// Clears the rules across the whole tree first, so stale entries such as concurrency rules
        /// from an earlier failed save disappear. Then each object reruns its own rule checks, and
        /// the result is the recursive IsValid.
        /// </summary>
        public bool CheckAllRules()
        {
            ClearAllRules();
            CheckSimpleRules();

            // now check each child collection
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;
                if (busColl != null)
                {
                    foreach (BacchusBusinessBase obj in busColl)
                    {
                        obj.CheckAllRules();
                    }
                }
            }

            // now check each child object
            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.CheckAllRules();
                }
            }

            return this.IsValid;
        }

        /// <summary>
        /// Collections clear their members through their own ClearAllRules; single owned objects
        /// recurse directly.
        /// </summary>
        internal void ClearAllRules()
        {
            ClearRules();
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;
                if (busColl != null)
                {
                    busColl.ClearAllRules();
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.ClearAllRules();
                }
            }
        }


        /// <summary>
        /// Defaults and delayed rules apply only to a valid object whose own fields changed and
        /// that is not being deleted.
        /// </summary>
        protected virtual void BeforeUpdate()
        {
            if (this.IsValid == true && this.IsThisDirty == true && IsDeleted == false)
            {
                this.AssignServerDefaults(); // assign server deafults as required 
                this.CheckDelayedRules();
            }
        }

        /// <summary>
        /// The rule hooks chain downward: the two-argument CheckDelayedRules calls this one, which
        /// calls CheckSimpleRules, which calls CheckDynamicRules, so an override at any level takes
        /// over everything below it.
        /// </summary>
        protected virtual void CheckDelayedRules()
        {
            this.CheckSimpleRules();
        }

        protected virtual void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
        {
            this.CheckDelayedRules();
        }

        protected virtual void CheckSimpleRules()
        {
            this.CheckDynamicRules();
        }

        protected virtual void CheckDynamicRules()
        {
        }

        #endregion //Rules

        #region Warnings

        /// <summary>
        /// Same clear-then-check pass as CheckAllRules, but for warnings; the result includes
        /// warnings anywhere in the tree.
        /// </summary>
        public bool CheckAllWarnings()
        {
            ClearAllWarnings();
            CheckMyWarnings();
            // now check each child collection
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;
                if (busColl != null)
                {
                    foreach (BacchusBusinessBase obj in busColl)
                    {
                        obj.CheckAllWarnings();
                    }
                }
            }

            // now check each child object
            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.CheckAllWarnings();
                }
            }

            return this.ContainsWarnings;
        }

        protected virtual void CheckMyWarnings()
        {
        }

        /// <summary>
        /// Unlike ClearAllRules, this walks the collection items directly rather than asking the
        /// collection to clear.
        /// </summary>
        private void ClearAllWarnings()
        {
            this.mWarnings.WarningsCollection.Clear();
            foreach (Object col in OwnedCollections.Values)
            {
                BacchusBusinessCollectionBase busColl = col as BacchusBusinessCollectionBase;
                if (busColl != null)
                {
                    foreach (BacchusBusinessBase obj in busColl)
                    {
                        obj.ClearAllWarnings();
                    }
                }
            }

            foreach (Object col in OwnedObjects.Values)
            {
                BacchusBusinessBase busObj = col as BacchusBusinessBase;
                if (busObj != null)
                {
                    busObj.ClearAllWarnings();
                }
            }
        }

        #endregion //Warnings

        #region Defaults
        /// <summary>
        /// The default hooks chain from server defaults to client defaults to user defaults, so a
        /// type that overrides only LoadUserDefaults still gets it applied on the server.
        /// </summary>
        protected virtual void AssignServerDefaults()
        {
            this.AssignClientDefaults();
        }

        protected virtual void AssignClientDefaults()
        {
            this.LoadUserDefaults();
        }

        protected virtual void LoadUserDefaults()
        {
        }

        protected virtual IDataParameter[] GetParametersCollection(bool updating)
        {
            return null;
        }

        #endregion Defaults

        #region ISelectionVisitor Members

        public void Accept(ISelectionVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        /// <summary>
        /// The parent links of child collections are re-established both after deserialization and
        /// when the object registers with its children.
        /// </summary>
        protected override void OnDeserialized()
        {
            this.SetParentReferencesInChildren();
        }

        protected override void OnRegisterToObjects()
        {
            this.SetParentReferencesInChildren();
        }

        /// <summary>
        /// Walks properties, not fields, whose type is a business collection. ParentCollection is
        /// excluded because it points upward. When a public "&lt;Name&gt;Loaded" property exists
        /// and returns false, the collection is skipped, which leaves unloaded lazy collections
        /// alone; without such a property the collection is treated as loaded.
        /// </summary>
        private void SetParentReferencesInChildren()
        {
            Type type = GetType();
            Type typeBusinessCollectionBase = typeof(BacchusBusinessCollectionBase);
            foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((!propertyInfo.Name.Equals("ParentCollection")) && typeBusinessCollectionBase.IsAssignableFrom(propertyInfo.PropertyType))
                {
                    string isLoadedPropertyName = string.Format("{0}Loaded", propertyInfo.Name);
                    PropertyInfo isLoadedPropertyInfo = type.GetProperty(isLoadedPropertyName);

                    bool isLoaded = true;
                    if(isLoadedPropertyInfo != null)
                        isLoaded = (bool)isLoadedPropertyInfo.GetValue(this, null);

                    if (isLoaded)
                    {
                        object collectionObject = propertyInfo.GetValue(this, null);
                        if (collectionObject != null)
                        {
                            BacchusBusinessCollectionBase collection =
                                collectionObject as BacchusBusinessCollectionBase;
                            collection.Parent = this;
                        }
                    }
                }
            }
        }

        #region ISecurable Members

        public bool CanView
        {
            get { return mCanView; }
        }

        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        public void AllowAllSecurity()
        {
            _allowAllSecurity = true;
        }

        /// <summary>
        /// New objects and objects after AllowAllSecurity allow every command. Otherwise the
        /// command must appear in the extended list, or else the question goes to a parent that
        /// implements ISecurable; with no such parent the answer is false.
        /// </summary>
        public virtual bool HasSecurableCommand(SecurableCommandID cmd)
        {
            if (this.IsNew || _allowAllSecurity)
                return true;

            foreach (SecurableCommandID command in mExtendedSecurityInfo)
            {
                if (command == cmd)
                    return true;
            }

            if (Parent != null && Parent is ISecurable)
            {
                ISecurable parent = (ISecurable)Parent;
                return parent.HasSecurableCommand(cmd);
            }
            return false;
        }

        #endregion


        public static void DisposeStatics()
        {
            MessageTriggerClient.DisposeInstance();
        }

        /// <summary>
        /// Every data portal call on this object renews the current user's session with the
        /// application server.
        /// </summary>
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(),
                IdentityUtils.GetCurrentUserClientType());
        }

        /// <summary>
        /// Entry point for a child saved by its parent: it gets fresh args that share the parent's
        /// transaction and event list. The parent's server copy becomes this object's
        /// ParentServerObject, and ServerObject stays null until GetServerObject fills it.
        /// </summary>
        public virtual void Update(BacchusBusinessBase parent, UpdateEventArgs updateArgs)
        {
            UpdateEventArgs args = new UpdateEventArgs();
            args.mUpdateEvents = updateArgs.mUpdateEvents;

            args.mParentObject = parent;

            args.mTransaction = updateArgs.Transaction;
            args.mParentServerObject = updateArgs.ServerObject;
            args.mServerObject = null;

            this.DoDataPortalUpdate(args);
        }

        public Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            // The exception counts as handled exactly when the handler returns null; otherwise the
            // returned exception is the one to throw.
            Exception exceptionToThrow = PortalExceptionHandler.HandleException(exceptArgs.Error);
            exceptArgs.Handled = (exceptionToThrow == null);

            return exceptionToThrow;

        }

        /// <summary>
        /// A root starts with empty args, so DoDataPortalUpdate sees no transaction and opens,
        /// commits and refetches on its own.
        /// </summary>
        protected override void DataPortal_Update()
        {
            if (this.IsChild == true)
            {
                base.DataPortal_Update();
            }
            else
            {
                UpdateEventArgs args = new UpdateEventArgs();
                this.DoDataPortalUpdate(args);
            }
        }

        protected virtual void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The snapshot is taken before defaults and rules run, so RollbackObject can restore
            // the flags even if the later steps fail.
            SnapshotState();
            if (this.IsValid == true && this.IsThisDirty == true && IsDeleted == false)
            {
                if (args.AssignServerDefaults == true)
                {
                    this.AssignServerDefaults(); // assign server defaults as required
                }
                if (args.CheckRules == true)
                {
                    this.CheckDelayedRules(args.ServerObject, args.ParentServerObject);
                }
            }
        }

        /// <summary>
        /// Core save routine for both root and child objects; a clean tree skips everything,
        /// including the server fetch.
        /// </summary>
        protected internal virtual void DoDataPortalUpdate(UpdateEventArgs args)
        {
            // A child, or an object given the caller's transaction, only writes its rows; opening,
            // committing and rolling back the transaction, refetching, publishing and processing
            // the unit of work are left to the root.
            bool updateInTransaction = args.Transaction != null || this.IsChild == true;

            BacchusBusinessBaseUnitOfWork unitOfWork = null;
            if (this.IsDirty == true)
            {
                IDbConnection connection = null;
                BacchusBusinessBase serverObject = null;

                try
                {
                    // The server copy must be loaded before anything is written, because both the
                    // concurrency check and the signature check compare against it.
                    serverObject = this.GetServerObject(args.ParentServerObject);
                    this.CheckConcurrency(args.Parent, serverObject);

                    if (this.IsValid)
                    {
                        args.mServerObject = serverObject;

                        if (updateInTransaction == false)
                        {
                            // The unit of work is built from the server state as it was before
                            // this save.
                            unitOfWork = CreateUnitOfWork(serverObject);
                            connection = CreateConnection(); // open the connection
                            connection.Open(); // begin the transaction
                            args.mTransaction = connection.BeginTransaction(UpdateTransactionIsolationLevel);
                            this.OnBeginTransaction(args);
                        }

                        if (args.Parent != null)
                        {
                            // Running after the parent's own insert means a new parent has already
                            // received its database ID, which the child stores as its ParentID.
                            this.SetParentID(args.Parent.ID);
                        }

                        // check rules and set defaults 

                        DoBeforeUpdate(args);

                        if (this.IsValid)
                        {
                            // Signatures are checked only by the object that owns the transaction.
                            if(updateInTransaction == false)
                                CheckSignatures(serverObject, args);

                            DoUpdateThis(args);

                            // Children are written only when this object is still valid and was
                            // not deleted; otherwise the flag is reset so the next save updates
                            // children again.
                            if (this.IsValid && this.mUpdateChildren)
                            {
                                DoUpdateChildCollections(args);

                                if (mSignatureData.HasSignatures)
                                    mSignatureData.UpdateSignatures(this, args);
                            }

                            else
                            {
                                this.mUpdateChildren = true;
                            }

                            // commit the transaction
                            if (this.IsValid && updateInTransaction == false)
                            {
                                // After commit, DoAfterCommit runs, then the object reloads itself
                                // with mRefetching set, then OnCommitTransaction runs, and events
                                // are published only when the args ask for it.
                                args.mTransaction.Commit();
                                this.DoAfterCommit();
                                mRefetching = true;
                                ReFetch();
                                mRefetching = false;
                                this.OnCommitTransaction(args);

                                if (args.PublishEvents)
                                    this.PublishEvents(args);
                            }
                        }

                        // Any rule broken during the write, such as a failed signature, rolls back
                        // the transaction and restores the snapshot flags of the whole tree.
                        if (this.IsValid == false && updateInTransaction == false)
                        {
                            if (args.mTransaction.Connection != null)
                            {
                                args.mTransaction.Rollback();
                                this.RollbackObject();
                                this.OnRollbackTransaction(args);
                            }
                        }

                        // Runs whether or not the update succeeded.
                        DoAfterUpdate(args);

                        if (this.IsValid == true && updateInTransaction == false)
                        {
                            // Records the committed state so ProcessUnitOfWork in the finally
                            // block can send both the before and after states.
                            this.RegisterUnitOfWorkModifiedStates(unitOfWork);
                        }
                    } // end of object is valid
                }
                catch (Exception ex)
                {
                    // The rollback runs only when this object owns the transaction and it still
                    // has a connection.
                    if (args.mTransaction != null && updateInTransaction == false)
                    {
                        if (args.mTransaction.Connection != null)
                        {
                            args.mTransaction.Rollback();
                            this.RollbackObject();
                            this.OnRollbackTransaction(args);
                        }
                    }

                    // At the root, a concurrency failure is wrapped together with the server copy
                    // for the caller; other exceptions, and any exception inside a shared
                    // transaction, are rethrown with their original stack.
                    if (updateInTransaction == false && ex is BacchusConcurrencyException)
                    {
                        throw new CSLASessionNamespace.ConcurrencyException(
                            "Concurrency error occurred", ex, serverObject);
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // The connection is closed on every path, success or failure.
                    if (connection != null)
                    {
                        connection.Close();
                    }
                    if (updateInTransaction == false && this.IsValid == true && unitOfWork != null)
                    {
                        // don't invoke unit of work if update in transaction
                        // was called -- the calling code will do the unit of work
                        // later; there is none when loading the server state failed

                        this.ProcessUnitOfWork(unitOfWork);
                        this.ProcessSecurityUnitOfWork(unitOfWork.InitialState(), this);
                    }
                }
            }
        }

        protected virtual void DoAfterCommit()
        {
        }

        protected virtual void OnRollbackTransaction(UpdateEventArgs args)
        {
        }

        protected virtual void OnCommitTransaction(UpdateEventArgs args)
        {
        }

        protected virtual void OnBeginTransaction(UpdateEventArgs args)
        {
        }

        /// <summary>
        /// Writes only this object's row. Deletion skips the database call for a row that was never
        /// inserted, blocks the child update and leaves the object marked new. Insert turns off the
        /// concurrency flag and takes the generated ID. Modify writes by key. Both end with the
        /// object marked old.
        /// </summary>
        protected virtual void DoUpdateThis(UpdateEventArgs args)
        {
            if (this.IsValid == true && this.IsThisDirty == true)
            {
                AdoHelper helper = AdoHelper.CreateHelper(this.Provider);

                if (this.IsDeleted)
                {
                    if (this.IsNew == false)
                    {
                        this.DoDeleteUpdate(helper, args);
                    }
                    mUpdateChildren = false;
                    MarkNew();
                    return;
                }
                else if (this.IsNew == true)
                {
                    args.CheckConcurrency = false;
                    this.DoInsertUpdate(helper, args);
                }
                else
                {
                    this.DoModifyUpdate(helper, args);
                }
                MarkOld();
            }
        }

        protected virtual void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, DeleteSProcName,
                                GetParametersCollection(BusinessBaseUpdateType.Delete));
        }

        /// <summary>
        /// The scalar is unboxed with a cast to int, so the insert procedure must return an int;
        /// any other numeric type throws InvalidCastException, and a null result keeps the current
        /// ID.
        /// </summary>
        protected virtual void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            object newID = null; // the new potential id to be assigned is set to null
            newID = helper.ExecuteScalar(args.Transaction, InsertSProcName,
                                GetParametersCollection(BusinessBaseUpdateType.Insert));

            if (newID != null) // the new ID is not null 
            {
                this.SetID((int)newID); // set newID as the new ID
            }
        }

        protected virtual void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            helper.ExecuteNonQuery(args.Transaction, UpdateSProcName,
                                GetParametersCollection(BusinessBaseUpdateType.Modify));
        }

        protected virtual BacchusBusinessBaseUnitOfWork CreateUnitOfWork(BacchusBusinessBase serverObject)
        {
            return new BacchusBusinessBaseUnitOfWork(serverObject);
        }

        protected virtual void RegisterUnitOfWorkModifiedStates(BacchusBusinessBaseUnitOfWork unitOfWork)
        {
            unitOfWork.RegisterModifiedState(this);
        }

        /// <summary>
        /// Sends the unit of work with the current thread's principal and a connection description
        /// built from the user's connection ID.
        /// </summary>
        protected virtual void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork)
        {
            OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo connectionInfo = GetMessagingConnectionInfo();
            MessageTriggerClient.Instance().ProcessUnitOfWork(
                Thread.CurrentPrincipal, connectionInfo, unitOfWork);
        }

        protected virtual void ProcessSecurityUnitOfWork(Object initialState, Object modifiedState)
        {
        }

        protected virtual void DoUpdateChildCollections(UpdateEventArgs args)
        {
        }

        protected virtual void DoAfterUpdate(UpdateEventArgs args)
        {
        }

        /// <summary>Returns the isolation level to use for update 
        /// transactions.</summary>
        /// <value>The isolation level to use for update 
        /// transactions.</value>
        protected virtual IsolationLevel UpdateTransactionIsolationLevel
        {
            // Derived types can override this to change the isolation level of the transaction
            // that DoDataPortalUpdate opens.
            get { return IsolationLevel.RepeatableRead; }
        }

        /// <summary>
        /// A dirty object is recorded as New, Deleted or Dirty, checked in that order; New also
        /// saves the current ID. A clean object is recorded as Clean, which RollbackObject leaves
        /// as it is.
        /// </summary>
        protected virtual void SnapshotState()
        {
            if (this.IsThisDirty)
            {
                if (this.IsNew )
                {
                    this.mSnapshotState = UpdateSnapshotState.New ;
                    this.mTempID = this.ID ;
                }
                else if (this.IsDeleted )
                {
                    this.mSnapshotState = UpdateSnapshotState.Deleted ;
                }
                else
                {
                    this.mSnapshotState = UpdateSnapshotState.Dirty ;
                }
            }
            else
            {
                this.mSnapshotState = UpdateSnapshotState.Clean ;
            }
        }

        /// <summary>
        /// Restores the flag recorded by SnapshotState (a Clean snapshot changes nothing here) and
        /// always rolls back the owned children.
        /// </summary>
        public virtual void RollbackObject()
        {
            switch (this.mSnapshotState)
            {
            case UpdateSnapshotState.New:
                this.SetID(this.mTempID);
                this.MarkNew();
                break;

            case UpdateSnapshotState.Deleted:
                this.MarkDeleted();
                break;

            case UpdateSnapshotState.Dirty:
                this.MarkDirty();
                break;
            }
            this.RollbackChildren();
        }

        protected virtual void RollbackChildren()
        {
            foreach (DictionaryEntry entry in OwnedCollections)
            {
                if (entry.Value is BacchusBusinessCollectionBase)
                {
                    ((BacchusBusinessCollectionBase)entry.Value).Rollback();
                }
            }


            foreach (DictionaryEntry entry in OwnedObjects)
            {
                if (entry.Value is BacchusBusinessBase)
                {
                    ((BacchusBusinessBase)entry.Value).RollbackObject();
                }
            }
        }

        /// <summary>
        /// A clean object is returned unchanged. Dirty child objects and objects still inside
        /// BeginEdit throw. Deleted objects skip rule checking; an invalid object is returned
        /// without saving, and its broken rules tell the caller why.
        /// </summary>
        public override BusinessBase Save()
        {
            if (this.IsDirty == true)
            {
                if (this.IsChild == true) // only save top level object, updates will cascade
                {
                    throw new NotSupportedException("Can not directly save a child object");
                }

                if (EditLevel > 0)
                {
                    throw new ApplicationException("Object is still being edited and cannot be saved");
                }

                if (this.IsDeleted || this.CheckAllRules() == true)
                {
                    return this.DoSave();
                }
            }
            return this;
        }

        protected virtual BusinessBase DoSave()
        {
            // The save goes through the session object rather than calling the data portal
            // directly.
            return CSLASessionNamespace.Session2.Instance().SaveObject(this) as BusinessBase;
        }

        protected string Culture
        {
            get { return IdentityUtils.GetCurrentuserCulture(); }
        }

        protected string ConnectionID
        {
            get { return IdentityUtils.GetCurrentUserConnectionID(); }
        }

        /// <summary>
        /// Looks up the connection details for the current user's connection ID on every call and
        /// returns the connection unopened; DoDataPortalUpdate opens it.
        /// </summary>
        protected IDbConnection CreateConnection()
        {
            ServicedConnectionInfo info = ServerConnectionRetriever.GetConnection(ConnectionID);
            return ConnectionFactory.GetConnection(info.ConnectionString, info.DBType);
        }

        protected OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo GetMessagingConnectionInfo()
        {
            ServicedConnectionInfo info = ServerConnectionRetriever.GetConnection(this.ConnectionID);

            return new OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo(ConnectionID, info.ConnectionString, info.Provider, info.DBType, Culture);
        }

        /// <summary>
        /// Looked up again on each access rather than cached.
        /// </summary>
        protected string Provider
        {
            get
            {
                ServicedConnectionInfo info = ServerConnectionRetriever.GetConnection(this.ConnectionID);
                return info.Provider;
            }
        }

        protected string SessionID
        {
            get { return IdentityUtils.GetCurrentUserSessionID(); }
        }

        public virtual int UniqueObjectID
        {
            get { return ID; }
        }

        /// <summary>
        /// Every procedure name is built from this alias: for a type X the defaults are
        /// DeleteXByPK, SelectXByPK, InsertNewX and UpdateXByPK.
        /// </summary>
        protected virtual string DBAlias
        {
            get { return this.GetType().Name; }
        }

        protected virtual string DeleteSProcName
        {
            get { return "Delete" + DBAlias + "ByPK"; }
        }

        protected virtual string FetchSProcName
        {
            get { return "Select" + DBAlias + "ByPK"; }
        }

        protected virtual string InsertSProcName
        {
            get { return "InsertNew" + DBAlias; }
        }

        protected virtual string UpdateSProcName
        {
            get { return "Update" + DBAlias + "ByPK"; }
        }
        public SignatureData SignatureData
        {
            get { return this.mSignatureData; }
        }

        /// <summary>
        /// Derived types that return no builder skip signature checks. The count and hash the user
        /// last signed against are saved, then the signatures are rebuilt from the server's current
        /// signature points. A mismatch, or missing credentials, records "Signature Required".
        /// Otherwise the credentials are authenticated; on failure the signatures are logged as
        /// invalid, and when no attempts remain the user is logged out.
        /// </summary>
        private void CheckSignatures(BacchusBusinessBase serverObject, UpdateEventArgs args)
        {
            IModuleSignatureBuilder signatureBuilder = GetSignatureBuilder();
            if (signatureBuilder != null)
            {
                long savedHash = mSignatureData.SignatureHash;
                int savedCount = mSignatureData.SignatureCount;

                AuthenticationMode authenticationMode = IdentityUtils.GetCurrentAuthenticationMode();

                mSignatureData.ClearSignatures();
                ListDictionary dictionary = ApplicationServerClientProxy.DefaultInstance().GetSignaturePoints(IdentityUtils.GetCurrentUserConnectionID());
                // Without signature points there is nothing to check, so the save goes ahead with
                // the signatures cleared.
                if (dictionary == null)
                    return;
                signatureBuilder.BuildSignatures(this, serverObject, dictionary);
                try
                {
                    if (mSignatureData.HasSignatures)
                    {
                        if (!mSignatureData.HasAuthenticationInfo ||
                            mSignatureData.SignatureCount != savedCount ||
                            mSignatureData.SignatureHash != savedHash)
                        {
                            this.BrokenRules.Assert("SignatureRequired", "Signature required", "Signature Required",
                                                    true);
                        }
                        else
                        {
                            // Single sign-on authenticates with the stored access token; every
                            // other mode uses the password.
                            string password = authenticationMode == AuthenticationMode.Sso ? mSignatureData.AccessToken : mSignatureData.Password;

                            SignatureAuthenticationInfo info =
                                ApplicationServerClientProxy.DefaultInstance().AuthenticateSignature(IdentityUtils.GetCurrentUserConnectionID(),
                                                          this.mSignatureData.Username, password, IdentityUtils.GetServiceCallerArgs(),true, false);
                            if (!info.WasSuccessful)
                            {
                                mSignatureData.LogSignaturesAsInvalid(this, args);

                                if (info.FailuresRemaining == 0)
                                {
                                    ProcessUnitOfWork(new BacchusBusinessBaseUnitOfWork(new UserLogOut(IdentityUtils.GetCurrentUserFullName())));

                                    this.BrokenRules.Assert("SignatureFailed", "User Logged Out", "Signature Fail - User Logout", true);
                                }
                                else
                                {
                                    string failureString = authenticationMode == AuthenticationMode.Sso ? BOStrings.GetResourceString("SSOSignatureFailedError") : BOStrings.GetResourceString("SSignatureFailedError");
                                    string failureText = authenticationMode == AuthenticationMode.Sso ? BOStrings.GetResourceString("SSOSignatureFailedError") : string.Format(
                                        BOStrings.GetResourceString(
                                            "SSignatureFailedErrorFailuresRemaining"),
                                        info.FailuresRemaining);
                                    // When FailuresRemaining is int.MaxValue the message leaves
                                    // out the remaining-attempt count.
                                    this.BrokenRules.Assert("SignatureFailed",
                                                            info.FailuresRemaining == int.MaxValue ? failureString : failureText, "Signature Failed", true);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Credentials are cleared whatever the outcome, so they never outlive a single
                    // save attempt.
                    mSignatureData.ClearAuthentication();
                }
            }
        }

        protected virtual IModuleSignatureBuilder GetSignatureBuilder()
        {
            return null;
        }

        /// <summary>
        /// Only the first signature rule found in the tree is examined; the result is true only if
        /// that rule is the logout failure.
        /// </summary>
        public bool WasSignatureFailureUserLoggedOut
        {
            get
            {
                CSLA.BrokenRules.RulesCollection rulesCollection =  this.GetAllSignatureRules();

                if (rulesCollection.Count > 0)
                    return rulesCollection[0].Property == "Signature Fail - User Logout";
                return false;
            }
        }
    }
}
