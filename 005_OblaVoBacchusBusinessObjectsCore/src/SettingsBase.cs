using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Csla;
using Csla.Data;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Base setting class that contains common settings to Identity and Application settings.
    /// </summary>
    [Serializable]
    public class SettingsBase<T> : BacchusBusinessBase<T>, ISettingsBase
        where T : SettingsBase<T>
    {
        /// <summary>
        /// Default look-ahead is 7 days.
        /// </summary>
        private const int Default_MetricLookAhead = 7;
        protected int mMetricLookAhead = Default_MetricLookAhead;

        #region Protected Methods to Implement in Specialized Classes

        /// <summary>
        /// This function can be overridden in the specialized class to serialize the object's properties.
        /// </summary>
        protected virtual void DoSerializeSettings(XmlTextWriter writer)
        {
            // The element name must equal the field name. Deserialization finds the field by
            // element name, so renaming mMetricLookAhead would stop stored values from loading.
            writer.WriteStartElement("mMetricLookAhead");
            writer.WriteAttributeString("Val", Convert.ToString(mMetricLookAhead));
            writer.WriteEndElement();
        }

        /// <summary>
        /// This function can be overridden in the specialized class to de-serialize the object's properties.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="reader"></param>
        protected virtual void DoDeserializeSettings(string settings, XmlTextReader reader)
        {
            // Matches the node name to a non-public instance field, ignoring case. Private fields
            // declared in a base class are not returned for a derived runtime type, so serialized
            // fields must be protected or declared on that type. Nodes without a matching field
            // change nothing.
            FieldInfo fieldInfo = GetType().GetField(reader.Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase);
            if (fieldInfo != null)
            {
                // An ArrayList element holds child elements, each carrying an integer in its first
                // attribute. Reading stops at the node that repeats the list element's name, its
                // end tag.
                if (fieldInfo.FieldType == typeof(ArrayList))
                {
                    ArrayList value = new ArrayList();
                    string elementName = reader.Name;

                    // An empty list element gives an empty list, not null.
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.Name != elementName)
                        {
                            reader.MoveToNextAttribute();
                            reader.ReadAttributeValue();
                            // A non-numeric attribute value throws FormatException.
                            int id = Convert.ToInt32(reader.Value);
                            value.Add(id);
                            reader.Read();
                        }
                    }

                    fieldInfo.SetValue(this, value);
                }
                else if (reader.MoveToNextAttribute())
                {
                    reader.ReadAttributeValue();
                    if (fieldInfo != null)
                    {
                        if (fieldInfo.FieldType == typeof(int))
                        {
                            int value = Convert.ToInt32(reader.Value);
                            fieldInfo.SetValue(this, value);
                        }
                        else if (fieldInfo.FieldType == typeof(bool))
                        {
                            bool value = Convert.ToBoolean(reader.Value);
                            fieldInfo.SetValue(this, value);
                        }
                        else if (fieldInfo.FieldType == typeof(string))
                        {
                            string value = reader.Value;
                            fieldInfo.SetValue(this, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function can be overridden in the specialized class to reset the object's properties to their defaults.
        /// </summary>
        protected virtual void DoResetToDefaults()
        {
            // Overrides must call this base method, or MetricLookAhead keeps its current value.
            mMetricLookAhead = Default_MetricLookAhead;
        }

        #endregion

        #region Serialization and De-serialization

        #region Serialization

        /// <summary>
        /// Performs base serialization specific to the base setting class.
        /// </summary>
        /// <returns>Serialization results</returns>
        private string SerializeSettings()
        {
            byte[] result;
            using (var ms = new MemoryStream())
            using (var writer = new XmlTextWriter(ms, null))
            {
                try
                {
                    writer.WriteStartDocument(false);
                    writer.WriteStartElement("Settings");

                    // Call specific IDentity or Application serialization
                    DoSerializeSettings(writer);

                    writer.WriteEndElement();
                }
                finally
                {
                    // Closing flushes buffered output. ToArray must come afterwards or the bytes
                    // are incomplete, and MemoryStream.ToArray still works after close.
                    writer.Close();
                }
                result = ms.ToArray();
            }
            return Encoding.UTF8.GetString(result);
        }

        #endregion

        #region De-serialization

        /// <summary>
        /// Performs base de-serialization specific to the base setting class.
        /// </summary>
        /// <returns>De-serialization result</returns>
        private void DeSerializeSettings(string settings)
        {
            var bytes = Encoding.UTF8.GetBytes(settings);
            using (var ms = new MemoryStream(bytes))
            using (var reader = new XmlTextReader(ms))
            {
                // No resolver, so stored text cannot make the reader load external DTDs or
                // entities.
                reader.XmlResolver = null;
                // The first Read consumes the XML declaration. The loop then visits every node,
                // including the Settings root, end elements and whitespace.
                reader.Read();
                while (reader.Read())
                {
                    // Call specific IDentity or Application de-serialization
                    DoDeserializeSettings(settings, reader);
                }
            }
        }


        #endregion

        #endregion

        #region Default Properties Accessors

        /// <summary>
        /// Gets or sets the number of days looked ahead for scheduled metrics.
        /// </summary>
        public int MetricLookAhead
        {
            get
            {
                return mMetricLookAhead;
            }
            set
            {
                mMetricLookAhead = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of id search folders.
        /// </summary>
        public virtual ArrayList SearchFoldersIDList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the list of my folders IDs.
        /// </summary>
        public virtual ArrayList MyFoldersIDList
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Reset the Setting to there default values
        /// </summary>
        public void ResetToDefaults()
        {
            DoResetToDefaults();
        }

        #region Fetching and Saving

        /// <summary>
        /// Reloads from the database by the current ID, discarding unsaved values.
        /// </summary>
        protected override void ReFetch()
        {
            Fetch(ID);
        }

        /// <summary>
        /// Fetches the object from already open datareader.
        /// </summary>
        /// <param name="reader">The reader whos contents to fetch.</param>
        /// <param name="textBased">If true, read as text based strings, otherwise read as integers. </param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                DeSerializeSettings(reader.GetString("Settings"));
                // Copies up to 8 bytes of the Version column into the existing VersionString
                // buffer, which must be at least 8 bytes long.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            }
            else
            {
                // Ordinal mode expects Settings at column 0 and Version at column 1.
                DeSerializeSettings(reader.GetString(0));
                reader.GetBytes(1, 0, this.VersionString, 0, 8);
            }

            // Marked old so the next save updates the row instead of inserting one.
            MarkOld();
        }

        /// <summary>
        /// Fetch the setting object from the database.
        /// </summary>
        /// <param name="fetchID"></param>
        protected override void Fetch(int fetchID)
        {
            // The ID is set before querying, so a person with no stored row still gets an object
            // carrying this ID.
            SetID(fetchID);

            var idParam = ConnectionFactory.GetParameter("PersonID", fetchID, -1, "Sql");

            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSProcName, idParam, ConnectionID)))
            {
                if (reader.Read())
                {
                    Fetch(reader, true);
                    return;
                }
            }
            // No stored row: the defaults stay, and marking the object new makes the next save
            // insert.
            MarkNew();
        }


        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters. Inserts and updates send PersonID and the freshly
            // serialized XML.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameters = new Collection<IDataParameter>();

            parameters.Add(ConnectionFactory.GetParameter("PersonID", ID, -1, "Sql"));
            parameters.Add(ConnectionFactory.GetParameter("Settings", SerializeSettings(), null, "Sql"));

            return parameters;
        }

        #endregion

        /// <summary>
        /// The setters shown here never mark the object changed. Reporting dirty at all times means
        /// every save writes the settings.
        /// </summary>
        public override bool IsThisDirty
        {
            get { return true; }
        }

        public override bool IsDirty
        {
            get { return true; }
        }
    }
}
