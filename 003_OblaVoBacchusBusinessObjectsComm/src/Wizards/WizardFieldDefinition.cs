/*
 * Represents one field of a wizard page as a child business object, keeping most of its values in
 * a WizardFieldEditInfo instance that the properties read and write through.
 * GetWizardFieldDefinition turns a data row into an instance by loading columns through the
 * property setters, then calls MarkOld and works out whether a person named by the default value
 * is archived. CopyFromExisting and CopyValuesTo copy settings into another instance.
 * GetServerObject finds the matching instance under a page or its template. Equality and hashing
 * depend only on FieldName.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
    /// <summary>
    /// this class provides definition of wizard field(all information about field and editor).
    /// </summary>
    [Serializable()]
    public partial class WizardFieldDefinition : BacchusBusinessBase
    {
        #region Static
        /// <summary>
        /// Only these field names can hold a default value that points at a person record, so only
        /// they are checked for an archived person.
        /// </summary>
        private static readonly List<string> FieldNamesWithArchivableDefaultValues = new List<string> { "OwnerPersonID", "ClosedByPersonID", "RaisingPersonID", "RaisedBy", "RaisedByExternal", "RaisedAgainst", "RaisedAgainstExternal", "RecordedByPersonID", "UserDefinedField6PersonID", "UserDefinedField5PersonID" };
        #endregion

        /// <summary>
        /// Computed once at the end of Fetch and exposed read-only, so it reflects the default
        /// value as loaded, not later edits.
        /// </summary>
        private bool mDefaultValueIsArchived = false;

        public bool DefaultValueIsArchived { get { return mDefaultValueIsArchived; } }
        
        #region Business Methods

        /// <summary>
        /// Being non-serialized, this is null after deserialization, which is why the DisplayName
        /// getter tests for null as well as empty.
        /// </summary>
        [System.NonSerialized()]
        private string mDisplayName = String.Empty;
        private WizardFieldEditInfo mWizardFieldEditInfo = new WizardFieldEditInfo();
        /// <summary>
        /// -1 until a value is loaded, copied or assigned.
        /// </summary>
        private int mFieldIndex = -1;

        public override string FriendlyName => FieldName;
        
        [Visibility(VisibilityTargets.Server)]
        public string FieldName
        {
            get
            {
                return WizardFieldEditInfo.FieldName;
            }
            set
            {
                WizardFieldEditInfo.FieldName = value;
            }
        }

        public int FieldIndex
        {
            get
            {
                return mFieldIndex;
            }
            internal set
            {
                // The change test means assigning the same index raises no dirty notification.
                if (mFieldIndex != value)
                {
                    mFieldIndex = value;
                    MarkDirtyNotify("FieldIndex", mFieldIndex, "");
                }
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public string Context
        {
            get
            {
                return WizardFieldEditInfo.Context;
            }
            set
            {
                WizardFieldEditInfo.Context = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public object DefaultValue
        {
            get
            {
                return WizardFieldEditInfo.DefaultValue;
            }
            set
            {
                // The test passes only when the new value is a different object from the current
                // one. Values that pass are then normalised before they are stored.
                if(WizardFieldEditInfo.DefaultValue != value)
                {
                    // null, a boxed int -1, an empty string and DBNull are all treated as no
                    // default and stored as null. For example, assigning "" stores null, while
                    // assigning "5" stores "5".
                    if (value != null && !value.Equals(-1) && !value.Equals("") && !value.Equals(DBNull.Value))
                        WizardFieldEditInfo.DefaultValue = value;
                    else
                        WizardFieldEditInfo.DefaultValue = null;
                    MarkDirtyNotify("DefaultValue", WizardFieldEditInfo.DefaultValue, string.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public bool HasDefaultValue
        {
            get
            {
                return WizardFieldEditInfo.HasDefaultValue;
            }
            set
            {
                WizardFieldEditInfo.HasDefaultValue = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public string PageNumber
        {
            get
            {
                return WizardFieldEditInfo.PageNumber;
            }
            set
            {
                WizardFieldEditInfo.PageNumber = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public FieldDataType DataType
        {
            get
            {
                return WizardFieldEditInfo.DataType;
            }
            set
            {
                WizardFieldEditInfo.DataType = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public bool Required
        {
            get
            {
                // The getter reports true when either flag is set, so it can read true even though
                // the stored Required flag is false.
                return (WizardFieldEditInfo.SystemRequired || WizardFieldEditInfo.Required);
            }
            set
            {
                // When SystemRequired is set, any assignment is ignored, and this includes
                // assignments made during Fetch or copying.
                if(!WizardFieldEditInfo.SystemRequired && (WizardFieldEditInfo.Required != value))
                {
                    WizardFieldEditInfo.Required = value;
                    MarkDirtyNotify("Required", WizardFieldEditInfo.Required, string.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public bool SystemRequired
        {
            get
            {
                return WizardFieldEditInfo.SystemRequired;
            }
            set
            {
                WizardFieldEditInfo.SystemRequired = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public string EditorName
        {
            get
            {
                // EditorName and GroupName share the same backing value, so setting either one
                // changes both.
                return WizardFieldEditInfo.GroupName;
            }
            set
            {
                WizardFieldEditInfo.GroupName = value;
            }
        }

        [Visibility(VisibilityTargets.Server)]
        public string DisplayName
        {
            get
            {
                // Falls back to FieldName when no display name was given. Fetched and deserialized
                // instances take this path.
                if (mDisplayName == null || mDisplayName.Length == 0) return WizardFieldEditInfo.FieldName;
                return mDisplayName;
            }
            set
            {
                mDisplayName = value;
            }
        }
        
        [Visibility(VisibilityTargets.Server)]
        public string GroupName
        {
            get
            {
                return WizardFieldEditInfo.GroupName;
            }
            set
            {
                WizardFieldEditInfo.GroupName = value;
            }
        }

        public WizardFieldEditInfo WizardFieldEditInfo
        {
            get
            {
                return mWizardFieldEditInfo;
            }
            set
            {
                mWizardFieldEditInfo = value;
            }
        }
        
        #endregion

        #region Constructors

        public WizardFieldDefinition()
        {
            mSuspendIEditable = false;
            // Marks the object as a child, so it is saved through its parent rather than on its
            // own.
            MarkAsChild();
        }

        public WizardFieldDefinition(string fieldName, string context, string displayName, bool systemRequired) : this()
        {
            // The display name goes straight to the field, since the setter adds nothing here.
            mDisplayName = displayName;
            FieldName = fieldName;
            // SystemRequired is set after FieldName but before anything reads Required, so later
            // Required assignments on this instance are ignored when it is true.
            SystemRequired = systemRequired;
            Context = context;
        }

        public WizardFieldDefinition(string fieldName, string context, string displayName, bool systemRequired, FieldDataType dataType)
            : this(fieldName, context, displayName, systemRequired)
        {
            DataType = dataType;
        }

        public WizardFieldDefinition(string fieldName, string context, string displayName, bool systemRequired, string groupName, FieldDataType dataType)
            : this(fieldName, context, displayName, systemRequired)
        {
            GroupName = groupName;
            DataType = dataType;
        }

        public WizardFieldDefinition(WizardFieldDefinition fieldDefinition) : this()
        {
            // The copy keeps its own ID and new state, because CopyFromExisting copies only values
            // and not the ID.
            CopyFromExisting(fieldDefinition);
        }

        public WizardFieldDefinition(string fieldName, string context, object defaultValue, string displayName, bool required) : this()
        {
            mDisplayName = displayName;
            FieldName = fieldName;
            // SystemRequired is still false here, so this assignment always takes effect.
            Required = required;
            // Goes through the DefaultValue setter, so -1, "", DBNull and null become null.
            DefaultValue = defaultValue;
            Context = context;
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // When dbObj is not a WizardFieldDefinition, the method does nothing.
            WizardFieldDefinition fieldDef = dbObj as WizardFieldDefinition;
            if (fieldDef != null)
            {
                // Writes to the target's edit info directly and skips the setters, so no dirty
                // notifications are raised and the SystemRequired guard is not applied. DataType,
                // FieldIndex and the display name are not copied.
                fieldDef.mWizardFieldEditInfo.FieldName = this.mWizardFieldEditInfo.FieldName;
                fieldDef.mWizardFieldEditInfo.Context = this.mWizardFieldEditInfo.Context;
                fieldDef.mWizardFieldEditInfo.DefaultValue = this.mWizardFieldEditInfo.DefaultValue;
                fieldDef.mWizardFieldEditInfo.GroupName = this.mWizardFieldEditInfo.GroupName;
                fieldDef.mWizardFieldEditInfo.HasDefaultValue = this.mWizardFieldEditInfo.HasDefaultValue;
                fieldDef.mWizardFieldEditInfo.PageNumber = this.mWizardFieldEditInfo.PageNumber;
                fieldDef.mWizardFieldEditInfo.Required = this.mWizardFieldEditInfo.Required;
                fieldDef.mWizardFieldEditInfo.SystemRequired = this.mWizardFieldEditInfo.SystemRequired;
            }
        }

        #endregion

        #region Serialization
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only a version number and four values are written. GroupName, SystemRequired,
            // DataType, PageNumber and FieldIndex are left out, and Required is written in its
            // combined form.
            info.AddValue("Version", 1);
            info.AddValue("DefaultValue", DefaultValue);
            info.AddValue("FieldName", FieldName);
            info.AddValue("Required", Required);
            info.AddValue("Context", Context);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// This interface is used (vs the default constructor or the NewWizardFieldDefinition() method) because CSLA.NET framework requires a default constructor, which causes a warning.
        /// </summary>
        /// <returns>New instance of WizardFieldDefinition class.</returns>
        public static WizardFieldDefinition NewWizardFieldDefinition()
        {
            return new WizardFieldDefinition();
        }

        /// <summary>
        /// This interface is used (vs the default constructor or the NewWizardFieldDefinition() method) because CSLA.NET framework requires a default constructor, which causes a warning.
        /// </summary>
        /// <param name="field"></param>
        /// <returns>New instance of WizardFieldDefinition class which is copy of parameter namely field.</returns>
        public static WizardFieldDefinition NewWizardFieldDefinition(WizardFieldDefinition field)
        {
            return new WizardFieldDefinition(field);
        }
        #endregion

        #region Methods to convert a DataReader into a WizardFieldDefinition object

        /// <summary>
        /// Builds the object with the default constructor so it starts as a child, then fills it
        /// from the current reader row.
        /// </summary>
        internal static WizardFieldDefinition GetWizardFieldDefinition(SafeDataReader reader)
        {
            WizardFieldDefinition fieldDefinition = new WizardFieldDefinition();
            fieldDefinition.Fetch(reader);
            return fieldDefinition;
        }

        private void Fetch(SafeDataReader reader)
        {
            //load id.
            this.SetID(reader.GetInt32("ID"));
            // load properties.
            FieldName = reader.GetString("FieldName");
            // Each setter that raises MarkDirtyNotify here marks the object dirty during loading,
            // and the MarkOld call below then resets that state.
            Required = reader.GetBoolean("Required");
            // An empty string from the reader becomes null through the DefaultValue setter, and
            // FetchDefaultValueIsArchived then returns false.
            DefaultValue = reader.GetString("DefaultValue");
            Context = reader.GetString("Context");
            // Goes through the internal setter, so an index of -1 raises no notification, since -1
            // is the initial value.
            FieldIndex = reader.GetInt32("FieldIndex");

            //this is not a new object.
            this.MarkOld();

            // Runs last, after FieldName and DefaultValue are loaded, because it needs both
            // values.
            mDefaultValueIsArchived = FetchDefaultValueIsArchived();
        }

        private bool FetchDefaultValueIsArchived()
        {
            //Not all default values are person lookups. Those which are, are of the form "TableNm;ParentID;PrimaryKey" e.g "tblMemberGroup;1;578", so only perform
            //this check on fields that are definitely person lookups.
            if (!(DefaultValue is string))
                return false;

            // Takes the text after the last semicolon. "tblMemberGroup;1;578" gives "578", and a
            // value without semicolons, such as "42", is used whole.
            var defaultValueString = ((string)DefaultValue).Split(';').LastOrDefault();

            // Non-numeric text and IDs of 0 or below are ruled out before any lookup. For example
            // "abc" and "0" both return false.
            if (!int.TryParse(defaultValueString, out int personID) || personID < 1)
                return false;

            // The field name test comes first, and && skips the person lookup for names not in the
            // list.
            return FieldNamesWithArchivableDefaultValues.Contains(FieldName) && PersonLookupList.GetPersonLookupList(personID).ROPersonByID(personID).IsArchived;
        }

        #endregion

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The cast throws when the parent is not a WizardPageDefinition.
                WizardPageDefinition parent = (WizardPageDefinition)parentServerObject;
                // Looks on the given page first, matching by ID.
                var field = parent.Fields.ItemByID(this.ID);
                if (field != null)
                    return field;

                // If the page has no match, the search widens to every page of the owning
                // template. A null is returned when the page does not sit under a WizardTemplate.
                var template = parent.ParentCollection.Parent as WizardTemplate;
                if (template == null)
                    return null;

                var fields = template.Pages.OfType<WizardPageDefinition>().SelectMany(def => def.Fields.OfType<WizardFieldDefinition>());

                // SingleOrDefault returns null when no page has the ID and throws when more than
                // one field shares it.
                return fields.SingleOrDefault(def => def.ID == ID);
            }
            return null;
        }

        private void CopyFromExisting(WizardFieldDefinition fieldDefinition)
        {
            mDisplayName = fieldDefinition.DisplayName;
            FieldName = fieldDefinition.FieldName;
            // SystemRequired is copied before Required. When the source is system-required, the
            // following Required assignment is therefore ignored, and the copy's own Required flag
            // keeps its current value.
            SystemRequired = fieldDefinition.SystemRequired;
            Required = fieldDefinition.Required;
            // GroupName also sets EditorName, since both share the same backing value.
            GroupName = fieldDefinition.GroupName;
            DefaultValue = fieldDefinition.DefaultValue;
            PageNumber = fieldDefinition.PageNumber;
            DataType = fieldDefinition.DataType;
            Context = fieldDefinition.Context;
            // FieldIndex goes through the internal setter, so the copy is marked dirty when the
            // index differs from -1.
            FieldIndex = fieldDefinition.FieldIndex;
        }

        internal void SetTempID(int value)
        {
            // Exposes SetID inside the assembly, so code there can give an unsaved field an ID
            // before it is stored.
            SetID(value);
        }

        public override bool Equals(object obj)
        {
            WizardFieldDefinition fieldDefinition = obj as WizardFieldDefinition;
            if ((object)fieldDefinition == null)
                return false;

            // Equality looks only at FieldName. Two definitions with the same name are equal even
            // when their IDs, contexts or pages differ.
            return this.FieldName.Equals(fieldDefinition.FieldName);
        }

        public static bool operator ==(WizardFieldDefinition itemA, WizardFieldDefinition itemB)
        {
            // Object.Equals returns true for two nulls and false for exactly one null, and
            // otherwise calls the Equals override.
            return Object.Equals(itemA, itemB);
        }

        public static bool operator !=(WizardFieldDefinition itemA, WizardFieldDefinition itemB)
        {
            return !(itemA == itemB);
        }

        public override int GetHashCode()
        {
            // Hashes the field name with a fixed prefix. This keeps the hash consistent with
            // Equals, which also compares only FieldName.
            return ("WizardField/" + WizardFieldEditInfo.FieldName).GetHashCode();
        }
    }
}
