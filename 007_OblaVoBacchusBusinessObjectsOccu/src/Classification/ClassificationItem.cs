/*
 * Models one entry in a hierarchical classification list: a named node with a parent, a code, a
 * description, a sort order and a foreign ID, tied to one list type. It also owns a child
 * collection of report-type links, which is held in ClassificationItemReportType and
 * ClassificationItemReportTypesCollection. Loading works in one of two ways. A reader row is read
 * either by column name or by position, where the positions are counted from the field list built
 * in GetSelectProperties. Report types are then loaded separately or from the reader's next result
 * set. On save, a delete first checks the whole subtree for references and becomes a hide if the
 * item can't be removed, while a modify renumbers or swaps siblings' sort orders before the
 * report-type links are saved. Validation runs locally for length and a required code, and queries
 * the database for name and code uniqueness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla.Validation;
using Csla;
using System.Data;
using System.Collections.ObjectModel;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;
using OblaVo.Filters.Conditions;
using System.Collections;
using System.Data.SqlClient;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
    #region Classification List Item
    /// <summary>
    /// Represents a List which groups like items for classification.
    /// </summary>
    [Serializable]
    public class ClassificationItem : ManagedListItemBase<ClassificationItem>, IClassificationItem
    {
        public const string ClassificationListItemName = "ClassificationItem";
        #region Members
        private string mCode;
        private int mSortOrder;
        private string mDescription = string.Empty;
        private bool mCodifiedList;
        private int mListTypeID = -1;
        private string mListName = string.Empty;
        private int mForeignID = -1; // For writing import data
        #endregion

        /// <summary>
        /// Starts as an empty collection. ResetChildCollections and the report-type Fetch overload
        /// set it to null, and LoadReportTypes or FetchChildCollectionsFromReader then fill it
        /// again.
        /// </summary>
        [RegisterAttribute("___ALL_EVENTS___")]
        protected ClassificationItemReportTypesCollection mReportTypes = ClassificationItemReportTypesCollection.NewClassificationItemReportTypesCollection();

        #region Constructors

        /// <summary>
        /// Internal constructor for use only by References List.
        /// </summary>
        protected ClassificationItem(): base(true)
        {
            SetID(NewID);
        }
        /// <summary>
        /// List type and codified flag have no setters, so they can only be set here, in
        /// CopyValuesFrom or in Fetch.
        /// </summary>
        protected ClassificationItem(int listTypeID, bool codifiedList): this()
        {
            mListTypeID = listTypeID;
            mCodifiedList = codifiedList;
        }
        #endregion

        #region Published Interface

        public static ClassificationItem NewClassificationItem()
        {
            return new ClassificationItem();
        }
        public static ClassificationItem NewClassificationItem(int listTypeID, bool codifiedList)
        {
            return new ClassificationItem(listTypeID, codifiedList);
        }
        /// <summary>
        /// The object comes through the session with a criteria for this type and ID, and the as
        /// cast yields null if the session returns anything other than a ClassificationItem.
        /// </summary>
        public static ClassificationItem GetClassificationItem(int id)
        {
            return Session.Instance().GetObject(new DefaultCriteria(id, typeof(ClassificationItem))) as ClassificationItem;
        }

        /// <summary>
        /// The row is read by position, not by column name, so the reader must hold the columns
        /// from GetSelectProperties in that order. If fetchReportTypes is true, the report types
        /// are then loaded by a separate query.
        /// </summary>
        internal static ClassificationItem GetClassificationItem(SafeDataReader reader, bool fetchReportTypes)
        {
            ClassificationItem item = new ClassificationItem();
            item.Fetch(reader, false, fetchReportTypes);
            return item;
        }

        #endregion

        #region Base Class Abstract Overrides

        ///<summary>
        ///Returns the ID of the item.
        ///</summary>
        public int ItemID
        {
            get { return ID; }
        }
        #endregion

        /// <summary>
        /// The Classification Item's code.
        /// </summary>
        public virtual string Code
        {
            get
            {
                return mCode;
            }
            set
            {
                if (value != mCode)
                {
                    mCode = value;
                    PropertyHasChanged("Code");
                }
            }
        }

        /// <summary>
        /// The name in readable form of the list this item belongs to.
        /// </summary>
        [SystemKeyField("ListTypeID")]
        public string ListName
        {
            get
            {
                return mListName;
            }
        }

        /// <summary>
        /// The full path of the item's parent in readable form for reporting or display.
        /// </summary>
        public string ClassificationPath
        {
            get
            {
                // Derived from FullName through PathUtilities.GetPathMinusLeaf, so it has no
                // backing field and follows any change to FullName.
                return PathUtilities.GetPathMinusLeaf(FullName);
            }
        }

        /// <summary>
        /// The classification items sort order at within its level and sibling items.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    PropertyHasChanged("SortOrder");
                }
            }
        }

        /// <summary>
        /// The classification items description which will be shown to the user in the UI.
        /// </summary>
        public string Description
        {
            get
            {
                return mDescription;
            }
            set
            {
                // A null Description passes this setter, but GetParametersCollection calls
                // Description.Trim() for inserts and updates, so the value must be non-null by the
                // time the item is saved.
                if (mDescription != value)
                {
                    this.mDescription = value;
                    PropertyHasChanged("Description");
                }
            }
        }

        /// <summary>
        /// Read-only. The value is used to scope the name and code uniqueness checks and the
        /// sibling sort-order procedures to one list.
        /// </summary>
        [ReferenceTypeNameAttribute("ClassificationListType")]
        /// <summary>
        /// The ID indicating which "list" classification this item belongs to.
        /// </summary>
        public int ListTypeID
        {
            get
            {
                return mListTypeID;
            }
        }

        /// <summary>
        /// Are sibling classification items sorted by classification code or by sort order.
        /// </summary>
        public bool CodifiedList
        { 
            // When true, Code becomes required and must be unique across the whole list. Fetch
            // sets it from ListSortType equal to 1.
            get 
            { 
                return mCodifiedList; 
            } 
        }

        /// <summary>
        /// Used to keep track of imported items for logging and possible "undo" operations.
        /// </summary>
        public int ForeignID
        {
            get
            {
                return mForeignID;
            }
            set
            {
                if (value != mForeignID)
                {
                    mForeignID = value;
                    PropertyHasChanged("ForeignID");
                }
            }
        }

        #region Child References Collections

        [VisibilityAttribute(VisibilityTargets.Details)]
        /// <summary>
        /// The Classification Item accociated with Report Type IDs .
        /// </summary>
        public virtual ClassificationItemReportTypesCollection ReportTypes
        {
            get
            {
                return mReportTypes;
            }
        }

        /// <summary>
        /// Loads only when the field is null. A newly built item already holds an empty collection,
        /// so callers that want a reload must null the field first, as the private Fetch overload
        /// does. CompleteLazyLoad is called on the collection just loaded.
        /// </summary>
        public virtual void LoadReportTypes()
        {
            if (null == mReportTypes)
            {
                mReportTypes = ClassificationItemReportTypesCollection.GetClassificationItemReportTypesCollection(this);
                mReportTypes.CompleteLazyLoad(this);
            }
        }
        #endregion
        /// <summary>
        /// Pulls the properties of Classification List Items and puts them in a FieldCollection.
        /// </summary>
        /// <returns>The output is a Collection of properties.</returns>
        /// <remarks>Used in creating QueryBuilder.FieldCollection object</remarks>
        public static FieldCollection GetSelectProperties()
        {
            // Adds seven fields after the base select properties, and positional Fetch reads
            // exactly these seven as the last columns. Adding, removing or reordering one here
            // shifts every positional read.
            FieldCollection fields = GetSelectProperties(typeof(ClassificationItem).Name, true);
            fields.Add(new Field(string.Format("{0}.ListTypeID", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.ListTypeID.Name", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.ListTypeID.SortType", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.Code", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.Description", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.SortOrder", typeof(ClassificationItem).Name)));
            fields.Add(new Field(string.Format("{0}.ForeignID", typeof(ClassificationItem).Name)));

            return fields;
        }

        #region Overrides
        /// <summary>
        /// Compute the friendly name.
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                // The code and a space go in front of Name only when a code exists. For example,
                // code "A1" and name "Fruit" give "A1 Fruit", while a null or empty code gives
                // just "Fruit".
                return string.Format("{0}{1}", 
                                     !string.IsNullOrEmpty(mCode) ? string.Format("{0} ", Code) : "", 
                                     Name);
            }
        }

        /// <summary>
        /// Apply authorization logic.
        /// </summary>
        protected override void ApplySecurity()
        {
            // Viewing is granted unconditionally; access beyond viewing is left to the base class.
            mCanView = true;
        }

        #endregion

        #region Hierarchical Item
        public override bool IsHierarchical
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Client-side Validation Rules

        protected override void AddClientSideRules()
        {
            // Description is limited to 2000 characters. CodeRequiredRule is attached to Code, and
            // it only fails for codified lists.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Description", 2000));

            ValidationRules.AddRule(CodeRequiredRule, "Code");

            // The base rules are added after this class's own rules.
            base.AddClientSideRules();
        }

        protected override void AddServerSideRules()
        {
            // Both server rules run a count query against the database, so each check costs a
            // round trip.
            ValidationRules.AddServerRule(ItemNameNotUniqueRule, "Name");
            ValidationRules.AddServerRule(CodeNotUniqueRule, "Code");
        }
        #endregion

        public static bool ItemNameNotUniqueRule(object target, RuleArgs e)
        {
            ClassificationItem item = (ClassificationItem)target;
            // ConditionUtils builds a condition from the trimmed name, this ID and ParentID, and
            // the result is cast to CompoundCondition so that one more clause can be appended. The
            // extra ListTypeID clause lets the same name appear at the same level in different
            // lists.
            CompoundCondition cond = (CompoundCondition)OblaVo.Bacchus.BusinessObjects.CommonTypes.ConditionUtils.GetUniqueNameAtLevelCondition(item.GetType().Name, item.Name.Trim(), item.ID, item.ParentID);
            cond.Add(new SimpleCondition(typeof(ClassificationItem).Name + ".ListTypeID", Operator.Equal, item.ListTypeID));

            RecordsCount count = RecordsCount.GetRecordsCount(cond, item.GetType().Name);

            // Any matching row counts as a conflict. The condition is built from this item's own
            // ID, so it is meant to count other items only.
            if (count.Count > 0)
            {
                e.Description = Strings.SNameNotUniqueAtThisLevel;
                return false;
            }
            else
                return true;
        }
        public static bool CodeRequiredRule(object target, RuleArgs e)
        {
            ClassificationItem item = (ClassificationItem)target;

            // Checked only for codified lists, where a null code and an empty code both fail.
            // Non-codified lists accept any code.
            if (item.CodifiedList && string.IsNullOrEmpty(item.Code))
            {
                e.Description = Strings.SClassificationItemCodeRequired;
                return false;
            }
            else
                return true;
        }
        public static bool CodeNotUniqueRule(object target, RuleArgs e)
        {
            ClassificationItem item = (ClassificationItem)target;

            // Code of all the items in the same list must be unique:
            if (item.CodifiedList)
            {
                // Counts items with the same code and list type but a different ID. ParentID is
                // not included, so code uniqueness spans the whole list, not just one level as
                // names do.
                CompoundCondition cond = new CompoundCondition(
                    new SimpleCondition(typeof(ClassificationItem).Name + ".Code", Operator.Equal, item.Code),
                    new SimpleCondition(typeof(ClassificationItem).Name + ".ListTypeID", Operator.Equal, item.ListTypeID),
                    new SimpleCondition(typeof(ClassificationItem).Name + ".ID", Operator.NotEqual, item.ID));

                RecordsCount count = RecordsCount.GetRecordsCount(cond, item.GetType().Name);

                if (count.Count > 0)
                {
                    e.Description = Strings.SClassificationItemCodeNotUnique;
                    return false;
                }
            }
            // Non-codified lists skip the database query and always pass.
            return true;
        }

        /// <summary>
        /// Copies every field of this class, including the read-only list fields, from the database
        /// copy after the base fields. The report-type collection is not copied here.
        /// </summary>
        protected override void CopyValuesFrom(ClassificationItem dbObj)
        {
            base.CopyValuesFrom(dbObj);

            mListTypeID = dbObj.ListTypeID;
            mListName = dbObj.ListName;
            mCodifiedList = dbObj.CodifiedList;
            mCode = dbObj.Code;
            mDescription = dbObj.Description;
            mSortOrder = dbObj.SortOrder;
            mForeignID = dbObj.ForeignID;
        }

        #region Data Access

        private void Fetch(SafeDataReader reader, bool textBased, bool fetchReportTypes)
        {
            Fetch(reader, textBased);

            // Report types are loaded only on positional reads. The field is nulled first because
            // it otherwise still holds the empty collection created at construction, and
            // LoadReportTypes would then do nothing.
            if (!textBased && fetchReportTypes)
            {
                mReportTypes = null;
                LoadReportTypes();
            }
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                mListTypeID = reader.GetInt32("ListTypeID");
                mListName = reader.GetString("ListName");
                // ListSortType is 1 for a codified list; any other value means the list is ordered
                // by SortOrder.
                mCodifiedList = reader.GetInt32("ListSortType") == 1;
                mCode = reader.GetString("Code");
                mDescription = reader.GetString("Description");
                mSortOrder = reader.GetInt32("SortOrder");
                mForeignID = reader.GetInt32("ForeignID");
            }
            else
            {
                // Positional reads start seven columns before the end of the select list. For
                // example, if the base select properties hold 10 fields, Count is 17 and i starts
                // at 10. ListTypeID is then read from column 10, ListName from 11, the sort type
                // from 12, Code from 13, Description from 14, SortOrder from 15 and ForeignID from
                // 16.
                int i = GetSelectProperties().Count - 7;
                mListTypeID = reader.GetInt32(i++);
                mListName = reader.GetString(i++);
                mCodifiedList = reader.GetInt32(i++) == 1;
                mCode = reader.GetString(i++);
                mDescription = reader.GetString(i++);
                mSortOrder = reader.GetInt32(i++);
                mForeignID = reader.GetInt32(i);
            }
            // The base fields are read after this class's fields, whichever mode was used.
            base.Fetch(reader, textBased);
        }

        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            // The report types come as the reader's next result set, so the reader must be
            // advanced before the collection reads them.
            reader.NextResult();
            mReportTypes = ClassificationItemReportTypesCollection.GetClassificationItemReportTypesCollection(reader);
        }
        protected override void ResetChildCollections()
        {
            // Setting the field to null is what allows LoadReportTypes to query again.
            mReportTypes = null;
        }

        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Turned off before the base call, because this method does its own reference check
            // over the whole subtree below.
            mCheckForReferences = false;
            base.DoBeforeUpdate(args);

            // Only a valid item that is marked for deletion goes through the subtree check.
            // HierarchicalItem loads the item's subtree from the database by alias and ID, and a
            // null result skips the check entirely.
            if (IsValid && IsDeleted)
            {
                HierarchicalItem stateItem = HierarchicalItem.GetHierarchicalItem(DBAlias, ID);
                if (null != stateItem)
                {
                    // Sets CanDelete on this node and every node below it before the root's flag
                    // is read.
                    CheckChild(stateItem);

                    // Delete the children.  If they can't be deleted, the delete fails.  
                    if (mDeleteChildren)
                    {
                        ProcessChildren(stateItem);
                    }

                    // When the root can't be deleted, the delete turns into a hide: the item is
                    // made invisible and unmarked as deleted, so the save goes on as an update.
                    if (!stateItem.CanDelete)
                    {
                        mIsVisible = false;
                        SetUnDeleted();
                    }
                }
            }
        }


        private void CheckChild(HierarchicalItem item)
        {
            // Recurses depth-first through FirstChild and NextSibling, so every child's CanDelete
            // is set before this node's CanDeleteAllChildren is read.
            for (HierarchicalItem child = item.FirstChild; child != null; child = child.NextSibling)
            {
                CheckChild(child);
            }

            // A node can be deleted only if CanDeleteAllChildren is true and the database counts
            // no references to its ID.
            item.CanDelete = item.CanDeleteAllChildren && !IsReferencedInDB(item.ID);
        }

        private bool IsReferencedInDB(int itemId)
        {
            // The stored procedure returns a reference count for the item ID, and any count above
            // zero marks the item as referenced.
            int row = (int)DatabaseHelper.ExecuteScalar("CountClassificationItemReferences",
                                                        ConnectionFactory.GetParameter("ID", itemId, -1, "Sql"), ConnectionID);
            return (row > 0);
        }

        protected override void DoModifyUpdate(UpdateEventArgs args)
        {
            // Avoids collisions.
            // Must be done before DoUpdateChildCollections, or it will erase changes that are saved there.

            base.DoModifyUpdate(args);

            // The server object holds the values stored in the database. If the parent changed,
            // the siblings after the item's old position under its old parent are moved up by one
            // to close the gap.
            if (args.ServerObject.ParentID != ParentID)
            {
                UpdateSiblingsOrder(args.ServerObject.ParentID, ((ClassificationItem)args.ServerObject).SortOrder);
            }
            // A new sort order swaps places with one sibling under the current parent. For
            // example, moving from 3 to 1 gives the sibling that the procedure returns the old
            // value 3. If the parent also changed, both the renumbering and the swap run.
            if (((ClassificationItem)args.ServerObject).SortOrder != mSortOrder)
            {
                SwapSibling(ParentID, mSortOrder, this.ID, ((ClassificationItem)args.ServerObject).SortOrder);
            }
        }

        private void UpdateSiblingsOrder(int parentID, int sortOrder)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ParentID", parentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", sortOrder, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ListTypeID", ListTypeID, -1, "Sql"));

            // The list is keyed by sort order, so the returned siblings must have distinct sort
            // orders, or Add throws. It also yields the siblings in ascending sort order.
            SortedList<int, int> updatedItems = new SortedList<int, int>();

            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(
                "SelectClassificationItemNextSiblingsByParentID", parameters, ConnectionID)))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32("ID");
                    int newSortOrder = reader.GetInt32("SortOrder");

                    updatedItems.Add(newSortOrder, id);
                }
            }

            // Each sibling's sort order goes down by one, in ascending order. For example, after
            // the item at 3 leaves, siblings at 4, 5 and 6 become 3, 4 and 5. Each changed ID is
            // recorded with AddUpdatedObject.
            for (int i = 0; i < updatedItems.Count; i++)
            {
                Collection<IDataParameter> to_update = new Collection<IDataParameter>();
                to_update.Add(ConnectionFactory.GetParameter("ID", updatedItems.Values[i], -1, "Sql"));
                to_update.Add(ConnectionFactory.GetParameter("SortOrder", updatedItems.Keys[i] - 1, -1, "Sql"));
                DatabaseHelper.ExecuteNonQuery("SetClassificationItemSortOrderByPK", to_update, ConnectionID);
                AddUpdatedObject(updatedItems.Values[i]);
            }
        }

        private void SwapSibling(int parentID, int sortOrder, int myID, int newSort)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ParentID", parentID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", sortOrder, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ListTypeID", ListTypeID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ID", myID, -1, "Sql"));

            // The procedure gets the parent, the new sort order, the list type and this ID, and
            // returns the ID of the sibling to swap with. A null result means there is none, and
            // nothing else changes.
            object swapsibling = DatabaseHelper.ExecuteScalar("SelectClassificationItemSwapSiblingByParentID",
                                                              parameters, ConnectionID);
            if (null != swapsibling)
            {
                Collection<IDataParameter> to_update = new Collection<IDataParameter>();
                to_update.Add(ConnectionFactory.GetParameter("ID", (int)swapsibling, -1, "Sql"));
                // The sibling takes this item's previous sort order, which is passed in as
                // newSort.
                to_update.Add(ConnectionFactory.GetParameter("SortOrder", newSort, -1, "Sql"));

                int id = (int)swapsibling;

                DatabaseHelper.ExecuteNonQuery("SetClassificationItemSortOrderByPK", 
                                               to_update, 
                                               ConnectionID);
                AddUpdatedObject(id);
            }
        }

        /// <summary>
        /// Update child collections
        /// </summary>
        /// <param name="args">Args to pass update events</param>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // Report types are saved only if they have been loaded; a null collection means there
            // is nothing to write.
            if (null != mReportTypes)
            {
                mReportTypes.Update(this, args);
            }
        }

        /// <summary>
        /// A delete passes only the base parameters, while inserts and updates add this class's
        /// five fields. Description is trimmed before it is saved, but Code is passed as it stands.
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes ... don't pass any additional parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            Collection<IDataParameter> parameters = base.GetParametersCollection(updateType);
            parameters.Add(ConnectionFactory.GetParameter("ListTypeID", mListTypeID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Code", mCode, string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Description", Description.Trim(), string.Empty, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder", mSortOrder, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ForeignID", mForeignID, -1, "Sql"));

            return parameters;
        }

        protected override void ReFetch()
        {
            // Reloads this item from the database by its current ID.
            Fetch(ID);
        }
        #endregion

        /// <summary>
        /// Returns the module the object belongs to for use in security checks.
        /// </summary>
        protected override CommonTypes.ModuleKey Module
        {
            get { return ModuleKey.Admin; }
        }
        /// <summary>
        /// Returns the type of the object for use in security checks.
        /// </summary>
        protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
        {
            get
            {
                return OblaVo.Bacchus.Security.Common.SecurableObjectType.ClassificationItem;
            }
        }
    }
    #endregion

    #region Classification List Item Report Type
    /// <summary>
    /// Links one report type to one classification item. ID holds the report type's ID and ParentID
    /// holds the classification item's ID, so each link is identified by that pair of IDs.
    /// </summary>
    [Serializable]
    public class ClassificationItemReportType : BacchusBusinessBase<ClassificationItemReportType>, IAssignedReferenceItem
    {
        #region Members
        private string mTypeDescription = string.Empty;
        #endregion

        #region Constructors
        private ClassificationItemReportType()
        {
            MarkAsChild();
        }
        private ClassificationItemReportType(ROReportType reportType)
            : this()
        {
            // The ID is taken from the report type instead of NewID, so lookups by ID such as
            // ItemByID find the link by report type.
            SetID(reportType.ID);
            mTypeDescription = reportType.FullName;
        }
        #endregion

        #region IAssignedReferenceItem
        public string Description
        {
            get
            {
                return mTypeDescription;
            }
        }
        #endregion

        public static ClassificationItemReportType NewClassificationItemReportType(ROReportType reportType)
        {
            return new ClassificationItemReportType(reportType);
        }

        internal static ClassificationItemReportType GetClassificationItemReportType(SafeDataReader reader)
        {
            ClassificationItemReportType repType = new ClassificationItemReportType();
            repType.Fetch(reader, true);
            return repType;
        }

        #region Data Access
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Columns are read by name whatever textBased says. ClassificationItemID becomes
            // ParentID.
            this.SetID(reader.GetInt32("ReportTypeID"));
            this.SetParentID(reader.GetInt32("ClassificationItemID"));
            mTypeDescription = reader.GetString("Description");

            base.Fetch(reader, textBased);
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ReportTypeID", ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ClassificationItemID", ParentID, -1, "Sql"));

            // The link row is inserted only if none exists yet for this report type and item, so
            // an existing duplicate is skipped without an error.
            int count = (int)DatabaseHelper.ExecuteScalar("CountClassificationItemReportTypes",
                                                          parameters,
                                                          ConnectionID);
            if (count == 0)
            {
                base.DoInsertUpdate(args);
            }
        }

        protected override ClassificationItemReportType GetServerObject(IBacchusGenericBusinessBase parentServerObject)
        {
            if (null != parentServerObject)
            {
                // Finds the matching link in the parent's database copy by report type ID. A null
                // parent yields null.
                return (parentServerObject as ClassificationItem).ReportTypes.ItemByID(ID);
            }
            return null;
        }
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            // The same two keys are used for every kind of update, delete included.
            parameters.Add(ConnectionFactory.GetParameter("ReportTypeID", ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("ClassificationItemID", ParentID, -1, "Sql"));
            return parameters;
        }

        protected override void ReFetch()
        {
        }
        #endregion
    }
    #endregion

    #region Classification List Item Report Types Collection
    [Serializable]
    [RegisterAttribute("___ALL_EVENTS___")]
    public class ClassificationItemReportTypesCollection : BacchusBusinessListBase<ClassificationItemReportTypesCollection, ClassificationItemReportType>
    {
        #region Constructors
        private ClassificationItemReportTypesCollection()
        {
            RegisterAndSubscribe();
        }
        #endregion

        public ClassificationItemReportType AddNewClassificationItemReportType(ROReportType reportType)
        {
            ClassificationItemReportType repType = ClassificationItemReportType.NewClassificationItemReportType(reportType);
            Add(repType);
            return repType;
        }

        public void Add(ClassificationItemReportType reportType)
        {
            // Adding an item the collection already contains does nothing, which keeps
            // AddNewClassificationItemReportType from listing one entry twice.
            if (!this.Contains(reportType))
            {
                base.Add(reportType);
            }
        }

        #region Data Access
        internal static ClassificationItemReportTypesCollection NewClassificationItemReportTypesCollection()
        {
            return new ClassificationItemReportTypesCollection();
        }

        internal static
        ClassificationItemReportTypesCollection GetClassificationItemReportTypesCollection(IBacchusGenericBusinessBase parent)
        {
            // Loads the links through the session, using a criteria keyed on the parent's ID.
            return (ClassificationItemReportTypesCollection)
                   Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(ClassificationItemReportTypesCollection)));
        }
        internal static ClassificationItemReportTypesCollection GetClassificationItemReportTypesCollection(SafeDataReader reader)
        {
            // Builds the collection from the reader's current result set. Each row is mapped by
            // PopulateChildObject, which reads its columns by name.
            ClassificationItemReportTypesCollection c = new ClassificationItemReportTypesCollection();
            c.Fetch(reader);
            return c;
        }

        protected override ClassificationItemReportType PopulateChildObject(SafeDataReader reader)
        {
            return ClassificationItemReportType.GetClassificationItemReportType(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectClassificationItemReportTypesByClassificationItemID";
            }
        }
        #endregion
    }
    #endregion
}
