/*
 * Read-only pairing of a UI element name with a field name. GetROUIElement builds it from the
 * current row of a reader that is already positioned.
 */
using System;
using System.Text;
using Csla;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla.Validation;
using Csla.Data;
using System.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// A read only class for UI elements
    /// </summary>
    [Serializable]
    public class ROUIElement : BacchusReadOnlyBase<ROUIElement>
    {
        /// <summary>
        /// Both names stay null, not empty, until Fetch runs.
        /// </summary>
        private string mElementName;
        private string mFieldName;

        public string ElementName
        {
            get { return mElementName; }
        }

        public string FieldName
        {
            get { return mFieldName; }
        }

        public static ROUIElement GetROUIElement(SafeDataReader reader)
        {
            ROUIElement item = new ROUIElement();
            // Passes true, although Fetch ignores the flag.
            item.Fetch(reader, true);
            return item;
        }

        /// <summary>
        /// Reads by column name whatever textBased says. It does not call the base Fetch, so only
        /// ID, ElementName and FieldName are loaded.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mElementName = reader.GetString("ElementName");
            mFieldName = reader.GetString("FieldName");
        }

        protected override object GetIdValue()
        {
            return ID;
        }
    }
}
