/*
 * Editable reference list item that belongs to one list type, with a sort order and additional
 * column values stored as one XML string. ReferenceListItemLookupList loads read-only
 * ROReferenceListItem rows for a list type. It reads either a stored procedure result by column
 * name or condition-built SQL by column position, and it passes on only change notifications for
 * its own list type. The editable item rebuilds the XML from its rows on save, parses it back on
 * fetch and copy, and counts dirty additional rows in its dirty state. Database-backed rules check
 * name uniqueness per list and that the list still exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Globalization;

namespace OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists
{
    #region public ReferenceListItem

    /// <summary>
    /// Represents a generic reference list item for a reference-type list
    /// </summary>
    [Serializable]
    public class ReferenceListItem : ManagedListItemBase<ReferenceListItem>, ISortableReferenceItem, IEditableReferenceItem
    {
        #region Members

        /// <summary>
        /// Exposed through AdditionalData, so callers edit rows in place. Those edits reach the
        /// item's dirty state only through AdditionalPropertiesDirty.
        /// </summary>
        readonly List<AdditionalColumnRow> mAdditionalData = new List<AdditionalColumnRow>();
        /// <summary>
        /// -1 means no list assigned yet. A child gets its list from AssignIDOfParentObject; a root
        /// gets it from DataPortal_Create or a fetch.
        /// </summary>
        int mListTypeID = -1;
        int mSortOrder;

        public const string UserDefinedListItemName = "ReferenceListItem";
        /// <summary>
        /// Set only by CheckConcurrency when the owning list's ListRegister row is gone, and never
        /// cleared here.
        /// </summary>
        bool mListDeleted = false;
        /// <summary>
        /// Raw XML as last loaded or assigned. Saving ignores it and serializes mAdditionalData
        /// instead.
        /// </summary>
        string mAdditionalDataString;
        string mDisplayColumn = "Name";

        #endregion

        #region Constructors


        private ReferenceListItem()
            : base(true)
        {
            // -1 marks the item as not yet stored.
            SetID(-1);
        }

        private ReferenceListItem(int listTypeID)
            : this()
        {
            mListTypeID = listTypeID;
        }

        private ReferenceListItem(bool isChild)
            : this()
        {
            // A child item takes its list type from its parent through AssignIDOfParentObject.
            if (isChild)
                this.MarkAsChild();
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// The four fields are appended after the base set in this order. The positional branch of
        /// Fetch reads them as the last four columns.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            FieldCollection props = GetSelectProperties(typeof (ReferenceListItem).Name, true);

            props.Add(new Field(string.Format("{0}.ListTypeID", typeof (ReferenceListItem).Name)));
            props.Add(new Field(string.Format("{0}.SortOrder", typeof (ReferenceListItem).Name)));
            props.Add(new Field(string.Format("{0}.AdditionalColumns", typeof(ReferenceListItem).Name)));
            props.Add(new Field(string.Format("{0}.ListTypeID.DisplayColumn", typeof(ReferenceListItem).Name)));

            return props;
        }

        #endregion

        #region Factory Methods

        public static ReferenceListItem NewReferenceListItem(int listTypeID)
        {
            // Goes through the session with a Criteria carrying the list type, so
            // DataPortal_Create can load the list definition and seed the columns.
            return (ReferenceListItem)Session.Instance().NewObject(new Criteria(listTypeID, typeof(ReferenceListItem)));
        }

        public static ReferenceListItem NewReferenceListItem(bool isChild)
        {
            // Built directly, so DataPortal_Create does not run. DisplayColumn stays "Name", no
            // columns are seeded, and ListTypeID stays -1 until a parent assigns it.
            return new ReferenceListItem(isChild);
        }

        public static ReferenceListItem GetReferenceListItem(int id)
        {
            return (ReferenceListItem)Session.Instance().GetObject(new DefaultCriteria(id, typeof(ReferenceListItem)));
        }

        /// <summary>
        /// Used to populare ReferenceListItem object efficiently from a DataReader 
        /// </summary>
        /// <param name="reader">Data source reader</param>
        /// <returns>ReferenceListItem populated with data from reader</returns>
        public static ReferenceListItem GetReferenceListItem(SafeDataReader reader)
        {
            ReferenceListItem item = new ReferenceListItem();
            // false selects positional reads. The reader's row must follow the GetSelectProperties
            // column order.
            item.Fetch(reader, false); // complete fetching
            return item;
        }

        #endregion

        #region Rules

        protected override void AddServerSideRules()
        {
            // Both server rules query the database to count matching records.
            ValidationRules.AddServerRule(ItemNameNotUniqueRule, "Name");
            ValidationRules.AddServerRule(ListExistsRule, "ListTypeID");
        }


        protected override void AddClientSideRules()
        {
            base.AddClientSideRules();
            ValidationRules.AddRule(DynamicFieldValueRequiredRule, "AdditionalData");
        }

        public static bool DynamicFieldValueRequiredRule(object target, RuleArgs e)
        {
            ReferenceListItem item = (ReferenceListItem)target;

            // An item displayed by Name needs no additional value.
            if(item.DisplayColumn == "Name")
                return true;

            // Unlike DisplayValue, the name match is case-sensitive. For example, DisplayColumn
            // "Code" with a row Code="" fails, and so does a row named "code".
            if (item.AdditionalData.Any(column => column.ColumnName == item.DisplayColumn && !string.IsNullOrEmpty(column.ColumnValue)))
                return true;

            // member not set - set error message
            e.Description = string.Format(CultureInfo.CurrentCulture, Strings.SDynamicFieldMandatory, item.DisplayColumn);
            return false;
        }


        public static bool ItemNameNotUniqueRule(object target, RuleArgs e)
        {
            ReferenceListItem item = (ReferenceListItem)target;

            // The trimmed name is checked at this level while excluding the item's own ID. The
            // added ListTypeID condition makes names unique only within the same list.
            CompoundCondition detailsNameUnique = (CompoundCondition)ConditionUtils.GetUniqueNameAtLevelCondition(item.GetType().Name, item.Name.Trim(), item.ID, item.ParentID);

            detailsNameUnique.Add(
                new SimpleCondition("ReferenceListItem.ListTypeID", Operator.Equal, item.ListTypeID));

            // Any count above zero means another record already uses the name.
            RecordsCount rc = RecordsCount.GetRecordsCount(detailsNameUnique, item.GetType().Name);

            if (rc.Count > 0)
            {
                e.Description = Strings.SNameNotUniqueAtThisLevel;
                return false;
            }

            return true;
        }

        public static bool ListExistsRule(object target, RuleArgs e)
        {
            ReferenceListItem rli = (ReferenceListItem)target;
            // Zero matching ListRegister rows means the owning list no longer exists.
            SimpleCondition listExistsCondition = new SimpleCondition("ListRegister.ID", Operator.Equal, rli.ListTypeID);
            RecordsCount rc = RecordsCount.GetRecordsCount(listExistsCondition, "ListRegister");

            if (rc.Count == 0)
            {
                // The error is reported against "ListTypeDeleted" rather than "ListTypeID".
                e.PropertyName = "ListTypeDeleted";
                e.Description = Strings.SListHasBeenDeleted;
                return false;
            }

            return true;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Load property values from underlying data source
        /// </summary>
        /// <param name="reader">Data source reader</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader,textBased);
            if (textBased)
            {
                mListTypeID = reader.GetInt32("ListTypeID");
                mSortOrder = reader.GetInt32("SortOrder");
                mAdditionalDataString = reader.GetString("AdditionalColumns");
                mDisplayColumn = reader.GetString("DisplayColumn");
            }
            else
            {
                // With N base fields, Count is N+4. Indexes N to N+3 then hold ListTypeID,
                // SortOrder, AdditionalColumns and DisplayColumn.
                int columnIndex = GetSelectProperties().Count - 4;
                mListTypeID = reader.GetInt32(columnIndex++);
                mSortOrder = reader.GetInt32(columnIndex++);
                mAdditionalDataString = reader.GetString(columnIndex++);
                mDisplayColumn = reader.GetString(columnIndex);

            }
             // Runs after both branches so AdditionalData reflects the fetched XML.
             PopulateAdditionalData();
            
        }

        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete sends only the base parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            Collection<IDataParameter> parameters = base.GetParametersCollection(updateType);
            parameters.Add(ConnectionFactory.GetParameter("ListTypeID", mListTypeID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SortOrder",  mSortOrder, -1, "Sql"));
            // The XML is rebuilt from the current rows, so edits made in place are saved.
            // DisplayColumn is not sent; it is read back through ListTypeID.DisplayColumn.
            parameters.Add(ConnectionFactory.GetParameter("AdditionalColumns", GetAdditionalColumnsAsXml(), string.Empty, "Sql"));
            return parameters;
        }

        private string GetAdditionalColumnsAsXml()
        {
            // An empty list yields an empty string rather than an empty root element.
            if (mAdditionalData.Count == 0)
                return string.Empty;

            StringBuilder additonalData = new StringBuilder();

            additonalData.Append("<AdditionalData>");

            foreach(AdditionalColumnRow additionalDataItem in mAdditionalData)
            {
                // SecurityElement.Escape escapes XML special characters so PopulateAdditionalData
                // can parse the result. For example, a row Code="A&B" gives
                // <AdditionalData><Column
                // name="Code"><Value>A&amp;B</Value></Column></AdditionalData>.
                additonalData.Append(string.Format("<Column name=\"{0}\">", System.Security.SecurityElement.Escape(additionalDataItem.ColumnName)));
                additonalData.Append(string.Format("<Value>{0}</Value>", System.Security.SecurityElement.Escape(additionalDataItem.ColumnValue)));
                additonalData.Append("</Column>");
            }
            additonalData.Append("</AdditionalData>");

            return additonalData.ToString();
        }

        private void PopulateAdditionalData()
        {
            // A null or empty string returns before Clear, so the existing rows stay.
            if (string.IsNullOrEmpty(mAdditionalDataString))
                return;

            mAdditionalData.Clear();
            
            // XDocument.Parse throws on malformed XML. Each element under a root child becomes one
            // row named by that child's "name" attribute.
            var xDoc = XDocument.Parse(mAdditionalDataString);
            var query = xDoc.Elements();
            foreach (var column in query.Elements())
            {
                foreach (var value in column.Elements())
                {
                    var additonalData = new AdditionalColumnRow {ColumnName = column.Attribute("name").Value, ColumnValue = value.Value};
                    mAdditionalData.Add(additonalData);
                }
            }
        }

        #endregion

        #region Framework Overrides

        protected override void AssignIDOfParentObject(int parentID)
        {
            // Only child items take the parent's ID as their list type.
            if (IsChild)
                mListTypeID = parentID;
        }

        protected override void ReFetch()
        {
            // Root items reload by ID; child items are not refetched here.
            if (!IsChild)
                Fetch(ID);
        }

        protected override void CheckConcurrency(IBacchusGenericBusinessBase parent, ReferenceListItem serverState)
        {
            // Records in mListDeleted, exposed as ListDeleted, whether the owning list still
            // exists, then runs the base concurrency check.
            SimpleCondition listExistsCondition = new SimpleCondition("ListRegister.ID", Operator.Equal, ListTypeID);
            RecordsCount rc = RecordsCount.GetRecordsCount(listExistsCondition, "ListRegister");

            if (rc.Count == 0)
                mListDeleted = true;
     
            base.CheckConcurrency(parent, serverState);
        }

        protected override void DataPortal_Create(object criteria)
        {
            base.DataPortal_Create(criteria);

            // The cast assumes the criteria came from NewReferenceListItem(int).
            Criteria itemCriteria = criteria as Criteria;

            ListDefinition listDefinition = ListDefinition.GetTableDefinition(itemCriteria.ListTypeID);
            // A definition that comes back new is treated as a deleted list, so creation fails.
            if(listDefinition.IsNew)
                throw new ReferenceListDeletedException(string.Format(Strings.SListHasBeenDeleted, criteria.GetType().Name));

            mListTypeID = itemCriteria.ListTypeID;
            // The display column comes from the list definition. ValidateColumns then adds an
            // empty row for each defined column except "Name".
            mDisplayColumn = listDefinition.DisplayColumn;
            ValidateColumns(listDefinition.Columns);
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.ModReferenceLists; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.ReferenceListItem; }
        }

        protected override void CopyValuesFrom(ReferenceListItem dbObj)
        {
            // The raw XML is copied and re-parsed. If dbObj's string is empty, the current rows
            // are kept unchanged.
            mAdditionalDataString = dbObj.mAdditionalDataString;
            mDisplayColumn = dbObj.DisplayColumn;
            PopulateAdditionalData();

            base.CopyValuesFrom(dbObj);
        }

        #endregion

        #region Object-specific Additional data

        public string DisplayColumn
        {
            get { return mDisplayColumn; }
            // The setter does not mark the item changed or re-run validation.
            set { mDisplayColumn = value; }
        }

        public string DisplayValue
        {
            get
            {
                if (mDisplayColumn == "Name")
                    return Name;

                foreach (AdditionalColumnRow acr in mAdditionalData)
                {
                    // Case-insensitive here, unlike the case-sensitive match in
                    // DynamicFieldValueRequiredRule.
                    if (acr.ColumnName.ToLowerInvariant() == mDisplayColumn.ToLowerInvariant())
                        return acr.ColumnValue;
                }

                return string.Empty;
            }
        }


        internal string AdditionalColumns
        {
            get { return mAdditionalDataString; }
            set { mAdditionalDataString = value; }
        }


        public List<AdditionalColumnRow> AdditionalData
        {
            get { return mAdditionalData; }
        }

        private bool ReferenceItemHasColumn(string columnName) 
        {
            foreach(AdditionalColumnRow additonalColumn in AdditionalData)
            {
                // An exact, case-sensitive name comparison.
                if(additonalColumn.ColumnName == columnName)
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Only missing columns are added, each with an empty value. Existing rows keep their
        /// values, and rows for columns absent from the list are not removed. For example,
        /// ["Name","Code","Code"] adds one "Code" row, because the second "Code" already exists by
        /// then.
        /// </summary>
        public void ValidateColumns(List<string> columns)
        {
            foreach (string columnName in columns)
            {
                if (columnName == "Name")
                    continue;

                if (!ReferenceItemHasColumn(columnName))
                {
                    AdditionalColumnRow additonalColumn = new AdditionalColumnRow()
                                                              {
                                                                  ColumnName = columnName,
                                                                  ColumnValue = string.Empty
                                                              };
                    AdditionalData.Add(additonalColumn);
                }
            }
        }

        public bool ListDeleted
        {
            get
            {
                return mListDeleted;
            }
        }

        public override bool UseDynamicKey
        {
            get
            {
                return mDisplayColumn != "Name";
            }
        }

        #endregion

        #region ISortableReferenceItem Members

        /// <summary>
        /// Property used to sort item when browsing list.
        /// </summary>
        public int SortOrder
        {
            get { return mSortOrder; }
            set
            {
                // Marks the property changed only when the value actually differs.
                if (value != mSortOrder)
                {
                    mSortOrder = value;
                    PropertyHasChanged(GetPropertyName(() => SortOrder));
                }
            }
        }

        #endregion

        #region IReferenceListItem Members

        public int ListTypeID
        {
            get { return mListTypeID; }
        }

        #endregion

        public override bool IsDirty
        {
            get
            {
                // Editing an AdditionalColumnRow does not go through PropertyHasChanged, so each
                // row's own flag is OR'd in.
                return base.IsDirty || AdditionalPropertiesDirty;
            }
        }
        public override bool IsThisDirty
        {
            get
            {
                return base.IsThisDirty || AdditionalPropertiesDirty;
            }
        }

        private bool AdditionalPropertiesDirty
        {
            get
            {
                foreach (AdditionalColumnRow row in AdditionalData)
                {
                    if (row.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Carries the list type ID to DataPortal_Create, while the base ID stays -1 for a new
        /// object.
        /// </summary>
        [Serializable]
        private class Criteria : DefaultCriteria
        {
            #region Members

            private int mListTypeID = -1;

            #endregion

            #region Constructors

            public Criteria(int listTypeID, Type type)
                : base(-1, type)
            {
                mListTypeID = listTypeID;
            }

            #endregion

            #region Properties

            public int ListTypeID
            {
                get { return mListTypeID; }
            }

            #endregion
        }


        int IBacchusGenericBusinessBase.EditLevel
        {
            get { return EditLevel; }
        }
    }

    #endregion

    #region public ReferenceListItemLookupList

    /// <summary>
    /// This business class is used for list all ReferenceListItem objects
    /// </summary>
    [ReferenceList(typeof(ReferenceListItem),SecurableCommandID.Browse)]
    [Subscribe("ReferenceListItem")]
    [Register("___ALL_EVENTS___")]
    [Serializable]
    public class ReferenceListItemLookupList : BacchusLookupListBase<ReferenceListItemLookupList, ROReferenceListItem, ReferenceListItem>
    {
        #region Members
        /// <summary>
        /// Set from the fetch criteria and used to filter notifications, so an unfetched list keeps
        /// 0.
        /// </summary>
        int mListTypeID;
        #endregion

        #region Constructors

        private ReferenceListItemLookupList()
        {
            // Hooks this list to the channels named in its attributes, which feed
            // OnChannelNotification.
            RegisterAndSubscribe();
        }

        #endregion

        #region Properties

        public int ListTypeID
        {
            get { return mListTypeID; }
         
        }

        #endregion

        #region Overrides

        protected override void OnChannelNotification(OblaVo.Observer.IPublisher sender, string channelName, OblaVo.Observer.ObserverEventArgs e)
        {
            // Only ReferenceListItem values pass. A list fetched with ListTypeID -1 passes only
            // items whose ListTypeID is also -1.
            if (!(e.Value is ReferenceListItem))
                return;

            ReferenceListItem rli = (ReferenceListItem) e.Value;

            if (rli.ListTypeID != mListTypeID)
                return;

            base.OnChannelNotification(sender, channelName, e);
        }

        #endregion

        #region Factory Methods

        public static ReferenceListItemLookupList NewReferenceListItemLookupList()
        {
            return new ReferenceListItemLookupList();
        }

        public static IAsyncResult BeginGetList(AsyncCallback completeCallback, object state, int listTypeID)
        {
            return Session.Instance().BeginGetList(new ListCriteria(listTypeID), completeCallback, state);
        }

        public static IAsyncResult BeginGetList(Condition condition, AsyncCallback completeCallback, object state, int listTypeID)
        {
            return Session.Instance().BeginGetList(new ListDynamicCriteria(condition, listTypeID), completeCallback, state);
        }

        public static ReferenceListItemLookupList EndGetList(IAsyncResult ar)
        {
            return (ReferenceListItemLookupList)Session.Instance().EndGetList(ar);
        }

        public static ReferenceListItemLookupList GetReferenceListItemLookupList(int listTypeID)
        {
            return (ReferenceListItemLookupList)Session.Instance().GetList(new ListCriteria(listTypeID));
        }

        public static ReferenceListItemLookupList GetReferenceListItemLookupList(Condition condition, int listTypeID)
        {
            return (ReferenceListItemLookupList)Session.Instance().GetList(new ListDynamicCriteria(condition, listTypeID));
        }

        public static ReferenceListItemLookupList GetReferenceListItemLookupList(Condition condition)
        {
            return GetList(condition);
        }

        public static ReferenceListItemLookupList GetList(Condition condition)
        {
            // -1 tells Fetch(ListDynamicCriteria) not to add a list-type condition.
            return GetReferenceListItemLookupList(condition, -1);
        }

        public static IAsyncResult BeginPageList(Condition condition, ListPagedCallback listPagedCallback, AsyncCallback completeCallback, object state)
        {
            // The single-argument ListDynamicCriteria uses -1, so paged results are not limited to
            // one list type.
            return Session.Instance().BeginPageList(new ListDynamicCriteria(condition), listPagedCallback, completeCallback, state);
        }

        public static void EndPageList(IAsyncResult ar)
        {
            Session.Instance().EndPageList(ar);
        }

        public static void PageList(Condition condition, ListPagedCallback listPagedCallback, object state)
        {
            Session.Instance().PageList(new ListDynamicCriteria(condition), listPagedCallback, state);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Load property values from underlying data source
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Any criteria that is not a ListCriteria is cast to ListDynamicCriteria, and that
            // cast throws for other types.
            if (criteria is ListCriteria)
                Fetch((ListCriteria) criteria);
            else
                Fetch((ListDynamicCriteria) criteria);
        }

        private void Fetch(ListCriteria criteria)
        {
            mListTypeID = criteria.ListTypeID;

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();
            parameters.Add(ConnectionFactory.GetParameter("ListTypeID", criteria.ListTypeID, -1, "Sql"));
            // The stored procedure's columns are read by name, because textBased is true below.
            parameters.Add(ConnectionFactory.GetParameter("ShowHidden", false, null, "Sql"));

            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, parameters, ConnectionID)))
            {
                Fetch(reader, true);
            }
        }

        private void Fetch(ListDynamicCriteria dynamicCriteria)
        {
            mListTypeID = dynamicCriteria.ListTypeID;

            // Combines the caller's condition with an equality on ListTypeID. When the ID is -1,
            // null is passed in place of that equality.
            Condition condition = new Conjunction(dynamicCriteria.Condition, dynamicCriteria.ListTypeID == -1 ? null : new SimpleCondition(string.Format("{0}.ListTypeID", ReferenceListItem.UserDefinedListItemName), Operator.Equal, dynamicCriteria.ListTypeID));
            // The select fields come from ROReferenceListItem, so its positional Fetch finds
            // AdditionalColumns and DisplayColumn as the last two columns.
            string selectSql = SQLBuilder.BuildSql(FetchContext, condition, GetSelectFields());

            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(CommandType.Text, selectSql, ConnectionID)))
            {
                // When a paging callback is present, rows are delivered page by page; otherwise
                // they are all read at once.
                if (dynamicCriteria.PagingCallbackObject != null)
                    FetchPages(reader, dynamicCriteria.PagingCallbackObject);
                else
                    Fetch(reader, false);
            }
        }


        protected override FieldCollection GetSelectFields()
        {
            return ROReferenceListItem.GetSelectProperties();
        }

        #endregion

        #region Framework Overrides

        protected override ROReferenceListItem PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // Each row becomes a read-only item, read by name or by position according to
            // textBased.
            return ROReferenceListItem.GetROReferenceListItem(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return ReferenceListItem.UserDefinedListItemName; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectReferenceListItems"; }
        }

        protected override ReferenceListItemLookupList CreateNewList()
        {
            return new ReferenceListItemLookupList();
        }

        protected override ROReferenceListItem NewROFromRootObject(ReferenceListItem quickAddedObject)
        {
            // Converts a quick-added editable item into a read-only copy for this list.
            return ROReferenceListItem.NewROReferenceListItem(quickAddedObject);
        }

        #endregion

        #region Child class
        [Serializable]
        class ListCriteria : CriteriaBase
        {
            int mListTypeID = -1;
            public ListCriteria(int listTypeID) : base(typeof(ReferenceListItemLookupList))
            {
               mListTypeID = listTypeID; 
            }

            public int ListTypeID
            {
                get { return mListTypeID; }
            }
        }

        [Serializable]
        class ListDynamicCriteria : DynamicCriteria
        {
            public ListDynamicCriteria(Condition condition)
                :this(condition, -1)
            {
            }

            int mListTypeID = -1;
            public ListDynamicCriteria(Condition condition, int listTypeID) : base(condition, typeof(ReferenceListItemLookupList))
            {
                mListTypeID = listTypeID; 
            }
            
            public int ListTypeID
            {
                get { return mListTypeID; }
            }
        }

        #endregion
    }

    #endregion

}
