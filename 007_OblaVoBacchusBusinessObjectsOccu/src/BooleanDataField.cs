/*
 * Holds a boolean value for an occurrence field and renders the field as an XML fragment. The
 * constructor starts the value at false. Reads and writes of Value are gated by the confidential
 * flag. GetXml writes the data type, the lowercase value and a fixed Archived flag inside an
 * element named after the trimmed field name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Boolean specific data field.
    /// </summary>
    [Serializable]
    public class BooleanDataField : BaseDataField
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of BooleanDataField type.
        /// </summary>
        public BooleanDataField()
        {
            mDataType = "boolean";
            // Starting at false rather than null means GetXml writes a real value, not a nil
            // element, for a field that was never set.
            mValue = false;
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Value
        /// </summary>
        public override object Value
        {
            get
            {
                if (mValue != null && !mIsConfidential)
                {
                    return this.mValue.ToString().ToLower(CultureInfo.CurrentCulture);
                }

                // Confidential or null values read back as a boxed bool false, while readable
                // values come back as a lowercase string (true gives "true"), so callers may
                // receive either type.
                return false;
            }
            set
            {
                // Writes to a confidential field are dropped silently, and PropertyHasChanged runs
                // only when a write is accepted.
                if (!mIsConfidential && value != mValue)
                {
                    if (value != null)
                    {
                        this.mValue = value;
                    }
                    else
                    {
                        // Null is stored as false, so mValue stays non-null after any accepted
                        // write.
                        this.mValue = false;
                    }

                    this.PropertyHasChanged("Value");
                }
            }
        }
        #endregion // Properties

        #region Public helper methods

        /// <summary>
        /// Returns all of field information as xml text.
        /// </summary>
        /// <returns>Xml for the field.</returns>
        public override string GetXml()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Fragment conformance lets the writer produce a bare element without an XML
            // declaration in front of it.
            settings.ConformanceLevel = ConformanceLevel.Fragment;

            string Namespace = "http://www.vendor.example/Bacchus/OccurrenceFields";
            StringBuilder builder = new StringBuilder();

            XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
            // The trimmed Name becomes the element name, so it must be a valid XML name or the
            // writer throws.
            xmlWriter.WriteStartElement(this.Name.Trim(), Namespace);

            xmlWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            xmlWriter.WriteElementString("DataType", this.mDataType);

            xmlWriter.WriteStartElement("Value");
            if (this.mValue == null)
            {
                // The xsi prefix declared on the root element lets this attribute come out as
                // xsi:nil.
                xmlWriter.WriteAttributeString("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
            }
            else
            {
                xmlWriter.WriteValue(this.mValue.ToString().ToLower(CultureInfo.CurrentCulture));
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("Archived", "false");
            xmlWriter.WriteEndElement();

            // Flushing and closing before reading the builder makes sure all buffered output has
            // reached it.
            xmlWriter.Flush();
            xmlWriter.Close();

            return builder.ToString();
        }

        #endregion // Public helper methods
    }
}
