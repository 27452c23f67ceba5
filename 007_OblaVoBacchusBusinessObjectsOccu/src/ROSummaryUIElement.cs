/*
 * Holds the ID, name, data type and field name of a UI element as read-only values.
 * GetROSummaryUIElement builds one from a data row, and NewROSummaryUIElement copies one from a
 * live UIElement.
 */
using System;
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using Csla.Data;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Represents a read only version of the <see cref="UIElement"/> class.
    /// </summary>
    [Serializable()]
    public class ROSummaryUIElement : BacchusReadOnlyBase<ROSummaryUIElement>
    {
        #region Private Members

        /// <summary>
        /// Empty until Fetch or NewROSummaryUIElement fills them.
        /// </summary>
        private string mElementName = string.Empty;
        private string mDataType = string.Empty;
        private string mFieldName = string.Empty;

        #endregion
        #region Constructors & Factory Methods

        private ROSummaryUIElement()
        {
        }

        internal static ROSummaryUIElement GetROSummaryUIElement(SafeDataReader reader)
        {
            ROSummaryUIElement returnVal = new ROSummaryUIElement();
            returnVal.Fetch(reader, true);
            return returnVal;
        }

        /// <summary>
        /// Copies values from an in-memory element without touching the database, so the result
        /// shows that element as it was at the moment of the call.
        /// </summary>
        internal static ROSummaryUIElement NewROSummaryUIElement(UIElement element)
        {
            ROSummaryUIElement returnVal = new ROSummaryUIElement();
            returnVal.SetID(element.ID);
            returnVal.mElementName = element.ElementName;
            returnVal.mDataType = element.DataType;
            returnVal.mFieldName = element.FieldName;
            return returnVal;
        }


        #endregion
        #region Properties

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        public string ElementName
        {
            get { return mElementName; }
        }

        /// <summary>
        /// Gets the data type of the element.
        /// </summary>
        public string DataType
        {
            get { return mDataType; }
        }

        /// <summary>
        /// Gets the field name.
        /// </summary>
        public string FieldName
        {
            get { return mFieldName; }
        }

        #endregion
        #region Protected/Internal Methods

        /// <summary>
        /// Always reads by column name; the textBased flag is ignored, so a caller passing false
        /// gets the same result.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            mElementName = reader.GetString("ElementName");
            mDataType = reader.GetString("DataType");
            mFieldName = reader.GetString("FieldName");
        }

        #endregion

    }
}
