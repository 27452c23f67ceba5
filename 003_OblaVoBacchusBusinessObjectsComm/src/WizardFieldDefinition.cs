/*
 * Describes one field of a wizard as a CSLA child business object, keeping almost all of its state
 * in a replaceable WizardFieldEditInfo that the public properties read and write through. Only the
 * display name is held locally, and it falls back to the field name when empty. Constructors chain
 * to the default one, so every instance is marked as a child before any property is set. Equality
 * and hashing both use only the field name. Custom serialization writes a small versioned subset
 * of the state and rebuilds it through the same property setters.
 */
using System;
using System.Runtime.Serialization;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
    public class WizardFieldDefinition : BacchusBusinessBase, ISerializable
    {
        #region Data

        /// <summary>
        /// Excluded from serialization and not written by GetObjectData, so a deserialized instance
        /// reports its FieldName as DisplayName.
        /// </summary>
        [NonSerialized]
        private string mDisplayName = string.Empty;

        /// <summary>
        /// Backing store for every property except DisplayName; replacing it through the
        /// WizardFieldEditInfo property swaps all of them at once.
        /// </summary>
        private WizardFieldEditInfo  mWizardFieldEditInfo
            = new WizardFieldEditInfo();

        #endregion

        #region Constructors

        public WizardFieldDefinition()
        {
            // Runs first for every other constructor, because each one chains here before
            // assigning properties.
            this.mSuspendIEditable = false;
            this.MarkAsChild();
        }

        public WizardFieldDefinition(string fieldName,
        string context,
        string displayName,
            bool systemRequired)
            : this()
        {
            mDisplayName = displayName;
            FieldName = fieldName;
            // Assigned after FieldName and before any Required write, since the Required setter
            // consults SystemRequired.
            SystemRequired = systemRequired;
            Context = context;
        }
        public WizardFieldDefinition(string fieldName,
        string context,
        string displayName,
            bool systemRequired, 
            FieldDataType dataType)
            : this(fieldName, context, displayName, systemRequired)
        {
            DataType = dataType;
        }
        public WizardFieldDefinition(string fieldName, 
            string context,
            string displayName, 
            bool systemRequired,
            string groupName)
            : this(fieldName, context, displayName, systemRequired)
        {
            GroupName = groupName;
        }

        /// <summary>
        /// Reads the keys written by GetObjectData; SystemRequired, GroupName, PageNumber, DataType
        /// and DisplayName are not among them and keep their defaults.
        /// </summary>
        public WizardFieldDefinition(SerializationInfo info,
        StreamingContext context) : this()
        {
            int version = info.GetInt32("Version");
            
            // The stored value came from the Required getter, so a system-required field arrives
            // here as plain Required = true.
            Required = info.GetBoolean("Required");
            FieldName = info.GetString("FieldName");
            // Passes through the DefaultValue setter, so sentinel values are normalized to null
            // again on the way in.
            DefaultValue = info.GetValue("DefaultValue", typeof(object));
            Context = info.GetString("Context");
            
            RegisterToObjects();
        }

        public WizardFieldDefinition(WizardFieldDefinition fieldDefinition)
            : this()
        {
            CopyFromExisting(fieldDefinition);
        }

        public WizardFieldDefinition(string fieldName,
        string context,
        object defaultValue,
        string displayName,
            bool required)
            : this()
        {
            mDisplayName = displayName;
            FieldName = fieldName;
            Required = required;
            DefaultValue = defaultValue;
            Context = context;
        }

        #endregion

        #region Copy

        /// <summary>
        /// SystemRequired is copied before Required on purpose: if the source is system-required,
        /// the Required assignment is then ignored, and the copy still reports Required as true
        /// through SystemRequired.
        /// </summary>
        private void CopyFromExisting(WizardFieldDefinition fieldDefinition)
        {
            mDisplayName = fieldDefinition.DisplayName;
            FieldName = fieldDefinition.FieldName;
            SystemRequired = fieldDefinition.SystemRequired;
            Required = fieldDefinition.Required;
            GroupName = fieldDefinition.GroupName;
            DefaultValue = fieldDefinition.DefaultValue;
            PageNumber = fieldDefinition.PageNumber;
            DataType = fieldDefinition.DataType;
            Context = fieldDefinition.Context;
        }

        #endregion

        /// <summary>
        /// Exposes the base SetID to code in the same assembly.
        /// </summary>
        internal void SetTempID(int value)
        {
            SetID(value);
        }

        #region Base Overrides

        public override string FriendlyName
        {
            get
            {
                return FieldName;
            }
        }

        /// <summary>
        /// Intentionally empty, so a refetch request leaves the current values unchanged.
        /// </summary>
        protected override void ReFetch()
        {
        }

        /// <summary>
        /// Supplies no criteria object to the base class.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return null;
        }

        #endregion
        public override bool Equals(object obj)
        {
            WizardFieldDefinition item = obj as WizardFieldDefinition;
            if (item == null)
            {
                return false;
            }
            // Only FieldName decides equality; two definitions with different contexts or defaults
            // but the same name compare equal.
            return this.FieldName.Equals(item.FieldName);
        }
        public static bool operator ==(WizardFieldDefinition itemA, WizardFieldDefinition itemB)
        {
            // object.Equals handles the null cases first and then calls the Equals override;
            // writing itemA == itemB here would call this operator again.
            return object.Equals(itemA, itemB);
        }
        public static bool operator !=(WizardFieldDefinition itemA, WizardFieldDefinition itemB)
        {
            return !(itemA == itemB);
        }
        public override int GetHashCode()
        {
            // Hashes a prefixed field name, so objects that are equal by FieldName also get equal
            // hash codes.
            string hashStr = "WizardField/" + WizardFieldEditInfo.FieldName;

            return hashStr.GetHashCode();
        }
        #region Properties

        [Visibility(VisibilityTargets.OnlyFromScreens)]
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
        [Visibility(VisibilityTargets.OnlyFromScreens)]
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

        [Visibility(VisibilityTargets.OnlyFromScreens)]
        public object DefaultValue
        {
            get
            {
                return WizardFieldEditInfo.DefaultValue;
            }
            set
            {
                // Collapses null, boxed int -1, the empty string and DBNull to null. For example,
                // setting 0 stores 0 but setting -1 stores null; a long -1 or the string "-1" is
                // stored as given, because Equals(-1) compares against a boxed int.
                if (value == null || value.Equals(-1) || value.Equals("") || value.Equals(DBNull.Value))
                {
                    WizardFieldEditInfo.DefaultValue = null;
                }
                else
                {
                    WizardFieldEditInfo.DefaultValue = value;
                }
            }
        }
        [Visibility(VisibilityTargets.OnlyFromScreens)]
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

        [Visibility(VisibilityTargets.OnlyFromScreens)]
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
        [Visibility(VisibilityTargets.OnlyFromScreens)]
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
        [Visibility(VisibilityTargets.OnlyFromScreens)]
        public bool Required
        {
            get
            {
                // A system-required field always reads as required, whatever the stored flag
                // holds.
                return SystemRequired || WizardFieldEditInfo.Required;
            }
            set
            {
                // While SystemRequired is true, writes are dropped, so the stored flag keeps its
                // earlier value and takes effect again only if SystemRequired is later cleared.
                if (!SystemRequired)
                {
                    WizardFieldEditInfo.Required = value;
                }
            }
        }
        [Visibility(VisibilityTargets.OnlyFromScreens)]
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
        [Visibility(VisibilityTargets.OnlyFromScreens)]
        public string EditorName
        {
            get
            {
                // Shares storage with GroupName, so setting either property changes both.
                return WizardFieldEditInfo.GroupName;
            }
            set
            {
                WizardFieldEditInfo.GroupName = value;
            }
        }
        [Visibility(VisibilityTargets.OnlyFromScreens)]
        public string DisplayName
        {
            get
            {
                // Null or empty both fall back to the field name from the edit info.
                if (mDisplayName == null || mDisplayName.Length == 0)
                {
                    return WizardFieldEditInfo.FieldName;
                }
                else
                {
                    return mDisplayName;
                }
            }
            set
            {
                mDisplayName = value;
            }
        }
        [Visibility(VisibilityTargets.OnlyFromScreens)]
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
                // Replaces the whole backing object; the local display name is not affected.
                mWizardFieldEditInfo = value;
            }
        }

        #endregion
        #region ISerializable Members
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Add the current version
            info.AddValue("Version", 1);
            
            // Add our fields
            info.AddValue("DefaultValue", DefaultValue);
            // Written through the public getters, so Required is the combined value that includes
            // SystemRequired.
            info.AddValue("FieldName", FieldName);
            info.AddValue("Required", Required);
            info.AddValue("Context", Context);
        }
        #endregion
        /// <summary>
        /// Equivalent to the parameterless constructor, returning an instance already marked as a
        /// child.
        /// </summary>
        public static WizardFieldDefinition NewWizardFieldDefinition()
        {
            return new WizardFieldDefinition();
        }
    }

}
