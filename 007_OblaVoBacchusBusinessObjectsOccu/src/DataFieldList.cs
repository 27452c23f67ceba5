/*
 * Keeps an occurrence's data fields as a CSLA list, with a hash table keyed by name for lookup.
 * GetXml joins each field's XML fragment. FromXml clears the list and walks such fragments with a
 * forward-only reader, gathering name, data type and value, and creates the field when its element
 * closes. The InsertItem and ClearItems overrides keep the hash table in step, so the Clear at the
 * start of FromXml empties both.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    [Register("___ALL_EVENTS___")]
    public class DataFieldList : BacchusBusinessListBase<DataFieldList, BaseDataField>
    {
        /// <summary>
        /// Maps field name to field. It is filled only through InsertItem, so two fields with the
        /// same name make Hashtable.Add throw.
        /// </summary>
        readonly Hashtable mListHashTable;

        public DataFieldList()
        {
            mDisableAutoSubscribe = true;
            mListHashTable = new Hashtable();
        }

        /// <summary>
        /// The result has no root element; FromXml also accepts the fragments wrapped in a
        /// DataFields element.
        /// </summary>
        public string GetXml()
        {
            StringBuilder xml = new StringBuilder();

            foreach (IDataField df in this)
            {
                xml.Append(df.GetXml());
            }
            return xml.ToString();
        }

        public void FromXml(string xml)
        {
            Clear();
            // Empty text leaves the list cleared and empty.
            if (xml != string.Empty)
            {
                StringReader stringReader = new StringReader(xml);
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xmlReader = XmlReader.Create(stringReader, settings);
                // Hold the parts of the field being read until its end element is reached.
                string dfName = String.Empty;
                string dfDataType = string.Empty;
                Object dfValue = null;
                bool dfIsArchived = false;

                while (xmlReader.Read())
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (xmlReader.Name)
                            {
                                case "DataType":
                                    // Each child handler reads its text node and then its end
                                    // element, so the outer loop only sees the end elements of
                                    // field elements and of DataFields.
                                    xmlReader.Read();
                                    dfDataType = xmlReader.Value;
                                    xmlReader.Read();
                                    break;

                                case "Value":
                                    // A self-closing Value, as GetXml writes for nil, and an empty
                                    // Value pair both become empty text.
                                    if (xmlReader.IsEmptyElement)
                                    {
                                        dfValue = string.Empty;
                                        break;
                                    }
                                    xmlReader.Read();
                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        dfValue = string.Empty;
                                        break;
                                    }
                                    // The reader turns line breaks into "\n"; they are changed
                                    // back to the platform newline so multiline text round-trips.
                                    dfValue = xmlReader.Value.Replace("\n", Environment.NewLine);
                                    xmlReader.Read();
                                    break;

                                case "Archived":
                                    xmlReader.Read();
                                    dfIsArchived = bool.Parse(xmlReader.Value);
                                    xmlReader.Read();
                                    break;

                                default:
                                    // Any other element name is taken as the field name, except
                                    // the DataFields wrapper.
                                    if (xmlReader.Name.CompareTo("DataFields") != 0)
                                    {
                                        dfName = xmlReader.Name;
                                        break;
                                    }
                                    break;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            // While the Archived flag last read is true, end elements create no
                            // field.
                            if (dfIsArchived)
                            {
                                break;
                            }

                            // The closing DataFields tag ends the parse, even if more input
                            // follows.
                            if (xmlReader.Name.CompareTo("DataFields") == 0)
                            {
                                xmlReader.Close();
                                return;
                            }
                            BaseDataField df = DataFieldFactory.GetDataField(dfName, dfDataType, dfValue);

                            // A list-reference value that parses as an integer is stored as an
                            // int, and ListID is then set to -1.
                            if (dfDataType == "list-reference")
                            {
                                SetupListReference(dfValue, df);
                                ((ReferenceListDataField)df).ListID = -1;
                            }
                            df.SetOld();

                            // A field already present by CSLA equality is not added again.
                            if (!Contains(df))
                                Add(df);

                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Text that is not an integer leaves the value unchanged; for example, "42" becomes the
        /// int 42.
        /// </summary>
        private static void SetupListReference(object value, IDataField theDataField)
        {
            int theTemplateID;
            bool parseSuccessful = int.TryParse(value.ToString(), out theTemplateID);

            if (parseSuccessful)
            {
                theDataField.Value = theTemplateID;
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public BaseDataField GetDataFieldByName(string fieldName)
        {
            if (mListHashTable.ContainsKey(fieldName))
            {
                return (BaseDataField)mListHashTable[fieldName];
            }
            return null;
        }

        protected override void InsertItem(int index, BaseDataField item)
        {
            base.InsertItem(index, item);
            mListHashTable.Add(item.Name, item);
        }

        protected override void ClearItems()
        {
            // Both stores are cleared together, so the lookup never returns a field that has left
            // the list.
            mListHashTable.Clear();
            base.ClearItems();
        }

        /// <summary>
        /// Linear scan for the list's own field with the same name as the given object; null when
        /// there is none.
        /// </summary>
        protected override BaseDataField GetListObject(BaseDataField busObj)
        {
            foreach (BaseDataField df in this)
            {
                if (df.Name == busObj.Name)
                {
                    return df;
                }
            }
            return null;
        }
    }
}
