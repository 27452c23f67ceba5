/*
 * Read-only description of one data type: its fixed name, used by the mapping tables and the
 * factory, and a display name looked up from resources with that name as the key.
 */
using System;

using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class DataType : ReadOnlyBase<DataType>
    {
        private string mDataTypeName;

        public string DataTypeName
        {
            get { return mDataTypeName; }
        }

        public string DataTypeFriendlyName
        {
            get { return DataTypes.ResourceManager.GetString(mDataTypeName); }
        }

        /// <summary>
        /// Returns the display name, not the DataTypeName key.
        /// </summary>
        public string Name
        {
            get { return DataTypeFriendlyName; }
        }

        public DataType(string dataType)
        {
            mDataTypeName = dataType;
        }

        public override string ToString()
        {
            return DataTypeFriendlyName;
        }

        protected override object GetIdValue()
        {
            return mDataTypeName;
        }
    }
}
