/*
 * Read-only description of one editor control type: its name, a localized display name taken from
 * resources, and the data types it can edit, which ControlTypeList fills in from the mapping
 * table.
 */
using System;

using Csla;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class ControlType : ReadOnlyBase<ControlType>
    {
        private string mControlName;
        private DataTypeList mDataTypeList;
        private bool mMultiSelect;

        public string ControlTypeName 
        { 
            get { return mControlName; }
        }

        public bool SupportsMultiSelect
        {
            get { return mMultiSelect; }
        }

        public string ControlTypeFriendlyName
        {
            // Looks up the resource string keyed by the control name; ToString returns it, so
            // bound lists show the localized text.
            get { return ControlTypes.ResourceManager.GetString(mControlName); }
        }

        public DataTypeList DataTypeList
        {
            get
            {
                return mDataTypeList;
            }
            set { mDataTypeList = value; }
        }

        public ControlType(string controlName)
        {
            mControlName = controlName;
            mDataTypeList = new DataTypeList();
        }

        public override string ToString()
        {
            return ControlTypeFriendlyName;
        }

        /// <summary>
        /// Identity is the control name, so CSLA treats instances with the same name as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return mControlName;
        }
    }
}
