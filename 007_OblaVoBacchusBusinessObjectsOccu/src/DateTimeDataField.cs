/*
 * Date field that stores input as a DateTime, as null, or as a CSLA SmartDate for text that does
 * not parse as a DateTime. It writes dates to XML in a fixed pattern. The mandatory validator
 * tells a missing date by the SmartDate type, not by null.
 */
using System;
using System.Xml;
using System.Text;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public class DateTimeDataField : BaseDataField
    {
        public DateTimeDataField()
        {
            this.mDataType = "date";
            // Starts as empty text, which GetXml writes as nil.
            this.mValue = string.Empty;
        }

        public override object Value
        {
            get 
            {
                // can't return value if Confidential
                if (!mIsConfidential)
                    return mValue;
                else return null;
            }

            set 
            {
                // can't set value if Confidential
                if (mIsConfidential)
                    return;
                else
                {
                    // Compares object references, so an equal value in a different box still
                    // counts as a change and is parsed again.
                    if (value != mValue)
                    {
                        try
                        {
                            // Trailing Z characters are removed so DateTime.Parse keeps the clock
                            // time instead of converting from UTC to local time. GetXml writes the
                            // same Z, so a value read back keeps its time. Null input becomes
                            // empty text through Convert.ToString and goes down the
                            // FormatException path.
                            mValue = DateTime.Parse(Convert.ToString(value).TrimEnd(new char[] { 'Z' }));
                            // DateTime.MinValue counts as no date and is stored as null.
                            if (DateTime.Parse(Convert.ToString(mValue)) == DateTime.MinValue)
                            {
                                mValue = null;
                            }
                        }
                        catch(FormatException)
                        {
                            // fall back to a SmartDate so that an unparsable date
                            // does not break the module
                            try
                            {
                                mValue = SmartDate.Parse(Convert.ToString(value));
                            }
                            catch (ArgumentException)
                            {
                                // text that is not a date at all is stored as an empty date,
                                // as empty text is, so the mandatory rule still fails it
                                mValue = new SmartDate(true);
                            }
                        }
                        PropertyHasChanged("Value");
                    }
                }
            }
        }

        public override string GetXml()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            string schema = "http://www.oblavo.com/Bacchus/OccurrenceFields";

            StringBuilder xml = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(xml, settings);

            writer.WriteStartElement(this.Name.Trim(), schema);
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteElementString("DataType", mDataType);
            //If the value is null then just record it as nil...            
            writer.WriteStartElement("Value");
            // Both null and empty text are written as nil.
            if (mValue == null || mValue.ToString() == String.Empty)
            {
                writer.WriteAttributeString("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
            }
            else
            {
                writer.WriteValue(this.GetParsedDateValue());
            }
            writer.WriteEndElement(); // </Value>
            writer.WriteElementString("Archived", "false");
            writer.WriteEndElement(); //DataField              
            writer.Flush();
            writer.Close();

            return xml.ToString();
        }

        /// <summary>
        /// Parses the stored value's text again with the current culture and formats it. In a
        /// custom format string, T and Z are not specifiers, so both are copied as literals and the
        /// local time is written with no offset applied.
        /// </summary>
        public string GetParsedDateValue()
        {
            DateTime dt = DateTime.Parse(mValue.ToString());
            return dt.ToString("yyyy-MM-ddTHH:mm:ssZ");
        }
    }
}
