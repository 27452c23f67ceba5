/*
 * Department root object that owns four child link collections (processes, other subjects, areas
 * of standard and documents) and controls when they are loaded and saved. GetDepartment sends a
 * DepartmentCriteria, and DataPortal_Fetch copies its LoadCollections flag into
 * loadChildCollections before the base fetch runs. Fetch then either loads all four collections at
 * once or sets them to null. A null collection field means not loaded: each public getter loads it
 * on first access and registers this object with it, and DoUpdateChildCollections saves only the
 * non-null ones. After each save DoAfterUpdate clears the XPO security cache for this object's
 * connection.
 */
using System;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using Observer;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Provide support for Department Data
    /// </summary>
    [Serializable()]
    public class Department : ManagedListItemBase
    {
        #region Business Fields

        /// <summary>
        /// Each collection field starts as an empty new collection, so a newly created Department
        /// has non-null, empty children. A fetch may later replace the field with stored rows or
        /// set it to null.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        private DepartmentOtherSubjectsCollection mDepartmentOtherSubjectsCollection = DepartmentOtherSubjectsCollection.NewDepartmentOtherSubjectsCollection();
        [AutoObserve]
        [AutoDispose]
        private DepartmentProcessesCollection mDepartmentProcessesCollection = DepartmentProcessesCollection.NewDepartmentProcessesCollection();
        [AutoObserve]
        [AutoDispose]
        private DepartmentAreaOfStandardsCollection mDepartmentAreaOfStandardsCollection = DepartmentAreaOfStandardsCollection.NewDepartmentAreaOfStandardsCollection();
        [AutoObserve]
        [AutoDispose]
        private DepartmentDocumentsCollection mDepartmentDocumentsCollection = DepartmentDocumentsCollection.NewDepartmentDocumentsCollection();
        /// <summary>
        /// Defaults to true. Only DataPortal_Fetch changes it, and only when given a
        /// DepartmentCriteria; FetchChildren reads it to choose between loading now and leaving the
        /// fields null.
        /// </summary>
        private bool loadChildCollections = true;

        #endregion

        #region Construction

        /// <summary>
        /// Used by GetDepartment(SafeDataReader), which fills the object from a reader.
        /// RegisterToObjects runs once the field initializers have created the collections, and
        /// FetchChildren calls it again after it replaces them.
        /// </summary>
        private Department()
            : base(true)
        {
            this.RegisterToObjects();
        }

        /// <summary>
        /// Used by NewDepartment with an ID taken from Session2.NewID.
        /// </summary>
        private Department(int id)
            : base(id, true)
        {
            this.RegisterToObjects();
        }

        #endregion
        #region Child Collections
        #region DepartmentProcessesCollection
        [ChildCollectionNameAttribute("Process")]
        [VisibilityAttribute(VisibilityTargets.JSon)]
        public DepartmentProcessesCollection DepartmentProcessesCollection
        {
            // The field is null only after a fetch in which FetchChildren skipped loading. In that
            // case the first read fetches the processes for this.ID and registers this object with
            // the new collection, and later reads return the same instance.
            get
            {
                if (this.mDepartmentProcessesCollection == null)
                {
                    this.mDepartmentProcessesCollection = DepartmentProcessesCollection.GetDepartmentProcessesCollection(this);
                    this.mDepartmentProcessesCollection.Register(this);
                }

                return this.mDepartmentProcessesCollection;
            }
        }

        /// <summary>
        /// Checks if the DepartmentProcessesCollection has been loaded (true) or not (false)
        /// </summary>
        public bool DepartmentProcessesCollectionLoaded
        {
            // Also true for a new Department and after a fetch in which FetchChildren did not run,
            // because the field still holds the empty collection from its initializer. It is false
            // only after FetchChildren cleared the field and before the property above reloads it.
            get
            {
                return this.mDepartmentProcessesCollection != null;
            }
        }
        #endregion
        #region DepartmentOtherSubjectsCollection
        [ChildCollectionNameAttribute("OtherSubject")]
        [VisibilityAttribute(VisibilityTargets.JSon)]
        public DepartmentOtherSubjectsCollection DepartmentOtherSubjectsCollection
        {
            get
            {
                // Follows the same lazy load and register pattern as the processes property.
                if (this.mDepartmentOtherSubjectsCollection == null)
                {
                    this.mDepartmentOtherSubjectsCollection = DepartmentOtherSubjectsCollection.GetDepartmentOtherSubjectsCollection(this);
                    this.mDepartmentOtherSubjectsCollection.Register(this);
                }
                return this.mDepartmentOtherSubjectsCollection;
            }
        }

        /// <summary>
        /// Checks if the DepartmentOtherSubjectsCollection has been loaded (true) or not (false)
        /// </summary>
        public bool DepartmentOtherSubjectsCollectionLoaded
        {
            get
            {
                return this.mDepartmentOtherSubjectsCollection != null;
            }
        }
        #endregion

        #region DepartmentAreaOfStandardsCollection
        [ChildCollectionNameAttribute("AreaOfStandard")]
        [VisibilityAttribute(VisibilityTargets.JSon)]
        public DepartmentAreaOfStandardsCollection DepartmentAreaOfStandardsCollection
        {
            // DepartmentAreaOfStandard.GetServerObject reads this property, so a server-side
            // lookup can trigger this load.
            get
            {
                if (this.mDepartmentAreaOfStandardsCollection == null)
                {
                    this.mDepartmentAreaOfStandardsCollection = DepartmentAreaOfStandardsCollection.GetDepartmentAreaOfStandardsCollection(this);
                    this.mDepartmentAreaOfStandardsCollection.Register(this);
                }
                return this.mDepartmentAreaOfStandardsCollection;
            }
        }

        /// <summary>
        /// Checks if the DepartmentAreaOfStandardsCollection has been loaded (true) or not (false)
        /// </summary>
        public bool DepartmentAreaOfStandardsCollectionLoaded
        {
            get
            {
                return this.mDepartmentAreaOfStandardsCollection != null;
            }
        }
        #endregion
        #region DepartmentDocumentsCollection
        [ChildCollectionNameAttribute("Document")]
        [VisibilityAttribute(VisibilityTargets.JSon)]
        public DepartmentDocumentsCollection DepartmentDocumentsCollection
        {
            // DepartmentDocument.GetServerObject reads this property, so a server-side lookup can
            // trigger this load.
            get
            {
                if (this.mDepartmentDocumentsCollection == null)
                {
                    this.mDepartmentDocumentsCollection = DepartmentDocumentsCollection.GetDepartmentDocumentsCollection(this);
                    this.mDepartmentDocumentsCollection.Register(this);
                }

                return this.mDepartmentDocumentsCollection;
            }
        }

        /// <summary>
        /// Checks if the DepartmentDocumentsCollection has been loaded (true) or not (false)
        /// </summary>
        public bool DepartmentDocumentsCollectionLoaded
        {
            get
            {
                return this.mDepartmentDocumentsCollection != null;
            }
        }
        #endregion
        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="Department"/> object with a new ID.
        /// </summary>
        /// <returns>A <see cref="Department"/> object.</returns>
        public static Department NewDepartment()
        {
            // No child rows are read here, so all four collections stay as the empty ones created
            // by the field initializers.
            return new Department(Session2.NewID);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="Department"/> from the database, based on given criteria.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <param name="loadCollections"></param>
        /// <returns>A <see cref="Department"/> object.</returns>
        public static Department GetDepartment(int id, bool loadCollections = true)
        {
            // Example: GetDepartment(5, false) leaves all four collection fields null after the
            // fetch, and a later read of DepartmentDocumentsCollection loads department 5's
            // documents on demand.
            var criteria = new DepartmentCriteria(id, loadCollections);
            // The result is cast with as, so any object that is not a Department comes back as
            // null.
            return Session2.Instance().GetObject(criteria) as Department;
        }
        /// <summary>
        /// Factory method. Direct FetchByPK
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        internal static Department GetDepartment(SafeDataReader reader)
        {
            // Fetches with textBased false. If mCanView is true, FetchChildren therefore sets all
            // four collections to null and they load lazily; loadChildCollections plays no part on
            // this path.
            var item = new Department();
            item.Fetch(reader, false);
            return item;
        }

        #endregion

        public static QueryBuilder.FieldCollection GetSelectProperties()
        {
            // Asks the base for the select field list keyed by the type name "Department".
            return ManagedListItemBase.GetSelectProperties(typeof(Department).Name, true);
        }

        #region Methods
        #region DataPortal Methods

        protected override void DataPortal_Fetch(object criteria)
        {
            // The flag must be copied before base.DataPortal_Fetch so that FetchChildren sees it
            // if it runs during that fetch. Criteria of any other type leave the flag at its
            // current value.
            var extendedCriteria = criteria as DepartmentCriteria;
            if (extendedCriteria != null)
            {
                this.loadChildCollections = extendedCriteria.LoadCollections;
            }
            base.DataPortal_Fetch(criteria);
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            // Children are handled only when mCanView is true. Otherwise the collection fields
            // keep what they already held, which on a fresh object are the empty initializer
            // collections.
            if (this.mCanView)
            {
                this.FetchChildren(textBased);
            }
        }

        private void FetchChildren(bool load)
        {
            // All four collections are read now only when both the textBased argument and
            // loadChildCollections are true. RegisterToObjects then runs again because the fields
            // hold new instances. In every other case the fields are set to null, so each property
            // getter loads its collection on first access.
            if (load && loadChildCollections)
            {
                this.mDepartmentProcessesCollection =
                      DepartmentProcessesCollection.GetDepartmentProcessesCollection(this);
                this.mDepartmentOtherSubjectsCollection =
                      DepartmentOtherSubjectsCollection.GetDepartmentOtherSubjectsCollection(this);
                this.mDepartmentAreaOfStandardsCollection =
                      DepartmentAreaOfStandardsCollection.GetDepartmentAreaOfStandardsCollection(this);
                this.mDepartmentDocumentsCollection =
                      DepartmentDocumentsCollection.GetDepartmentDocumentsCollection(this);
                this.RegisterToObjects();
            }
            else
            {
                this.mDepartmentProcessesCollection = null;
                this.mDepartmentOtherSubjectsCollection = null;
                this.mDepartmentAreaOfStandardsCollection = null;
                this.mDepartmentDocumentsCollection = null;
            }
        }

        /// <summary>
        /// Null fields are skipped because a collection that was never loaded holds no changes to
        /// save. Loaded collections are updated in the order other subjects, processes, areas of
        /// standard, documents, each with this as parent and the same args.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (this.mDepartmentOtherSubjectsCollection != null)
            {
                this.mDepartmentOtherSubjectsCollection.Update(this, args);
            }
            if (this.mDepartmentProcessesCollection != null)
            {
                this.mDepartmentProcessesCollection.Update(this, args);
            }
            if (this.mDepartmentAreaOfStandardsCollection != null)
            {
                this.mDepartmentAreaOfStandardsCollection.Update(this, args);
            }
            if (this.mDepartmentDocumentsCollection != null)
            {
                this.mDepartmentDocumentsCollection.Update(this, args);
            }
        }

        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            // The cache is cleared after the base after-update step. See ResetXpoSecurityCache for
            // the cases in which nothing is cleared.
            ResetXpoSecurityCache();
        }

        /// <summary>
        /// ObjectType and Module identify this object to the base class as a Department in the
        /// Common module.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.Department;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.Common;
            }
        }

        #endregion
        #region XPO Security
        private void ResetXpoSecurityCache()
        {
            // Returns without clearing when no cache service is registered or the object is not
            // valid. Otherwise it clears the security cache for the connection resolved from
            // ConnectionID.
            if (XpoDataPortalCacheLocator.Service == null
               || !this.IsValid)
            {
                return;
            }

            XpoDataPortalCacheLocator.Service.ClearSecurity(
                ServerConnectionRetriever.GetConnection(this.ConnectionID));
        }
        #endregion
        #endregion

        #region DepartmentCriteria
        /// <summary>
        /// Adds only the LoadCollections flag to the ID and type kept by DefaultCriteria. The
        /// setter is private, so the flag is fixed when the criteria is built.
        /// </summary>
        [Serializable]
        protected class DepartmentCriteria : BacchusBusinessBase2.DefaultCriteria
        {

            public DepartmentCriteria(int ID, bool loadCollections)
                : base(ID, typeof(Department))
            {
                this.LoadCollections = loadCollections;
            }

            public bool LoadCollections
            {
                get;
                private set;
            }
        }
        #endregion

    }
}
