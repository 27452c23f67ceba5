/*
 * Holds per-module list and search settings: display flags, keyword search options, folder ID
 * lists, a most-recently-used list, and a last view and last search condition for each register.
 * DoSerializeSettings writes one XML element per setting, with the value in an attribute, and
 * always stamps mSettingsVersion as 1. DoDeserializeSettings reads the same elements back, then
 * branches on that version. Documents without a version go through DeserializeUnVersionedSettings,
 * and the rest go through the overridable DeserializeVersionedSettings. LastRegister selects which
 * entry of the two per-register dictionaries the LastView and LastSearchCondition properties
 * return.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using Csla;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    public class ModuleSettingsBase<T> : SettingsBase<T>, IGenericModuleSettings
            where T : ModuleSettingsBase<T>  
    {
        private const bool Default_KeywordSearch = true;
        protected bool mKeywordSearch = Default_KeywordSearch;

        /// <summary>
        /// Starts empty here, but the constructor overwrites it with DefaultKeywordSearchFields.
        /// </summary>
        protected string mKeywordSearchFields = String.Empty;

        private const bool Default_ShowMRU = true;
        protected bool mShowMRU = Default_ShowMRU;
        private const bool Default_ShowSearchFolders = true;
        protected bool mShowSearchFolders = Default_ShowSearchFolders;
        private const bool Default_ShowMyFolders = true;
        protected bool mShowMyFolders = Default_ShowMyFolders;

        /// <summary>
        /// These lists hold int folder IDs; serialization casts each item to int, so any other item
        /// type throws InvalidCastException when saving.
        /// </summary>
        protected ArrayList mSearchFoldersIDList = new ArrayList();
        protected ArrayList mMyFoldersIDList = new ArrayList();

        private const bool Default_ShowNew = true;
        protected bool mShowNew = Default_ShowNew;

        protected Condition mLastSearchCondition;
        protected ArrayList mLastView = new ArrayList();
        /// <summary>
        /// Holds MRUItem objects; both serialization and loading treat every item as that type.
        /// </summary>
        protected ArrayList mMRUList = new ArrayList();
        /// <summary>
        /// Both dictionaries are keyed by register number, an int from ListSearchRegister, so each
        /// register keeps its own view and condition. mLastRegister picks the key that the LastView
        /// and LastSearchCondition getters read.
        /// </summary>
        protected Dictionary<int, ArrayList> mLastViews = new Dictionary<int, ArrayList>();
        protected Dictionary<int, Condition> mLastSearchConditions = new Dictionary<int, Condition>();

        protected int mLastRegister = (int)ListSearchRegister.MainGrid;

        /// <summary>
        /// Read from the document on load; a document without this element leaves it 0, which
        /// selects the unversioned loading path.
        /// </summary>
        protected int mSettingsVersion;

        public ModuleSettingsBase()
        {
            // DefaultKeywordSearchFields is virtual, so a derived override runs here before the
            // derived constructor's body and must not depend on state that body sets.
            mKeywordSearchFields = DefaultKeywordSearchFields;
        }

        public ArrayList MRUList
        {
            get { return mMRUList; }
            set { mMRUList = value; }
        }

        public bool KeywordSearch
        {
            get { return mKeywordSearch; }
            set
            {
                mKeywordSearch = value;
                // In this class only KeywordSearch reports its change through PropertyHasChanged;
                // the other setters just store the value.
                PropertyHasChanged(nameof(KeywordSearch));
            }            
        }

        public string KeywordSearchFields
        {
            get { return mKeywordSearchFields; }
            set
            {
                mKeywordSearchFields = value;
            }            
        }        

        public bool ShowMRU
        {
            get { return mShowMRU; }
            set { mShowMRU = value; }
        }

        public bool ShowSearchFolders
        {
            get { return mShowSearchFolders; }
            set { mShowSearchFolders = value; }
        }

        public bool ShowMyFolders
        {
            get { return mShowMyFolders; }
            set { mShowMyFolders = value; }
        }

        public override ArrayList SearchFoldersIDList
        {
            get { return mSearchFoldersIDList; }
            set { mSearchFoldersIDList = value; }
        }

        public override ArrayList MyFoldersIDList
        {
            get { return mMyFoldersIDList; }
            set { mMyFoldersIDList = value; }
        }


        public bool ShowNew
        {
            get { return mShowNew; }
            set { mShowNew = value; }
        }

        public ArrayList LastView
        {
            get
            {
                // When the current register has no stored view, a new empty list is returned but
                // not added to mLastViews, so items put into it are not kept; AddLastView stores
                // one.
                if (mLastViews.TryGetValue(mLastRegister, out var view))
                    return view;
                return new ArrayList();
            }
        }

        public Condition LastSearchCondition
        {
            get
            {
                if (mLastSearchConditions.TryGetValue(mLastRegister, out var condition))
                    return condition;
                // Likewise an empty SimpleCondition is returned, not stored, when the current
                // register has no saved condition.
                return new SimpleCondition();
            }            
        }

        public int LastRegister
        {
            get { return mLastRegister; }
            set { mLastRegister = value; }
        }

        public Dictionary<int, Condition> LastSearchConditions =>  mLastSearchConditions;

        public Dictionary<int, ArrayList> LastViews => mLastViews;

        /// <summary>
        /// Adds or replaces the view for a register key, so a second call with the same key
        /// overwrites the first and each key keeps at most one view.
        /// </summary>
        public void AddLastView(int key, ArrayList view)
        {
            if (mLastViews.TryGetValue(key, out var existingView))
                mLastViews[key] = view;
            else
                mLastViews.Add(key, view);
        }

        public void AddLastSearchCondition(int key, Condition condition)
        {
            if (mLastSearchConditions.TryGetValue(key, out var existingCondition))
                mLastSearchConditions[key] = condition;
            else
                mLastSearchConditions.Add(key, condition);
        }

        /// <summary>
        /// Stores both under the same key so a register's view and condition stay paired.
        /// </summary>
        public void AddLastViewAndSearchCondition(int key, ArrayList view, Condition condition)
        {
            AddLastView(key, view);
            AddLastSearchCondition(key, condition);
        }

        /// <summary>
        /// Used by the constructor and by ShouldSerializeKeywordSearchFields as the baseline value;
        /// derived classes override it to supply their own field list.
        /// </summary>
        public virtual string DefaultKeywordSearchFields
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The fields are written only when they differ from the default. On load they are read
        /// back when present; otherwise they stay at the value the constructor set.
        /// </summary>
        protected bool ShouldSerializeKeywordSearchFields()
        {
            return !mKeywordSearchFields.Equals(DefaultKeywordSearchFields);
        }

        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            // The base class writes first, so its elements come before this class's elements in
            // the output.
            base.DoSerializeSettings(writer);

            writer.WriteStartElement("mKeywordSearch");
            // Convert.ToString on a bool gives "True" or "False", which Convert.ToBoolean parses
            // back when loading.
            writer.WriteAttributeString("Val", Convert.ToString(KeywordSearch));
            writer.WriteEndElement();

            if (ShouldSerializeKeywordSearchFields())
            {
                writer.WriteStartElement("mKeywordSearchFields");
                writer.WriteAttributeString("Val", KeywordSearchFields);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("mShowMRU");
            writer.WriteAttributeString("Val", Convert.ToString(ShowMRU));
            writer.WriteEndElement();

            writer.WriteStartElement("mShowSearchFolders");
            writer.WriteAttributeString("Val", Convert.ToString(ShowSearchFolders));
            writer.WriteEndElement();

            writer.WriteStartElement("mShowMyFolders");
            writer.WriteAttributeString("Val", Convert.ToString(ShowMyFolders));
            writer.WriteEndElement();

            writer.WriteStartElement("mShowNew");
            writer.WriteAttributeString("Val", Convert.ToString(ShowNew));
            writer.WriteEndElement();

            // SearchFoldersIDList
            writer.WriteStartElement("mSearchFoldersIDList");
            // The foreach casts each item to int; an ID of 42 is written as a SearchFolder element
            // whose ID attribute is "42".
            foreach (int id in mSearchFoldersIDList)
            {
                writer.WriteStartElement("SearchFolder");
                writer.WriteAttributeString("ID", Convert.ToString(id));
                writer.WriteEndElement();
            }
            writer.WriteEndElement(); // mSearchFoldersIDList

            // MyFoldersIDList
            writer.WriteStartElement("mMyFoldersIDList");
            foreach (int id in mMyFoldersIDList)
            {
                writer.WriteStartElement("MyFolder");
                writer.WriteAttributeString("ID", Convert.ToString(id));
                writer.WriteEndElement();
            }
            writer.WriteEndElement(); // mMyFoldersIDList

            // Each register becomes a DictionaryEntry element with the register number in Key and
            // one LastViewItem child per view item; the foreach requires every view item to be a
            // string.
            writer.WriteStartElement("mLastViews");
            foreach (var keyVal in mLastViews)
            {
                writer.WriteStartElement("DictionaryEntry");
                writer.WriteAttributeString("Key", keyVal.Key.ToString());
                foreach (string lastViewItem in keyVal.Value)
                {
                    writer.WriteStartElement("LastViewItem");
                    writer.WriteAttributeString("Val", lastViewItem);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("mLastSearchConditions");
            foreach (var keyVal in mLastSearchConditions)
            {
                writer.WriteStartElement("DictionaryEntry");
                writer.WriteAttributeString("Key", keyVal.Key.ToString());
                // The condition is turned into a string by ConditionUtils and kept in an
                // attribute, and DeserializeCondition turns it back when loading.
                writer.WriteAttributeString("Val", ConditionUtils.SerializeCondition(keyVal.Value));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("mMRUList");
            // Each MRUItem's Description and Key are written as attributes; loading reads both and
            // rebuilds the item, parsing Key as an int.
            foreach (MRUItem mruItem in mMRUList)
            {
                writer.WriteStartElement("MRUItem");
                writer.WriteAttributeString("Description", mruItem.Description);
                writer.WriteAttributeString("Key", Convert.ToString(mruItem.Key));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();


            // The last Register
            writer.WriteStartElement("mLastRegister");
            // Stored under a Key attribute rather than Val, and read back under that same name.
            writer.WriteAttributeString("Key", mLastRegister.ToString());
            writer.WriteEndElement();

            // THe settings version
            writer.WriteStartElement("mSettingsVersion");
            // The version written is always 1, so anything saved by this method later loads
            // through DeserializeVersionedSettings.
            writer.WriteAttributeString("Val", "1");
            writer.WriteEndElement();
        }

        protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
        {
            XDocument doc = XDocument.Load(reader);
            var elements = doc.Root.Elements();

            // AssignValue yields 0 or false when an element or attribute is missing, not the
            // field's declared default. For example, a document without mShowMRU loads ShowMRU as
            // false even though Default_ShowMRU is true.
            mMetricLookAhead = AssignValue<int>(elements, "mMetricLookAhead", "Val");
            mSettingsVersion = AssignValue<int>(elements, "mSettingsVersion", "Val");
            mLastRegister     = AssignValue<int>(elements, "mLastRegister", "Key");
            mShowMRU          = AssignValue<bool>(elements, "mShowMRU", "Val");
            mShowSearchFolders = AssignValue<bool>(elements, "mShowSearchFolders", "Val");
            mShowMyFolders = AssignValue<bool>(elements, "mShowMyFolders", "Val");
            mKeywordSearch    = AssignValue<bool>(elements, "mKeywordSearch", "Val");
            // This value is read separately so that a missing element keeps the constructor's
            // default instead of becoming empty. That matches ShouldSerializeKeywordSearchFields,
            // which omits the element when the value equals the default.
            var keywordSearchFieldsAttribute = elements.SingleOrDefault(el => el.Name == "mKeywordSearchFields")?.Attribute("Val");
            if (keywordSearchFieldsAttribute != null)
                mKeywordSearchFields = keywordSearchFieldsAttribute.Value;
            mShowNew          = AssignValue<bool>(elements, "mShowNew", "Val");

            // SingleOrDefault throws if the name appears more than once and returns null if it is
            // absent. Elements() is called directly on the result, so mMRUList and both
            // folder-list elements are required in the document.
            var mruElement = elements.SingleOrDefault(el => el.Name == "mMRUList");
            // A new list replaces the old one rather than being added to.
            MRUList = new ArrayList();
            foreach (XElement element in mruElement.Elements())
            {
                string description = element.Attributes().Single(att => att.Name == "Description").Value;
                // Convert.ToInt32 throws FormatException if the Key text is not a number.
                string key         = element.Attributes().Single(att => att.Name == "Key").Value;
                // Items are appended, so they come back in the order they were written.
                MRUList.Add(new MRUItem(description, Convert.ToInt32(key)));
            }

            var searchFoldersIDList = elements.SingleOrDefault(el => el.Name == "mSearchFoldersIDList");
            SearchFoldersIDList = new ArrayList();
            foreach (XElement element in searchFoldersIDList.Elements())
            {
                string val = element.Attributes().Single(att => att.Name == "ID").Value;
                // Items are appended to fresh lists, so loading into an object that already holds
                // IDs does not keep the old ones.
                SearchFoldersIDList .Add(Convert.ToInt32(val));
            }

            var myFoldersIDList = elements.SingleOrDefault(el => el.Name == "mMyFoldersIDList");
            MyFoldersIDList = new ArrayList();
            foreach (XElement element in myFoldersIDList.Elements())
            {
                string val = element.Attributes().Single(att => att.Name == "ID").Value;
                MyFoldersIDList.Add(Convert.ToInt32(val));
            }

            // Version 0 comes from a document with no mSettingsVersion element, since
            // DoSerializeSettings always writes 1.
            if (mSettingsVersion < 1)
            {
                DeserializeUnVersionedSettings(doc);
            }
            else
            {
                DeserializeVersionedSettings(doc);
            }
        }

        /// <summary>
        /// Loads the per-register views and conditions in the layout DoSerializeSettings writes; it
        /// is virtual, so a derived class can override it to read more elements.
        /// </summary>
        protected virtual void DeserializeVersionedSettings(XDocument document)
        {
            var elements = document.Root.Elements();

            var lastViewElement = elements.SingleOrDefault(el => el.Name == "mLastViews");
            // Unlike the lists above, mLastViews is not recreated, and entries whose register key
            // is already in the dictionary are skipped, so values already in memory win over the
            // document's.
            foreach (XElement viewElement in lastViewElement.Elements())
            {
                string keyStr = viewElement.Attributes().Single(att => att.Name == "Key").Value;
                ArrayList view = new ArrayList();
                foreach (XElement itemElement in viewElement.Elements())
                {
                    var val = itemElement.Attributes().Single(att => att.Name == "Val").Value;
                    view.Add(val);
                }

                // For example, if key 3 is already present and the document has a DictionaryEntry
                // with Key 3, the loaded view for 3 is dropped.
                if (!mLastViews.Keys.Contains(Convert.ToInt32(keyStr)))
                    mLastViews.Add(Convert.ToInt32(keyStr), view);
            }


            var lastSearchConditionsElement = elements.SingleOrDefault(el => el.Name == "mLastSearchConditions");
            foreach (XElement searchElement in lastSearchConditionsElement.Elements())
            {
                string keyStr = searchElement.Attributes().Single(att => att.Name == "Key").Value;
                string valueStr = searchElement.Attributes().Single(att => att.Name == "Val").Value;

                // Conditions follow the same rule: an existing key keeps its condition, and the
                // stored string is not deserialized.
                if (!mLastSearchConditions.Keys.Contains(Convert.ToInt32(keyStr)))
                {
                    mLastSearchConditions.Add(Convert.ToInt32(keyStr),
                        ConditionUtils.DeserializeCondition(valueStr));
                }
            }
        }

        private void DeserializeUnVersionedSettings(XDocument document)
        {
            var elements = document.Root.Elements();

            // Pre Version 1 settings had last views and last conditions serialized differently
            ArrayList lastview = new ArrayList();
            // Older documents hold a single view in mLastView and a single condition in
            // mLastSearchCondition, and both are loaded under the MainGrid key.
            var lastViewElement = elements.SingleOrDefault(el => el.Name == "mLastView");
            foreach (XElement element in lastViewElement.Elements())
            {
                var val = element.Attributes().Single(att => att.Name == "Val").Value;
                lastview.Add(val);
            }
            mLastViews.Add((int)ListSearchRegister.MainGrid, lastview);

            var lastSearchConditionElement = elements.SingleOrDefault(el => el.Name == "mLastSearchCondition");
            var valueStr = lastSearchConditionElement.Attributes().Single(att => att.Name == "Val").Value;
            mLastSearchConditions.Add((int)ListSearchRegister.MainGrid, 
                ConditionUtils.DeserializeCondition(valueStr));

            mLastViews.Clear();
            mLastSearchConditions.Clear();
            // The register value read earlier from mLastRegister is replaced by MainGrid.
            mLastRegister = (int)ListSearchRegister.MainGrid;
        }

        /// <summary>
        /// Resets the display flags to their constants and empties the folder ID lists. The keyword
        /// field list, the MRU list and the per-register views and conditions are left as they are.
        /// </summary>
        protected override void DoResetToDefaults()
        {
            base.DoResetToDefaults();
            KeywordSearch       = Default_KeywordSearch;
            ShowMRU             = Default_ShowMRU;
            ShowSearchFolders   = Default_ShowSearchFolders;
            ShowMyFolders       = Default_ShowMyFolders;
            ShowNew             = Default_ShowNew ;
            // Clear empties the existing list objects, so any other reference to the same list,
            // such as one passed in through the setter, sees the change.
            SearchFoldersIDList.Clear();
            MyFoldersIDList.Clear();
        }

        /// <summary>
        /// Finds the single child element with the given name and converts its attribute for Int32
        /// and Boolean only. Other types, a missing element or a missing attribute all give
        /// default(TType), and more than one matching element makes SingleOrDefault throw.
        /// </summary>
        private static TType AssignValue<TType>(IEnumerable<XElement> elements, string elementName, string attributeName)
        {
            object ret = null;
            var el = elements.SingleOrDefault(e => e.Name == elementName);
            if (el != null)
            {
                var att = el.Attributes().SingleOrDefault(a => a.Name == attributeName);
                if (att != null)
                {
                    // For example, AssignValue<int> on an attribute of "7" returns 7, while
                    // non-numeric text throws FormatException.
                    switch (typeof(TType).Name)
                    {
                        case "Int32":
                            ret = Convert.ToInt32(att.Value);
                            break;

                        case "Boolean":
                            ret = Convert.ToBoolean(att.Value);
                            break;

                        default:
                            //Ignore for now
                            break;
                    }
                }
            }

            // ret stays null for unsupported types, so default(TType) is returned instead of
            // attempting a cast.
            return ret == null ? default(TType) : (TType)ret;
        }
    }
}
