/*
 * Represents a list item that has a sort order and four child collections: departments, other
 * subjects, processes and documents. A new instance starts with empty child collections. A fetched
 * instance loads its children from the session only when the fetch reads columns by name and the
 * item is viewable; after a positional fetch the children are left null, and the property getters
 * load and register them on first access. On save, DoUpdateChildCollections pushes changes through
 * each collection that is loaded. DoModifyUpdate then writes the row and repairs the siblings: it
 * closes the sort gap under the old parent, cascades visibility and swaps whichever sibling holds
 * the new sort slot. Each sibling changed this way is recorded with AddUpdatedObject.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public class AreaOfStandard : ManagedListItemBase
    {
        /// <summary>
        /// Position among the items that share the same ParentID. DoModifyUpdate compares it with
        /// the server copy's value to decide whether a sibling must be swapped.
        /// </summary>
        private int mSortOrder;
        /// <summary>
        /// Each child collection field starts as an empty new collection, so a new item has one
        /// without a database trip. FetchChildren either replaces it with a loaded collection or
        /// sets it to null. Null means not loaded, and the matching property then fetches the
        /// collection on demand.
        /// </summary>
        [AutoObserve, AutoDispose]
        private AreaOfStandardDepartmentsCollection mAreaOfStandardDepartmentsCollection = AreaOfStandardDepartmentsCollection.NewAreaOfStandardDepartmentsCollection();
        [AutoObserve, AutoDispose]
        private AreaOfStandardOtherSubjectsCollection mAreaOfStandardOtherSubjectsCollection = AreaOfStandardOtherSubjectsCollection.NewAreaOfStandardOtherSubjectsCollection();
        [AutoObserve, AutoDispose]
        private AreaOfStandardProcessesCollection mAreaOfStandardProcessesCollection = AreaOfStandardProcessesCollection.NewAreaOfStandardProcessesCollection();
        [AutoObserve, AutoDispose]
        private AreaOfStandardDocumentsCollection mAreaOfStandardDocumentsCollection = AreaOfStandardDocumentsCollection.NewAreaOfStandardDocumentsCollection();

        #region Constructors, Destructor And Finalizer

        /// <summary>
        /// Used by the reader factory before Fetch fills the fields. FetchChildren calls
        /// RegisterToObjects again after it replaces the collections, just as the lazy getters call
        /// Register(this) on a collection they load.
        /// </summary>
        private AreaOfStandard()
            : base(true)
        {
            RegisterToObjects();
        }

        /// <summary>
        /// Used only by NewAreaOfStandard, which passes an ID taken from Session2.NewID.
        /// </summary>
        private AreaOfStandard(int newID)
            : base(newID, true)
        {
            RegisterToObjects();
        }

        #endregion

        #region IManagedListItem Members

        /// <summary>
        /// Gets or sets sort order
        /// </summary>
        [Visibility(VisibilityTargets.General,
            Internal = true, Category = "SortOrder")]
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                // Only a real change marks the object dirty, so assigning the current value leaves
                // it clean.
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    MarkDirtyNotify("SortOrder", mSortOrder);
                }
            }
        }

        #endregion

        #region SubCollections

        /// <summary>
        /// Checks to see if AreaOfStandardDepartmentsCollection is loaded
        /// </summary>
        public bool AreaOfStandardDepartmentsCollectionLoaded
        {
            get
            {
                // This is true for new objects, because they already hold an empty collection. It
                // is false only after a positional fetch has nulled the field. It reports that a
                // collection is present, not that it came from the database.
                return mAreaOfStandardDepartmentsCollection != null;
            }
        }

        /// <summary>
        /// Gets a collection of AreaOfStandardDepartment objects
        /// </summary>
        [ChildCollectionNameAttribute("Department"),
            Visibility(VisibilityTargets.General)]
        public AreaOfStandardDepartmentsCollection AreaOfStandardDepartmentsCollection
        {
            get
            {
                // The field is null only after FetchChildren(false). The first read then loads
                // this item's departments through the session, and later reads reuse that
                // collection.
                if (mAreaOfStandardDepartmentsCollection == null)
                {
                    // Get a real one

                    mAreaOfStandardDepartmentsCollection = AreaOfStandardDepartmentsCollection.GetAreaOfStandardDepartmentsCollection(this);
                    // Registers this item on a collection it has just loaded lazily. FetchChildren
                    // does the same through RegisterToObjects when it loads collections eagerly.
                    mAreaOfStandardDepartmentsCollection.Register(this);
                }
                return mAreaOfStandardDepartmentsCollection;
            }
        }

        /// <summary>
        /// Checks to see if AreaOfStandardProcessesCollection is loaded
        /// </summary>
        public bool AreaOfStandardProcessesCollectionLoaded
        {
            get
            {
                return mAreaOfStandardProcessesCollection != null;
            }
        }

        /// <summary>
        /// Gets a collection of AreaOfStandardProcess objects
        /// </summary>
        [ChildCollectionNameAttribute("Process"),
            Visibility(VisibilityTargets.General)]
        public AreaOfStandardProcessesCollection AreaOfStandardProcessesCollection
        {
            get
            {
                // This follows the same lazy-load and register pattern as the departments getter.
                if (mAreaOfStandardProcessesCollection == null)
                {
                    // Get a real one

                    mAreaOfStandardProcessesCollection = AreaOfStandardProcessesCollection.GetAreaOfStandardProcessesCollection(this);
                    mAreaOfStandardProcessesCollection.Register(this);
                }
                return mAreaOfStandardProcessesCollection;
            }
        }

        /// <summary>
        /// Checks to see if AreaOfStandardOtherSubjectsCollection is loaded
        /// </summary>
        public bool AreaOfStandardOtherSubjectsCollectionLoaded
        {
            get
            {
                return mAreaOfStandardOtherSubjectsCollection != null;
            }
        }

        /// <summary>
        /// Gets a collection of AreaOfStandardOtherSubject objects
        /// </summary>
        [ChildCollectionNameAttribute("OtherSubject"),
            Visibility(VisibilityTargets.General)]
        public AreaOfStandardOtherSubjectsCollection AreaOfStandardOtherSubjectsCollection
        {
            get
            {
                // This follows the same lazy-load and register pattern as the departments getter.
                if (mAreaOfStandardOtherSubjectsCollection == null)
                {
                    // Get a real one

                    mAreaOfStandardOtherSubjectsCollection = AreaOfStandardOtherSubjectsCollection.GetAreaOfStandardOtherSubjectsCollection(this);
                    mAreaOfStandardOtherSubjectsCollection.Register(this);
                }
                return mAreaOfStandardOtherSubjectsCollection;
            }
        }

        /// <summary>
        /// Checks to see if AreaOfStandardDocumentsCollection is loaded
        /// </summary>
        public bool AreaOfStandardDocumentsCollectionLoaded
        {
            get
            {
                return mAreaOfStandardDocumentsCollection != null;
            }
        }

        /// <summary>
        /// Gets a collection of AreaOfStandardDocument objects
        /// </summary>
        [ChildCollectionNameAttribute("Document"),
            Visibility(VisibilityTargets.General)]
        public AreaOfStandardDocumentsCollection AreaOfStandardDocumentsCollection
        {
            get
            {
                // This follows the same lazy-load and register pattern as the departments getter.
                if (mAreaOfStandardDocumentsCollection == null)
                {
                    // Get a real one

                    mAreaOfStandardDocumentsCollection = AreaOfStandardDocumentsCollection.GetAreaOfStandardDocumentsCollection(this);
                    mAreaOfStandardDocumentsCollection.Register(this);
                }
                return mAreaOfStandardDocumentsCollection;
            }
        }

        #endregion

        #region Factory Methods

        public static AreaOfStandard NewAreaOfStandard()
        {
            return new AreaOfStandard(Session2.NewID);
        }

        /// <summary>
        /// Loads the item through the session by ID. The as cast yields null if the session returns
        /// nothing or an object of another type.
        /// </summary>
        public static AreaOfStandard GetAreaOfStandard(int id)
        {
            return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(AreaOfStandard))) as AreaOfStandard;
        }
        #region SqlImplementation

        /// <summary>
        /// Fetches with textBased false, so SortOrder is read by ordinal and the child collections
        /// are left null until they are first accessed.
        /// </summary>
        internal static AreaOfStandard GetAreaOfStandard(SafeDataReader reader)
        {
            AreaOfStandard areaOfStandard = new AreaOfStandard();
            areaOfStandard.Fetch(reader, false);
            return areaOfStandard;
        }

        #endregion

        #endregion

        #region Select Properties

        public static QueryBuilder.FieldCollection
            GetSelectProperties()
        {
            // Appends SortOrder to the base list item fields. The positional branch of Fetch reads
            // SortOrder at ordinal 8, so the order of these fields and that index must agree.
            QueryBuilder.FieldCollection fields = ManagedListItemBase.GetSelectProperties(typeof(AreaOfStandard).Name, true);
            fields.Add("AreaOfStandard.SortOrder");
            return fields;
        }

        #endregion

        #region Data Access

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);

            // textBased decides two things: whether columns are read by name or by position, and,
            // through FetchChildren, whether the children are loaded now or later.
            if (textBased)
            {
                mSortOrder = reader.GetInt32("SortOrder");
            }
            else
            {
                mSortOrder = reader.GetInt32(8);
            }

            // When the item is not viewable, the children are not fetched. The fields then keep
            // the empty collections from their initializers, so the Loaded properties report true.
            if (mCanView)
            {
                // Fetch the children
                FetchChildren(textBased);
            }
        }

        /// <summary>
        /// When load is true, all four collections are fetched and registered. When load is false,
        /// all four are set to null so the getters can load them lazily.
        /// </summary>
        private void FetchChildren(bool load)
        {
            if (load)
            {
                mAreaOfStandardDepartmentsCollection = AreaOfStandardDepartmentsCollection.GetAreaOfStandardDepartmentsCollection(this);
                mAreaOfStandardOtherSubjectsCollection = AreaOfStandardOtherSubjectsCollection.GetAreaOfStandardOtherSubjectsCollection(this);
                mAreaOfStandardProcessesCollection = AreaOfStandardProcessesCollection.GetAreaOfStandardProcessesCollection(this);
                mAreaOfStandardDocumentsCollection = AreaOfStandardDocumentsCollection.GetAreaOfStandardDocumentsCollection(this);

                RegisterToObjects();
            }
            else
            {
                mAreaOfStandardDepartmentsCollection = null;
                mAreaOfStandardOtherSubjectsCollection = null;
                mAreaOfStandardProcessesCollection = null;
                mAreaOfStandardDocumentsCollection = null;
            }
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {

            // Only non-null collections are updated. A collection that was never loaded was never
            // handed out, so it holds no changes. The updates run in this order: departments,
            // processes, other subjects, documents.
            if (mAreaOfStandardDepartmentsCollection != null)
            {
                mAreaOfStandardDepartmentsCollection.Update(this, args);
            }
            if (mAreaOfStandardProcessesCollection != null)
            {
                mAreaOfStandardProcessesCollection.Update(this, args);
            }
            if (mAreaOfStandardOtherSubjectsCollection != null)
            {
                mAreaOfStandardOtherSubjectsCollection.Update(this, args);
            }
            if (mAreaOfStandardDocumentsCollection != null)
            {
                mAreaOfStandardDocumentsCollection.Update(this, args);
            }
        }

        /// <summary>
        /// args.ServerObject carries the stored state that is compared here. The row is written
        /// first, and the sibling repairs then run inside the same transaction.
        /// </summary>
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // Writes the row using the Modify parameter set, which starts with @ID.
            helper.ExecuteScalar(args.Transaction, UpdateSProcName, GetParametersCollection(BusinessBaseUpdateType.Modify));

            // if any of the sortorders changed, need to let siblings know
            if (args.ServerObject.ParentID != this.ParentID)
            {
                // Close the gap among the old parent's siblings
                UpdateSiblingsOrder(args.Transaction, helper, args.ServerObject.ParentID, ((AreaOfStandard)args.ServerObject).SortOrder);

                // A ParentID of -1 marks a root item, which has no parent whose visibility could
                // change.
                if (this.ParentID > -1 && mIsVisible)
                {
                    // if we were moved to root visible, our
                    // parent is now not completely visible
                    UpdateAndCascadeVisibility(args.Transaction, helper, this.ParentID, false);
                }
            }
            else if (((ManagedListItemBase)args.ServerObject).IsVisible != this.mIsVisible)
            {
                // our visibility changed so cascade it to kids
                UpdateAndCascadeVisibility(args.Transaction, helper, this.ID, true);
            }

            // This check also runs after a move. For example, if the item moved from sort 2 to
            // sort 4 under the same parent, SwapSibling finds the sibling sitting at 4 and gives
            // it 2.
            if (((AreaOfStandard)args.ServerObject).SortOrder != this.SortOrder)
            {
                // swap this one to newly proper order
                SwapSibling(args.Transaction, helper, this.ParentID, mSortOrder,
                    this.ID, ((AreaOfStandard)args.ServerObject).SortOrder);
            }
        }

        /// <summary>
        /// Renumbers the siblings returned for parentID and sortOrder one slot down. For example,
        /// if an item at 3 leaves, siblings at 4 and 5 become 3 and 4.
        /// </summary>
        private void UpdateSiblingsOrder(IDbTransaction trans, AdoHelper helper, int parentID, int sortOrder)
        {
            IDataParameter parRootID = OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ParentID", parentID, -1, "Sql");
            IDataParameter parSortOrder = OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@SortOrder", sortOrder, -1, "Sql");

            // The reader is read to the end and closed before any write is made on the same
            // transaction. This keeps commands from running while the reader is still open on the
            // connection.
            SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(trans, "SelectAreaOfStandardNextSiblingsByParentID", parRootID, parSortOrder));

            SortedList updateList = new SortedList(); // sorted by sortorder 

            try
            {
                while (reader.Read())
                {
                    int cID = reader.GetInt32("ID");
                    int cSortOrder = reader.GetInt32("SortOrder");

                    // SortedList.Add throws ArgumentException if two returned rows share a
                    // SortOrder.
                    updateList.Add(cSortOrder, cID); // add for update
                }

            }
            finally
            {
                reader.Close();
            }

            // decrement so we don't overlap
            for (int i = 0; i < updateList.Count; i++)
            {
                // Walks the siblings in ascending sort order, so each one moves into the slot just
                // freed below it.
                int cNewSortOrder = ((int)updateList.GetKey(i)) - 1;
                int cID = (int)updateList.GetByIndex(i);

                helper.ExecuteNonQuery(trans, "SetAreaOfStandardSortOrderByPK", cID, cNewSortOrder);
                // add us to the list of updated items so that later when
                // we commit locally, UpdateEventArgs will know about them
                this.AddUpdatedObject(cID);
            }


        }

        /// <summary>
        /// sortOrder is this item's new position and newSort is its old one. The stored procedure
        /// is asked for a sibling other than myID under parentID, and that sibling receives the old
        /// position.
        /// </summary>
        private void SwapSibling(IDbTransaction trans, AdoHelper helper, int parentID, int sortOrder, int myID, int newSort)
        {
            IDataParameter parRootID = OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ParentID", parentID, -1, "Sql");
            IDataParameter parSortOrder = OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@SortOrder", sortOrder, -1, "Sql");
            IDataParameter parMyID = OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ID", myID, -1, "Sql");

            Object sib = helper.ExecuteScalar(trans, "SelectAreaOfStandardSwapSiblingByParentID", parRootID, parSortOrder, parMyID);

            // ExecuteScalar returns null when no row comes back. In that case no sibling occupies
            // the slot, and nothing is swapped.
            if (sib != null)
            {
                int sibID = (int)sib;
                // flip the guy in the way with our sort
                helper.ExecuteNonQuery(trans, "SetAreaOfStandardSortOrderByPK", sibID, newSort);

                this.AddUpdatedObject(sibID);
            }
        }


        #region Parameters and Mapping

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                ArrayList parameters = new ArrayList();
                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    parameters.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
                }

                parameters.Add(
                    OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
                parameters.Add(
                    OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@ParentID", this.ParentID, -1, "Sql"));

                if (updateType == BusinessBaseUpdateType.Insert)
                {
                    parameters.Add(
                        OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
                    parameters.Add(
                        OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
                }
                parameters.Add(
                    OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
                parameters.Add(
                    OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter("@IsVisible", mIsVisible, null, "Sql"));


                return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
            }
        }

        #endregion

        #endregion

        #region CopyValuesTo Override

        /// <summary>
        /// CopyValuesTo override for clean sub class copying, as cloning
        /// only goes 1 inheritance level deep
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Reads SortOrder from dbObj into this object through the field, so this object is not
            // marked dirty. If dbObj is not an AreaOfStandard, only the base values are copied.
            base.CopyValuesTo(dbObj);
            AreaOfStandard areaOfStandard = dbObj as AreaOfStandard;

            if (areaOfStandard != null)
            {
                // copy sub class stuff
                mSortOrder = areaOfStandard.SortOrder;
            }
        }

        #endregion

        #region Overridables

        protected override SecurableObjectType ObjectType
        {
            get
            {
                // Identifies this item to the security layer as an AreaOfStandard object.
                return SecurableObjectType.AreaOfStandard;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                // No module key applies to this type.
                return ModuleKey.None;
            }
        }

        #endregion
    }
}
