/*
 * Defines a configurable data field for occurrence records and the collection that loads those
 * fields. A field publishes a column description to the metadata server and sends an XSD schema
 * when it is inserted. Fixed-list values live both as the CheckList strings and as a
 * semicolon-joined ListItems string, and the update pipeline converts between the two. When a
 * field is marked as a child, DefaultValue, DefaultLabel and IsMultiSelect are read and written
 * through its form-field property list instead of the base fields. The collection reads the fields
 * and then a second result set of validators, which it hands to the field with the matching
 * ElementName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Reflection;

using Csla;
using Csla.Data;
using System.Text;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.Common;
using RecordsCount = OblaVo.Bacchus.BusinessObjects.Core.RecordsCount;
using BusinessBaseUpdateType = OblaVo.Bacchus.BusinessObjects.Core.BusinessBaseUpdateType;
using UpdateEventArgs = OblaVo.Bacchus.BusinessObjects.Core.UpdateEventArgs;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Filters.Conditions;
using Velnozo.SQL.Metadata;
using Velnozo.SQL.Bacchus;
using OblaVo.Bacchus.Security.Common;
using Garnoro.BusinessObjects.OccurrencesCommon;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class UIElement : UIElementBase<UIElement>
    {
        #region variables

        /// <summary>
        /// ORM paths used by FieldNameNotUniqueRule to match UIElement rows by field name while
        /// excluding the element's own ID.
        /// </summary>
        private const string CFieldNameORMPath = "UIElement.FieldName";
        private const string CIDORMPath = "UIElement.ID";

        // Check lists for FixedLists were previously stored in an instance of FixedLst

        // Check list - list of available values for fixed lists
        private List<string> mCheckList = new List<string>();

        // Form Properties for this field (not yet editable in GUI
        private FormFieldPropertyList mFormFieldPropertyList = new FormFieldPropertyList();

        // This is a list def that is populated when the list is created
        // When it is the child of a parent, as in the normal listing UEs
        // the list def remains null
        private ListDefinition mListDefinition;
        
        #endregion

        #region Generic New

        /// <summary>
        /// Private so instances come only from the factory methods. Each new element gets a fresh
        /// ID and an element name of "F" plus a dashless GUID. For example, GUID
        /// 3f2504e0-4f89-11d3-9a0c-0305e82c3301 gives "F3f2504e04f8911d39a0c0305e82c3301". The
        /// leading letter lets GetSchemaXml use the name as an XML element name, which cannot begin
        /// with a digit.
        /// </summary>
        private UIElement()
        {
            // prevent direct creation
            SetID(NewID);
            mElementName = Guid.NewGuid().ToString().Replace("-", "");
            mElementName = mElementName.Insert(0, "F");
        }

        #endregion

        #region Validators

        /// <summary>
        /// Until validators are loaded, this returns the mHasValidators flag that DoGetLazyLoadData
        /// sets from a count query. Once the collection exists, it counts the collection instead.
        /// </summary>
        public bool HasValidators
        {
            get
            {
                // If we have not loaded the validators yet, check flag
                if (mValidatorCollection == null)
                {
                    return mHasValidators;
                }
                else
                {
                    return mValidatorCollection.Count > 0;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the metadata column that DoAfterUpdate sends to the metadata server, keyed by
        /// ElementName with FieldName as its caption. IsMultiSelect and the DataKind derived from
        /// it go through the overridden getter, so a child element reports its form-field property
        /// rather than the base value.
        /// </summary>
        public Column GetAsColumn()
        {
            return new Column(ElementName)
            {
                DataKind = DataKindHelper.GetElementDataKind(DataType, ListID, IsMultiSelect),
                Category = CategoryName,
                Caption = FieldName,
                IsMultiSelect = IsMultiSelect,
                IsConfidential = IsConfidential,
                IsSummaryField = IsSummaryField,
                IsMatchingField = IsMatchingField,
                OfficeUseOnly = OfficeUseOnly,
                Archived = Archived,
                ListItems = ListItems,
                ListID = ListID
            };
        }
        #region Properties which differ for simple fields and fields in a frame set

        /// <summary>
        /// For a child, a "Default" form-field property takes precedence, and a null property value
        /// is read as an empty string. Otherwise, an empty stored default is replaced by the null
        /// value that NullValueFactory gives for the data type.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Default");
                    if (property != null)
                    {
                        return property.Value == null ? string.Empty : property.Value.ToString();
                    }
                }
                if (mDefaultValue == "") // Date null value is an empty string not ""
                {
                    return DataFields.NullValueFactory.GetNullValue(mDataType);
                }   
                else
                {
                    return base.DefaultValue;
                }
            }
            // For a child, the setter updates the existing "Default" property or appends a new one
            // in the "Field Properties" category, tagged with ElementName. Both paths raise
            // PropertyHasChanged so the object is marked dirty and its rules are rechecked.
            set
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Default");
                    if (property != null)
                    {
                        property.Value = value;
                        PropertyHasChanged("DefaultValue");
                    }
                    else
                    {
                        FormFieldProperty ffp = new FormFieldProperty();
                        ffp.PropertyName = "Default";
                        ffp.FieldName = ElementName;
                        ffp.PropertyCategory = "Field Properties";
                        ffp.Value = value;
                        FormFieldPropertyList.Add(ffp);
                        PropertyHasChanged("DefaultValue");
                    }
                }
                else
                {
                    base.DefaultValue = value;
                }
            }
        }

        /// <summary>
        /// Same child/non-child split as DefaultValue, using the "Label" property. The label also
        /// becomes the friendly name given to this field's validators.
        /// </summary>
        public override string DefaultLabel
        {
            get
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Label");
                    if (property != null)
                    {
                        return property.Value.ToString();
                    }
                }
                return base.DefaultLabel;
            }
            set
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Label");
                    if (property != null)
                    {
                        property.Value = value;
                        PropertyHasChanged("DefaultLabel");
                    }
                    else
                    {
                        FormFieldProperty ffp = new FormFieldProperty();
                        ffp.PropertyName = "Label";
                        ffp.FieldName = ElementName;
                        ffp.PropertyCategory = "Field Properties";
                        ffp.Value = value;
                        FormFieldPropertyList.Add(ffp);
                        PropertyHasChanged("DefaultLabel");
                    }
                }
                else
                {
                    base.DefaultLabel = value;
                }
            }
        }

        /// <summary>
        /// The child value is stored under the "Multi-Select?" property and read back with
        /// bool.Parse. The setter stores the bool itself, so its text form "True" or "False" parses
        /// again on the next read.
        /// </summary>
        public override bool IsMultiSelect
        {
            get
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Multi-Select?");
                    if (property != null)
                    {
                        return bool.Parse(property.Value.ToString());
                    }
                }     
                return base.IsMultiSelect;
            }
            set
            {
                if (IsChild)
                {
                    FormFieldProperty property = FormFieldPropertyList.PropertyByName("Multi-Select?");
                    if (property != null)
                    {
                        property.Value = value;
                        PropertyHasChanged("IsMultiSelect");
                    }
                    else
                    {
                        FormFieldProperty ffp = new FormFieldProperty();
                        ffp.PropertyName = "Multi-Select?";
                        ffp.FieldName = ElementName;
                        ffp.PropertyCategory = "Field Properties";
                        ffp.Value = value;
                        FormFieldPropertyList.Add(ffp);
                        PropertyHasChanged("IsMultiSelect");
                    }
                }
                else
                {
                    base.IsMultiSelect = value;
                }
            }
        }
        #endregion


        /// <summary>
        /// Replacing the list through this setter raises no change notification.
        /// </summary>
        public FormFieldPropertyList FormFieldPropertyList
        {
            get { return mFormFieldPropertyList; }
            set { mFormFieldPropertyList = value; }
        }

        /// <summary>
        /// Setting a definition also copies its ID into mListID, so the two stay in step until the
        /// update saves them.
        /// </summary>
        public ListDefinition ListDefinition
        {
            get
            {
                return mListDefinition;
            }
            set
            {
                mListDefinition = value;
                this.mListID = mListDefinition.ID;
                PropertyHasChanged("ListDefinition");
            }
        }

        /// <summary>
        /// Loads the definition for the current mListID. It assigns the field directly, so it
        /// raises no change notification.
        /// </summary>
        public void GetListDefinitionForListID()
        {
            mListDefinition = ListDefinition.GetTableDefinition(this.mListID);
        }

        #region SingleFormField Format
        #region Formatting Properties

        /// <summary>
        /// Returns a new Formatter on each read holding the current Prefix and Suffix, so edits to
        /// the returned object do not flow back to the field.
        /// </summary>
        public Formatter Formatter
        {
            get 
            {
                Formatter format = new Formatter();
                format.Prefix = Prefix;
                format.Suffix = Suffix;
                return format; 
            }
        }
        #endregion
        #endregion

        #region Fixed List Items
        /// <summary>
        /// Special profile for fixed lists 
        /// </summary>
        #region Prpoperties
        #region CheckList
        public List<string> CheckList
        {
            // Joined into ListItems by ProcessFixedList before an update and rebuilt from
            // ListItems by AfterFetch. The setter replaces the list reference.
            get { return mCheckList; }
            set { mCheckList = value; }
        }
        #endregion
        #endregion
        #endregion

        #region Calculated fields

        /// <summary>
        /// Looks up the resource text for the control-type key. The single-select checks below
        /// compare against these display strings.
        /// </summary>
        public string ControlTypeFriendlyName
        {
            get
            {
                return ControlTypes.ResourceManager.GetString(mControlType);
            }
        }

        /// <summary>
        /// True only for single-select lists, whether fixed ("list") or managed ("list-reference").
        /// </summary>
        public bool ControlTypeEditable
        {
            get
            {
                return IsFixedListSingleSelect || IsManagedListSingleSelect;
            }
        }
        
        /// <summary>
        /// A fixed list counts as single-select with a Browse control, or with a Checkbox Group
        /// control when IsMultiSelect is false.
        /// </summary>
        private bool IsFixedListSingleSelect
        {
            get
            {
                return this.DataType == "list" && (ControlTypeFriendlyName == "Browse" 
                    || (ControlTypeFriendlyName == "Checkbox Group" && !IsMultiSelect));
            }
        }
        
        /// <summary>
        /// A managed list is single-select for any control type other than "Multi-Select".
        /// </summary>
        private bool IsManagedListSingleSelect
        {
            get
            {

                return this.DataType == "list-reference" && ControlTypeFriendlyName != "Multi-Select";
            }
        }

        /// <summary>
        /// Managed-list fields show the referenced list's name; all other data types show resource
        /// text for the data-type key.
        /// </summary>
        public string DataTypeFriendlyName
        {
            get
            {
                if (mDataType == "list-reference")
                {
                    return mListName;
                }
                else
                {
                    return DataTypes.ResourceManager.GetString(mDataType);
                }
            }
        }
        #endregion

        #region DataPortal Methods

        /// <summary>
        /// The base update runs first. Then the metadata server gets the column change, flagged
        /// with whether the server object was new and whether this object is no longer new. Finally
        /// the customization cache for this connection and culture is cleared, so later reads see
        /// the change.
        /// </summary>
        protected override void DoAfterUpdate(UpdateEventArgs args)
        {
            base.DoAfterUpdate(args);

            // also add new column to metadata
            IMetadataServer reference = ApplicationServerClientProxy.DefaultInstance().GetMetadataServer();
            reference.OnCustomColumnChange(IdentityUtils.GetCurrentUserConnectionID(), args.ServerObject.IsNew, !IsNew, GetAsColumn());

            CustomizationClient.GetInstance().ClearCache(ConnectionID, Culture);
        }

        protected string Culture
        {
            get { return IdentityUtils.GetCurrentuserCulture(); }
        }

        /// <summary>
        /// Runs before the base so that ListItems and mListID hold their final values when the
        /// update parameters are built.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            if (mDataType == "list")
            {
                ProcessFixedList();
            }

            if (mDataType == "list-reference" && mListDefinition != null)
            {
                // A definition is saved here only when both the field and the definition are new.
                // Its ID is then copied into mListID so the field row references it.
                if (IsNew && mListDefinition.IsNew)
                {
                    mListDefinition.Update(this, args);
                    mListID = mListDefinition.ID;
                    // ListID is the potential new ID of the list definition
                    // which will be created when applied
                }
            }
            base.DoBeforeUpdate(args);
        }

        protected override void DoInsertUpdate(UpdateEventArgs args)
        {
            base.DoInsertUpdate(args);
            // Records an event named after the runtime type, e.g. "UIElement" with action "Added".
            args.AddEvent(GetType().Name, "Added");
        }

        /// <summary>
        /// Joins CheckList with ";" and trims trailing semicolons. ["Red","Blue"] becomes
        /// "Red;Blue", ["A",""] becomes "A", and an empty list gives "".
        /// </summary>
        public void ProcessFixedList()
        {
            StringBuilder list = new StringBuilder();
            foreach (string item in mCheckList)
            {
                list.Append(item + ";");
            }
            this.ListItems = list.ToString().TrimEnd(';');
        }

        /// <summary>
        /// For fixed lists, splits ListItems on ";" and drops empty entries, treating null as
        /// empty. "Red;;Blue" becomes ["Red","Blue"]. mCanView is set before the base AfterFetch
        /// runs.
        /// </summary>
        protected override void AfterFetch()
        {
            if (mDataType == "list")
            {
                if (mListItems == null)
                {
                    mListItems = string.Empty;
                }
                string[] ls = mListItems.Split(';');
                List<string> list = new List<string>();
                foreach (string item in ls)
                {
                    if (item != string.Empty) 
                    {
                        list.Add(item);
                    }
                }
                mCheckList = list;
            }
            mCanView = true;
            base.AfterFetch();

        }
		
		/// <summary>
		/// Only inserts add the generated schema, as the "SchemaXML" parameter. Other update types
		/// use the base parameters unchanged.
		/// </summary>
		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            Collection<IDataParameter> parameters = base.GetParametersCollection(updateType);

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameters.Add(
                    ConnectionFactory.GetParameter("SchemaXML", GetSchemaXml(), string.Empty, "Sql")
                );
            }
            return parameters;
        }

		#region Child fetching based on BacchusBusinessListBase

        /// <summary>
        /// After the base fills mValidatorCollection, each validator is given this field's label so
        /// its messages name the field.
        /// </summary>
        protected override void FetchChildCollectionsFromReader(SafeDataReader reader)
        {
            base.FetchChildCollectionsFromReader(reader);

            foreach (Validator validator in mValidatorCollection)
            {
                validator.PropertyFriendlyName = DefaultLabel;
            }
        }

	
		#region Updates
		// This is always the last method called for updated records.
		protected override void CopyValuesFrom(UIElement refreshed)
		{
			// Validators and check list are taken from the refreshed object by reference, not
			// copied.
			mCheckList = refreshed.CheckList;
			mValidatorCollection = refreshed.ValidatorCollection;				
			
			// Form-field properties are copied into new objects and appended to the existing list,
			// which is not cleared first.
			foreach (FormFieldProperty item in refreshed.FormFieldPropertyList)
			{
				FormFieldProperty ffp = new FormFieldProperty();
				ffp.FieldName = item.FieldName;
				ffp.PropertyCategory = item.PropertyCategory;
				ffp.PropertyName = item.PropertyName;
				ffp.Value = item.Value;
				mFormFieldPropertyList.Add(ffp);
			}

			// The base copy runs last, after the collections are in place.
			base.CopyValuesFrom(refreshed);
		}

		#endregion


		#endregion

		#endregion
		#region GetSchemaXML
        /// <summary>
        /// Exposes the protected MarkAsChild. After this call, DefaultValue, DefaultLabel and
        /// IsMultiSelect use the form-field property list.
        /// </summary>
        public void MarkChild()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Builds an XSD with one element named after ElementName, containing DataType, Value and
        /// Archived. The Value type follows the data type: list, list-reference and string give
        /// xsd:string, date gives dateTime, numeric gives decimal, and boolean gives boolean. Any
        /// other data type produces no Value element.
        /// </summary>
        private string GetSchemaXml()
        {
            string xml = "";

            xml += "<xsd:schema xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ";
            xml += " xmlns=\"http://www.oblavo.com/Bacchus/OccurrenceFields\" ";
            xml += " elementFormDefault=\"qualified\" targetNamespace=\"http://www.oblavo.com/Bacchus/OccurrenceFields\"";
            xml += ">";
    
            xml += "\n<xsd:element name =\"" + this.mElementName + "\">";
            xml += "\n<xsd:complexType>";
            xml += "\n<xsd:sequence>\n";

            xml += "<xsd:element name=\"DataType\" type=\"xsd:string\"> </xsd:element>\n";

            switch (mDataType)
            {
                case "list":
                case "list-reference":
                case "string":
                    xml += "<xsd:element name=\"Value\" type=\"xsd:string\" nillable=\"true\"> </xsd:element>\n";
                    break;
                case "date":
                    xml += "<xsd:element name=\"Value\" type=\"xsd:dateTime\" nillable=\"true\"> </xsd:element>\n";
                    break;
                case "numeric":
                    xml += "<xsd:element name=\"Value\" type=\"xsd:decimal\" nillable=\"true\"> </xsd:element>\n";
                    break;
                case "boolean":
                    xml += "<xsd:element name =\"Value\" type=\"xsd:boolean\" nillable=\"true\"> </xsd:element>\n";
                    break;
            }
            xml += "<xsd:element name=\"Archived\" type=\"xsd:boolean\" nillable=\"false\"> </xsd:element>\n";

            xml += "</xsd:sequence>";

            xml += "</xsd:complexType>";
            xml += "</xsd:element>";

            xml += "</xsd:schema>";

            return xml;
        }
        #endregion

        #region Server Side Rules

        protected override void AddServerSideRules()
        {
            // Registers the uniqueness check against the FieldName property, ahead of the base
            // class rules.
            ValidationRules.AddServerRule(FieldNameNotUniqueRule, "FieldName");
            base.AddServerSideRules();
        }

        /// <summary>
        /// Counts UIElement records with the same FieldName and a different ID, and any match fails
        /// with SFieldNameNotUnique. Excluding the element's own ID lets an existing field be saved
        /// again without matching itself. A true return means the rule passes.
        /// </summary>
        public static bool FieldNameNotUniqueRule(object target, RuleArgs e)
        {
            UIElement field = (UIElement)target;

            Condition filterCondition =
                    new Conjunction(new SimpleCondition(CFieldNameORMPath, Operator.Equals, field.FieldName),
                        new SimpleCondition(CIDORMPath, Operator.NotEquals, field.ID));

            RecordsCount rc = RecordsCount.GetRecordsCount(filterCondition, "UIElement");
            if (rc.Count > 0)
            {
                e.Description = Strings.SFieldNameNotUnique;
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Validator Methods

        /// <summary>
        /// Advances to the next result set and adds one validator per row. mValidatorCollection
        /// must already exist.
        /// </summary>
        private void LoadValidatorsFromReader(SafeDataReader reader)
        {
            reader.NextResult();
            while (reader.Read())
            {
                LoadValidator(reader);
            }
        }

        /// <summary>
        /// Called when UIElements are loaded in one hit from the UIElementCollection
        /// </summary>
        /// <param name="list"></param>
        public void LoadValidators(ValidatorList list)
        {
            // Creates and registers the collection on first use. From a list shared by many
            // elements, it takes only validators whose ElementName equals this one. A null list
            // leaves the collection empty, so HasValidators then returns false.
            if (mValidatorCollection == null)
            {
                mValidatorCollection = ValidatorList.NewValidatorList();
                RegisterAndSubscribe();
            }
            if (list != null)
            {
                foreach (Validator v in list)
                {
                    if (v.ElementName == ElementName)
                    {
                        v.PropertyFriendlyName = DefaultLabel;
                        mValidatorCollection.Add(v);
                    }
                }
            }
        }

        /// <summary>
        ///  Called when UIElements are fetched one by one as the result of item validation
        ///  _in server side validation. 
        /// </summary>
        /// <param name="reader"></param>
        public void LoadValidator(SafeDataReader reader)
        {
            // Requires mValidatorCollection to be created first, for example by LoadValidators.
            mValidatorCollection.Add(Validator.GetValidator(reader));
        }
        #endregion

        #region UIElement Factory Methods

        public static UIElement GetUIElement(int id)
        {
            // Loads through the session using a DefaultCriteria that carries the ID and the type.
            return (UIElement)Session.Instance().GetObject(new DefaultCriteria(id, typeof(UIElement)));
        }

        public static UIElement GetUIElement(SafeDataReader dr)
        {
            return GetUIElement(dr, false);
        }

        /// <summary>
        /// The constructor gives the element a fresh ID and name, which Fetch then overwrites with
        /// the row's values. textBased is passed through to Fetch.
        /// </summary>
        public static UIElement GetUIElement(SafeDataReader dr, bool textBased)
        {
            UIElement element = new UIElement();
            element.Fetch(dr, textBased);
            return element;
        }

        /// <summary>
        /// The new copy gets its generated ID and name from the constructor before CopyValuesFrom
        /// fills it from the source.
        /// </summary>
        public static UIElement GetUIElement(IUIElement element)
        {
            UIElement copy = new UIElement();
            copy.CopyValuesFrom(element);
            return copy;
        }

        /// <summary>
        /// Used by UIElementCollection.PopulateChildObject, so every element loaded through a
        /// collection is a child.
        /// </summary>
        public static UIElement GetUIElementChild(SafeDataReader dr, bool textBased)
        {
            UIElement element = new UIElement();
            element.Fetch(dr, textBased);
            element.MarkAsChild();
            return element;
        }

        public static UIElement NewUIElement(string dataType)
        {
            UIElement element = new UIElement();
            element.DataType = dataType;
            return element;
        }
		
		public static UIElement NewUIElement()
        {
            UIElement element = new UIElement();
            return element;
        }


		#endregion

        #region Used Methods
        /// <summary>
        /// Runs the command through the session. Any non-null scalar result for the element name
        /// counts as used.
        /// </summary>
        public static bool FieldUsed(string elementName)
        {
            return UsedInReportForms.UsedInForm(elementName);
        }

        [Serializable]
        private class UsedInReportForms : CommandBase
        {
            string mElementName;
            bool mFieldUsed;

            public UsedInReportForms(string elementName)
            {
                mElementName = elementName;
            }

            public bool FieldUsed
            {
                get
                {
                    return mFieldUsed;
                }
            }

            public static bool UsedInForm(string elementName)
            {
                UsedInReportForms record = (UsedInReportForms)Session.Instance().ExecuteCommand(new UsedInReportForms(elementName));
                return record.FieldUsed;
            }

            /// <summary>
            /// mFieldUsed starts false and is set only when the stored procedure returns a non-null
            /// value.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                object record = DatabaseHelper.ExecuteScalar("sprocFindUIElementInReportForm",
                    ConnectionFactory.GetParameter("ElementName", mElementName, string.Empty, "Sql"),
                    IdentityUtils.GetCurrentUserConnectionID());

                if (record != null)
                {
                    mFieldUsed = true;
                }
            }

        }
        #endregion

        protected override SecurableObjectType ObjectType
        {
            get { return (SecurableObjectType)Velnozo.SQL.Bacchus.SecurableObjects.DataField; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Admin; }
        }

        /// <summary>
        /// Only an int result updates mHasValidators, and a count above zero sets it. Any other
        /// result leaves the flag as it was.
        /// </summary>
        protected override void DoGetLazyLoadData()
        {
            object record = DatabaseHelper.ExecuteScalar("CountValidatorsByElementName",
                ConnectionFactory.GetParameter("ElementName", ElementName, "", "Sql"),
                ConnectionID
                );
            if (record != null && record is int)
            {
                mHasValidators = (int)record > 0;
            }
        }
        
        public override void Delete()
        {
            // Clearing the definition first means DoBeforeUpdate skips saving a managed list
            // during the delete.
            mListDefinition = null;
            base.Delete();
        }
    }


    /// <summary>
    /// Loads fields with their validators and can keep a hashtable from ElementName to list index.
    /// </summary>
    [Serializable]
    public class UIElementCollection : BacchusBusinessListBase<UIElementCollection, UIElement>
    {
        /// <summary>
        /// Maps ElementName to the index the item had when it was added or fetched. It is filled
        /// only while KeepHash is true.
        /// </summary>
        private Hashtable mListHashTable;

        #region Factory Methods
        public static UIElementCollection GetUIElementList()
        {
            // Fetches the whole list through the session with ID 0.
            UIElementCollection list = (UIElementCollection) Session.Instance().GetList(new DefaultCriteria(0, typeof(UIElementCollection)));
            return list;
        }

        [Serializable]
        private class Criteria
        {
            private readonly int mID = 0;
            public int ID
            {
                get { return mID; }
            }

            public Criteria(int id)
            {
                mID = id;
            }
        }


        /// <summary>
        /// Defaults to true, but the constructor sets it to false, so callers must turn hashing on
        /// explicitly.
        /// </summary>
        private bool mKeepHash = true;

        internal UIElementCollection()
        {
            mListHashTable = new Hashtable();
            KeepHash = false;
            RegisterAndSubscribe();
        }

        public static UIElementCollection NewUIElementList()
        {
            return new UIElementCollection();
        }
        #endregion

        #region Data Access

        /// <summary>
        /// The base reads the element rows. If hashing is on, their indexes are recorded, and
        /// Hashtable.Add throws on a duplicate ElementName. The reader then moves to the validator
        /// result set. Each row goes to the element found by ItemByName, and rows naming no loaded
        /// element are skipped.
        /// </summary>
        protected override void Fetch(SafeDataReader reader)
        {
            base.Fetch(reader);
            if (mKeepHash)
            {
                foreach (UIElement item in this)
                {
                    mListHashTable.Add(item.ElementName, IndexOf(item));
                }
            }

            reader.NextResult();
            while (reader.Read())
            {
                UIElement element = ItemByName(reader.GetString("ElementName"));
                {
                    if (element != null) // Not testable without CacheProvider
                    {
                        element.LoadValidator(reader);
                    }
                }
            }
        }

        protected override UIElement PopulateChildObject(SafeDataReader reader)
        {
            // textBased is true, and each element is marked as a child.
            return UIElement.GetUIElementChild(reader, true);
        }
        #endregion

        /// <summary>
        /// Set this before adding items, because turning it on later leaves existing items
        /// unindexed.
        /// </summary>
        public bool KeepHash
        {
            get { return mKeepHash; }
            set { mKeepHash = value; }
        }

        /// <summary>
        /// Finds the first item in the collection with ElementName matching the parameter passed
        /// Returns null if none found
        /// </summary>
        public UIElement ItemByName(string elementName)
        {
            foreach (UIElement element in this)
            {
                // string.Equals is ordinal, so the match is case-sensitive.
                if (element.ElementName.Equals(elementName))
                {
                    return element;
                }
            }
            return null;
        }

        public void Add(UIElement element)
        {
            // A duplicate is rejected with an ArgumentException before anything is added. The
            // index is read after base.Add so it reflects the element's final position.
            if (Contains(element))
            {
                throw new ArgumentException("Element already present in list");
            }

            base.Add(element);
            if (KeepHash)
            {
                int index = IndexOf(element);
                this.mListHashTable.Add(element.ElementName, index);
            }
        }

        public void RemoveItem(int index)
        {
            // Drops only the hashtable entry for the element at the given index, and only while
            // hashing.
            if (KeepHash)
            {
                mListHashTable.Remove(this[index].ElementName);
            }
        }

        public void Remove(UIElement element)
        {
            if (KeepHash)
            {
                // The hash entry is removed first, while the element is still known by name.
                mListHashTable.Remove(element.ElementName);
            }

            base.Remove(element);
        }

        public void Clear()
        {
            // The hashtable is cleared only when KeepHash is on.
            base.Clear();

            if (KeepHash)
            {
                mListHashTable.Clear();
            }

        }

        #region Group View
        /// <summary>
        /// Grouping flag and name, stored without change notification.
        /// </summary>
        private bool mGroup = false;

        public bool IsGroup
        {
            get { return mGroup; }
            set { mGroup = value; }
        }

        private string mGroupName = null;

        public string GroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; }
        }
        #endregion

		protected override string FetchSprocName
		{
			get
			{
				// Stored procedure the base fetch uses to load the elements and their validator
				// result set.
				return "sprocFetchUIElementList";
			}
		}
    }
}
