using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base setting class that contains common settings to Identity and Application settings.
    /// The settings are stored as one XML text per person (the object's ID), each element named
    /// after the field it holds.
    /// </summary>
    [Serializable]
    public class SettingsBase : BacchusBusinessBase2, ISettingsBase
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
            // The element name must equal the field name: deserialization finds the field by it.
            writer.WriteStartElement("mMetricLookAhead");
            writer.WriteAttributeString("Val", Convert.ToString(mMetricLookAhead));
            writer.WriteEndElement();
        }

        /// <summary>
        /// This function can be overridden in the specialized class to de-serialize the object's properties.
        /// It sets the non-public field named like the current element (int, bool, string, or an
        /// ArrayList of integer IDs held by its child elements).
        /// </summary>
        protected virtual void DoDeserializeSettings(string settings, XmlTextReader reader)
        {
            FieldInfo fieldInfo = GetType().GetField(reader.Name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase);
            if (fieldInfo != null)
            {
                if (fieldInfo.FieldType == typeof(ArrayList))
                {
                    ArrayList value = new ArrayList();
                    string elementName = reader.Name;

                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();
                        while (reader.Name != elementName)
                        {
                            reader.MoveToNextAttribute();
                            reader.ReadAttributeValue();
                            value.Add(Convert.ToInt32(reader.Value));
                            reader.Read();
                        }
                    }

                    fieldInfo.SetValue(this, value);
                }
                else if (reader.MoveToNextAttribute())
                {
                    reader.ReadAttributeValue();
                    if (fieldInfo.FieldType == typeof(int))
                    {
                        fieldInfo.SetValue(this, Convert.ToInt32(reader.Value));
                    }
                    else if (fieldInfo.FieldType == typeof(bool))
                    {
                        fieldInfo.SetValue(this, Convert.ToBoolean(reader.Value));
                    }
                    else if (fieldInfo.FieldType == typeof(string))
                    {
                        fieldInfo.SetValue(this, reader.Value);
                    }
                }
            }
        }

        /// <summary>
        /// This function can be overridden in the specialized class to reset the object's properties to their defaults.
        /// </summary>
        protected virtual void DoResetToDefaults()
        {
            mMetricLookAhead = Default_MetricLookAhead;
        }

        /// <summary>
        /// The Int32 or Boolean value of the attribute of the named element; a missing element or
        /// attribute, or any other type, gives default(TType).
        /// </summary>
        protected static TType AssignValue<TType>(IEnumerable<XElement> elements, string elementName, string attributeName)
        {
            object ret = null;
            var el = elements.SingleOrDefault(e => e.Name == elementName);
            if (el != null)
            {
                var att = el.Attributes().SingleOrDefault(a => a.Name == attributeName);
                if (att != null)
                {
                    switch (typeof(TType).Name)
                    {
                        case "Int32":
                            ret = Convert.ToInt32(att.Value);
                            break;

                        case "Boolean":
                            ret = Convert.ToBoolean(att.Value);
                            break;
                    }
                }
            }

            return ret == null ? default(TType) : (TType)ret;
        }

        #endregion

        #region Serialization and De-serialization

        private string SerializeSettings()
        {
            byte[] result;
            using (MemoryStream ms = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(ms, null);
                try
                {
                    writer.WriteStartDocument(false);
                    writer.WriteStartElement("Settings");

                    DoSerializeSettings(writer);

                    writer.WriteEndElement();
                }
                finally
                {
                    writer.Close();
                }
                result = ms.ToArray();
            }
            return Encoding.UTF8.GetString(result);
        }

        private void DeSerializeSettings(string settings)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(settings)))
            using (XmlTextReader reader = new XmlTextReader(ms))
            {
                reader.XmlResolver = null;
                // The first Read consumes the XML declaration; every later node is offered to the
                // settings class.
                reader.Read();
                while (reader.Read())
                {
                    DoDeserializeSettings(settings, reader);
                }
            }
        }

        /// <summary>
        /// Updates the settings from the given XML text.
        /// </summary>
        public virtual void UpdateSettings(string settings)
        {
            DeSerializeSettings(settings);
        }

        /// <summary>
        /// Copies the settings of another settings object into this one.
        /// </summary>
        public virtual void MergeSettings(SettingsBase settings)
        {
            mMetricLookAhead = settings.mMetricLookAhead;
        }

        #endregion

        #region Default Properties Accessors

        public int MetricLookAhead
        {
            get { return mMetricLookAhead; }
            set { mMetricLookAhead = value; }
        }

        public virtual ArrayList SearchFoldersIDList
        {
            get;
            set;
        }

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

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                DeSerializeSettings(reader.GetString("Settings"));
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
            }
            else
            {
                DeSerializeSettings(reader.GetString(0));
                reader.GetBytes(1, 0, this.VersionString, 0, 8);
            }

            MarkOld();
        }

        /// <summary>
        /// The ID (the person's) is kept whether or not settings are stored; without a stored row
        /// the defaults stay and the object is new, so the next save inserts.
        /// </summary>
        protected override void Fetch(int fetchID)
        {
            SetID(fetchID);

            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, FetchSProcName, fetchID)))
                    {
                        if (reader.Read())
                        {
                            Fetch(reader, true);
                            return;
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            MarkNew();
        }

        protected override IDataParameter[] GetParametersCollection(bool updating)
        {
            ArrayList paramList = new ArrayList();
            paramList.Add(ConnectionFactory.GetParameter("@PersonID", ID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@Settings", SerializeSettings(), null, "Sql"));
            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

        #endregion

        /// <summary>
        /// The setters never mark the object changed, so it always counts as dirty and every save
        /// writes the settings.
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
