/*
 * Stores the value of a list-reference occurrence field and exposes it in one of three forms: a
 * list item ID, an unchanged comma-separated multi-selection, or -1 when there is no usable value.
 * Confidential fields hide both Value and FriendlyValue. Setting Value raises a change
 * notification only when the text form of the value differs. GetXml writes the stored value into a
 * namespaced XML fragment.
 */
using OblaVo.Bacchus.BusinessObjects.Core;
using System;

using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Occurrences.UnitTest")]
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
	public class ReferenceListDataField : BaseDataField, ICustomFieldFriendlyValueProvider
    {
		private int mListID;
        public override bool IsDirty
        {
            get { return base.IsDirty; }
        }
        public ReferenceListDataField()
        {
            mDataType = "list-reference";
        }

        public int ListID
		{
			get { return mListID; }
			set { mListID = value; }
		}

		public override object Value
		{
			// Returns -1 for null, empty or confidential values. A value with commas, such as
			// "3,7", is returned as stored, and "12" parses to 12. A non-numeric value such as
			// "abc" clears the stored value and yields -1.
			get
			{
                if (mValue == null || mValue.ToString() == string.Empty || mIsConfidential)
                    return -1;

                if (mValue.ToString().Split(',').Length > 1)
                    return mValue;

                try
                {
                    return int.Parse(mValue.ToString());
                }
                catch (FormatException)
                {
                    mValue = null;
                    return -1;
                }
			}
			set
			{
                // Values are compared by their text form, so null and an empty string count as
                // equal, and setting the int 5 over a stored "5" raises no change.
                string newValue = string.Empty;
                string currentValue = string.Empty;

                if (value != null)
                    newValue = value.ToString();
                if (mValue != null)
                    currentValue = mValue.ToString();

                if (newValue != currentValue)
                {
                    if (value == null)
                    {
                        mValue = null;
                        PropertyHasChanged("Value");
                    }
                    else
                    {
                        mValue = value;
                        PropertyHasChanged("Value");
                    }
                }
			}
		}

		public override object FriendlyValue
		{
			get
			{
                if (mIsConfidential)
                    return null;
				return mFriendlyValue;
			}
		}

		public override string GetXml()
		{
			var xmlWriterSettings  = new System.Xml.XmlWriterSettings ();
			xmlWriterSettings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment ;
			string xmlns = "http://www.oblavo.com/Bacchus/OccurrenceFields";

			System.Text.StringBuilder sb = new System.Text.StringBuilder (); 
			System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(sb,xmlWriterSettings);

			xmlWriter.WriteStartElement(Name.Trim(), xmlns);
			xmlWriter.WriteAttributeString("xmlns","xsi",null,"http://www.w3.org/2001/XMLSchema-instance");
			xmlWriter.WriteElementString("DataType", mDataType);
			xmlWriter.WriteStartElement("Value");
			// Writes the stored mValue rather than the Value getter's result, so the -1
			// substitution and confidential masking do not apply here. A null value becomes an
			// empty element marked xsi:nil="true".
			if (mValue == null)
				xmlWriter.WriteAttributeString("nil","http://www.w3.org/2001/XMLSchema-instance","true");
			else
				xmlWriter.WriteValue(mValue.ToString());
			xmlWriter.WriteEndElement();
			xmlWriter.WriteElementString("Archived", "false");
			xmlWriter.WriteEndElement();
			xmlWriter.Flush();
			xmlWriter.Close();

			return sb.ToString();
		}
    }
}
