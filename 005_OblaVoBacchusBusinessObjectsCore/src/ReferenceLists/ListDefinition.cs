namespace OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using OblaVo.Bacchus.Core.Components;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.ServiceClient;
    using Csla;
    using Csla.Core;
    using Csla.Data;
    using System.Globalization;
    using System.Text;
    using Csla.Validation;
    using OblaVo.Filters.Conditions;
    using OblaVo.Bacchus.BusinessObjects.Security;

    /// <summary>
    /// Used to give further details to any additional columns defined for the AdditionalColumn business object
    /// </summary>
    [Serializable]
    public class AdditionalColumnRow
    {
        /// <summary>
        /// Setting the same value does not mark the row dirty.
        /// </summary>
        private string mColumnValue;

        /// <summary>
        /// Name of the column
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Checked to see if the item has been updated. If so it will be updated 
        /// on save of the containing object
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Value of the column
        /// </summary>
        public string ColumnValue
        {
            get { return mColumnValue; }
            set { if (mColumnValue != value) { mColumnValue = value; IsDirty = true; } }
        }

        /// <summary>
        /// Returns a string representation of the current object. Used to populate the database table's AdditionalColumns field
        /// </summary>
        /// <returns>A text representation of the current object. Used to populate the database table's AdditionalColumns field</returns>
        public override string ToString()
        {
            // Produces the "name=value" form. An equals sign or a delimiter inside the value is
            // not escaped.
            return string.Format("{0}={1}", ColumnName, ColumnValue);
        }
    }

    /// <summary>
    /// Object used to create and manage User Defined lists
    /// </summary>
    [Serializable]
    public class ListDefinition : BacchusBusinessBase<ListDefinition>
    {
        #region Variable declarations

        /// <summary>
        /// Columns are stored in one field joined by this character, so a column name containing a
        /// comma would be split in two when the list is fetched.
        /// </summary>
        private const char ColumnDelimiter = ',';

        private string mDisplayName;
        private string mSavedDisplayName;
        private string mTableName;
        private string mFetchContext;

        private string mColumnNames;
        private string mSearchableColumns;

        /// <summary>
        /// The working set of columns. It is joined into mColumnNames before each save and is only
        /// filled from mColumnNames by AfterFetch.
        /// </summary>
        private readonly List<string> mColumns = new List<string>();

        private bool mIsHierarchical = true;
        /// <summary>
        /// "Name" is always accepted as the display column, even when it is not in Columns.
        /// </summary>
        private string mDisplayColumn = "Name";

        public const string UserDefinedListItemName = "ReferenceListItem";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the display column for this list
        /// </summary>
        /// <value>The display column for this list</value>
        public string DisplayColumn
        {
            get { return mDisplayColumn; }
            set { if (mDisplayColumn != value) { mDisplayColumn = value; PropertyHasChanged("DisplayColumn"); } }
        }

        /// <summary>
        /// Gets a collection of all of the columns for this list
        /// </summary>
        /// <value>The columns for this list</value>
        public List<string> Columns { get { return mColumns; } }

        /// <summary>
        /// Gets or sets a comma delimited list of all of the columns
        /// </summary>
        /// <value>Comma delimited list of all of the columns</value>
        public string ColumnNames
        {
            get
            {
                CanReadProperty("ColumnNames");
                return mColumnNames;
            }
            set
            {
                CanWriteProperty("ColumnNames");

                if (mColumnNames != value)
                {
                    mColumnNames = value;
                    PropertyHasChanged("ColumnNames");
                }
            }
        }

        /// <summary>
        /// Gets or sets a comma delimited list of all of the searchable columns
        /// </summary>
        /// <value>Comma delimited list of all of the searchable columns</value>
        public string SearchableColumns
        {
            get
            {
                CanReadProperty("SearchableColumns");
                return mSearchableColumns;
            }
            set
            {
                CanWriteProperty("SearchableColumns");

                if (mSearchableColumns != value)
                {
                    mSearchableColumns = value;
                    PropertyHasChanged("SearchableColumns");
                }
            }
        }

        /// <summary>
        /// Gets or sets an indicator of whether or not this list is hierarchical
        /// </summary>
        /// <value>A flag indicating whether or not this list is hierarchical</value>
        public bool IsHierarchical
        {
            get
            {
                CanReadProperty("IsHierarchical");
                return mIsHierarchical;
            }
            set
            {
                CanWriteProperty("IsHierarchical");

                if (mIsHierarchical != value)
                {
                    mIsHierarchical = value;
                    PropertyHasChanged("IsHierarchical");
                }
            }
        }

        /// <summary>
        /// Gets or sets the table name for this list
        /// </summary>
        /// <value>The table name for this list</value>
        public string TableName
        {
            get
            {
                CanReadProperty("TableName");
                return mTableName;
            }
            set
            {
                CanWriteProperty("TableName");

                if (mTableName != value)
                {
                    mTableName = value;
                    PropertyHasChanged("TableName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the fetch context for this list
        /// </summary>
        /// <value>The fetch context for this list</value>
        public string FetchContext
        {
            get
            {
                CanReadProperty("FetchContext");
                return mFetchContext;
            }
            set
            {
                CanWriteProperty("FetchContext");

                if (mFetchContext != value)
                {
                    mFetchContext = value;
                    PropertyHasChanged("FetchContext");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of this list
        /// </summary>
        /// <value>The name of this list</value>
        public string DisplayName
        {
            get
            {
                CanReadProperty("DisplayName");
                return mDisplayName;
            }
            set
            {
                CanWriteProperty("DisplayName");

                if (mDisplayName != value)
                {
                    mDisplayName = value;
                    PropertyHasChanged("DisplayName");
                }
            }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override object GetIdValue()
        {
            return ID;
        }

        #endregion

        /// <summary>
        /// Private constructors force callers to use the factory methods.
        /// </summary>
        private ListDefinition()
        {
            /* force use of factory methods */
        }

        private ListDefinition(bool markAsChild)
        {
            if (markAsChild) MarkAsChild();
            // Set through the property, so the new object is marked changed and access checks run.
            SearchableColumns = "Name";

        }


        

        #region Factory Methods

        /// <summary>
        /// Creates a new User Defined List
        /// </summary>
        /// <returns>A new User Defined List</returns>
        public static ListDefinition NewTableDefinition()
        {
            return new ListDefinition(true);
        }

        /// <summary>
        /// Creates a new User Defined List, but allow for child lists
        /// </summary>
        /// <param name="child">if set to <c>true</c> [child].</param>
        /// <returns>A new User Defined List</returns>
        public static ListDefinition NewTableDefinition(bool child)
        {
            return new ListDefinition(child);
        }

        /// <summary>
        /// Gets an existing User Defined List from the database
        /// </summary>
        /// <param name="id">ID of the list to get</param>
        /// <returns>A User Defined List</returns>
        public static ListDefinition GetTableDefinition(int id)
        {
            return (ListDefinition)Session.Instance().GetObject(new DefaultCriteria(id, typeof(ListDefinition)));
        }

        /// <summary>
        /// Reserved column names
        /// </summary>
        /// <value>The reserved column names.</value>
        public static List<string> ReservedColumns
        {
            // A new list is built on every call, so callers can change it without affecting
            // others.
            get { return new List<string>() { "ID", "ParentID", "ListTypeID", "SortOrder", "AdditionalColumns", "DateCreated", "CalculatedPath", "IsVisible", "CreatedByPersonID", "Version" }; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Don't need to do anything
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete passes only the base parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameters = new Collection<IDataParameter>
			{
				ConnectionFactory.GetParameter("DisplayName", mDisplayName,string.Empty, DbType.String, "Sql")
			};

            // Table name, fetch context, display column and hierarchy are only sent on insert.
            // Later changes to these properties are not saved by a modify.
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                // Every user list is inserted with this fixed table name and fetch context. The
                // TableName and FetchContext properties are not sent.
                parameters.Add(ConnectionFactory.GetParameter("TableName", UserDefinedListItemName, null, DbType.String, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("FetchContext", UserDefinedListItemName, null, DbType.String, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("DisplayColumn", DisplayColumn, null, DbType.String, "Sql"));
                parameters.Add(ConnectionFactory.GetParameter("IsHierarchical", mIsHierarchical, null, DbType.Boolean, "Sql"));
            }

            parameters.Add(ConnectionFactory.GetParameter("Columns", mColumnNames, string.Empty, DbType.String, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("SearchableColumns", mSearchableColumns, string.Empty, DbType.String, "Sql"));


            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("ID", ID, -1, DbType.Int32, "Sql"));

            return parameters;
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // Must run before the base update builds the parameters, so the saved Columns value
            // reflects the current column list.
            PopulateColumnAndSearchableStrings();
            base.DoBeforeUpdate(args);
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            args.AddEvent(GetType().Name, "Added", this);
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mDisplayName = reader.GetString("DisplayName");
            mSavedDisplayName = mDisplayName;
            mTableName = reader.GetString("TableName");
            mFetchContext = reader.GetString("FetchContext");
            mColumnNames = reader.GetString("Columns");
            mSearchableColumns = reader.GetString("SearchableColumns");
            mIsHierarchical = reader.GetBoolean("IsHierarchical");
            mDisplayColumn = reader.GetString("DisplayColumn");
            AfterFetch();
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void AfterFetch()
        {
            base.AfterFetch();

            // Empty entries are skipped, and mColumns is cleared first so fetching twice does not
            // duplicate the columns.
            mColumns.Clear();
            string[] columns = (mColumnNames ?? string.Empty).Split(new[] { ColumnDelimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string column in columns)
                mColumns.Add(column);
        }

        private void PopulateColumnAndSearchableStrings()
        {
            StringBuilder sb = new StringBuilder();

            foreach (string column in mColumns)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},", column));


            // Removes the trailing comma. With no columns the result is an empty string.
            mColumnNames = sb.ToString().TrimEnd(ColumnDelimiter);
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void AddBusinessRules()
        {
            ValidationRules.AddRule(DisplayColumnExists, new RuleArgs("DisplayColumn"));
            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("DisplayName", "List Name"));
            base.AddBusinessRules();
        }

        protected override void AddServerSideRules()
        {
            // Runs on the server because it queries the database.
            ValidationRules.AddServerRule(CheckListExists, new RuleArgs("DisplayName"));
            base.AddServerSideRules();
        }

        private static bool CheckListExists(object target, RuleArgs e)
        {
            ListDefinition list = (ListDefinition)target;
            if (list == null)
                return false;

            // An existing list saved under its current name is not checked against its own row.
            if (!list.IsNew && string.Equals(list.DisplayName, list.mSavedDisplayName))
                return true;

            // The name is matched exactly, so wildcard characters in DisplayName match no other list.
            RecordsCount existingCount = RecordsCount.GetRecordsCount(new SimpleCondition("ListRegister.DisplayName", Operator.Equal, new object[] { list.DisplayName }), "ListRegister");
            if (existingCount.Count > 0) //If there is a list with the same name already, throw error. 
            {
                e.Description = "A list with this name already exists";
                return false;
            }

            // Check for lists with names that relate to defaul tables in the system.
            if (list.DisplayName.Equals("Person") || list.DisplayName.Equals("Asset") || list.DisplayName.Equals("Country") || list.DisplayName.Equals("Customer") || list.DisplayName.Equals("Department") || list.DisplayName.Equals("Supplier"))
            {
                e.Description = "A list with this name already exists";
                    return false;
            }

            return true;
        }

        private static bool DisplayColumnExists(object target, RuleArgs e)
        {
            ListDefinition list = (ListDefinition)target;

            if (list == null)
                return false;

            // "Name" needs no matching entry in Columns.
            if (list.DisplayColumn == "Name")
                return true;

            foreach (string column in list.Columns)
                if (column == list.DisplayColumn)
                    return true;

            e.Description = "The column specified as display column does not exist for this list definition";
            return false;
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void DoDeleteUpdate(UpdateEventArgs args)
        {
            base.DoDeleteUpdate(args);
            args.AddEvent(GetType().Name, "Deleted");
        }

        /// <summary>
        /// The metadata server is told about the list after every successful save, using the column
        /// list as it stands.
        /// </summary>
        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);
            mSavedDisplayName = mDisplayName;

            
            IMetadataServer server = ApplicationServerClientProxy.DefaultInstance().GetMetadataServer();
            server.AddEditCustomList(ID, Columns);
        }



        #endregion
    }
}
