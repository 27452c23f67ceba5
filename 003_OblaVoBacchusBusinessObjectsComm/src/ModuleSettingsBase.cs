/// Project:		BusinessObjects.Common
/// File:			ModuleSettingsBase.cs
/// Description:	A base settings object class for BacchusModuleOverview derived forms

using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Filters.Conditions;



namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Summary description for ModuleSettingsBase.
	/// </summary>
	/// 
	[Serializable()]
	public abstract class ModuleSettingsBase : SettingsBase
	{
		#region Constants
		#region Default constants
		private const bool	Default_KeywordSearch				= true;
		private const bool	Default_ShowMRU						= true;
		private const bool	Default_ShowSearchFolders			= true;
		private const bool	Default_ShowMyFolders				= true;
        private const bool Default_ShowNew = true;
		#endregion
		#endregion

		protected OblaVo.Filters.Conditions.Condition	mLastSearchCondition;
        protected bool mKeywordSearch = Default_KeywordSearch;
		protected string	mKeywordSearchFields				= string.Empty;
        protected bool mShowMRU = Default_ShowMRU;
        protected bool mShowSearchFolders = Default_ShowSearchFolders;
        protected bool mShowMyFolders = Default_ShowMyFolders;
		protected System.Collections.ArrayList mSearchFoldersIDList = new System.Collections.ArrayList();
		protected System.Collections.ArrayList mMyFoldersIDList		= new System.Collections.ArrayList();
        protected bool mShowNew = Default_ShowNew;
		protected System.Collections.ArrayList mLastView					= new System.Collections.ArrayList();
		protected System.Collections.ArrayList mMRUList						= new System.Collections.ArrayList();
		protected Dictionary<int, System.Collections.ArrayList> mLastViews  = new Dictionary<int, System.Collections.ArrayList>();
		protected Dictionary<int, OblaVo.Filters.Conditions.Condition>
												mLastSearchConditions = new Dictionary<int, OblaVo.Filters.Conditions.Condition>();
		protected int		mLastRegister						= 1;
		protected int       mSettingsVersion                    = -1;

		/// <summary>
		/// constructor
		/// </summary>
		public ModuleSettingsBase()
		{
			// DefaultKeywordSearchFields is virtual, so a derived override runs here, before the
			// derived class's own constructor body. That override must not rely on fields the
			// derived constructor sets.
			mKeywordSearchFields		= DefaultKeywordSearchFields;
		}

		/// <summary>
		/// The setter swaps the list reference rather than copying items. MergeSettings uses it,
		/// which leaves two settings objects sharing one ArrayList.
		/// </summary>
		public System.Collections.ArrayList MRUList {get{return mMRUList;} set{mMRUList = value;}}

		/// <summary>
		/// KeywordSearch is the only module flag whose setter reports the change through
		/// MarkDirtyNotify. ShowMRU, ShowSearchFolders, ShowMyFolders and ShowNew only store the
		/// value.
		/// </summary>
		public bool KeywordSearch
        {
            get { return mKeywordSearch; }
            set
            {
                mKeywordSearch = value;
                MarkDirtyNotify("KeywordSearch", mKeywordSearch);
            }
        }

        public string KeywordSearchFields {get{return mKeywordSearchFields;} set{mKeywordSearchFields = value;}}
        public bool ShowMRU { get { return mShowMRU; } set { mShowMRU = value; } }
        public bool ShowSearchFolders { get { return mShowSearchFolders; } set { mShowSearchFolders = value; } }
        public bool ShowMyFolders { get { return mShowMyFolders; } set { mShowMyFolders = value; } }
        /// <summary>
        /// These override the list properties of SettingsBase. The setter replaces the reference,
        /// and DoResetToDefaults clears whichever list is current at that moment.
        /// </summary>
        public override System.Collections.ArrayList SearchFoldersIDList
        {
            get { return mSearchFoldersIDList; }
            set { mSearchFoldersIDList = value; }
        }

        public override System.Collections.ArrayList MyFoldersIDList
        {
            get { return mMyFoldersIDList; }
            set { mMyFoldersIDList = value; }
        }

        public bool ShowNew { get { return mShowNew; } set { mShowNew = value; } }

		/// <summary>
		/// Returns the stored list for the current LastRegister by reference, so edits to it
		/// persist. When that register has no entry, a new empty list is returned and nothing is
		/// stored. For example, with LastRegister 3 and no key 3, items added to the returned list
		/// are lost.
		/// </summary>
		public System.Collections.ArrayList LastView
		{ 
			get
			{
				ArrayList lastView;

				if(mLastViews.TryGetValue(mLastRegister, out lastView))
				{
					return lastView;
				}
				else
				{
					return new System.Collections.ArrayList();
				}
			}
		}

		/// <summary>
		/// Works like LastView, keyed by LastRegister. A register with no stored condition yields a
		/// new SimpleCondition that is not added to the dictionary.
		/// </summary>
		public OblaVo.Filters.Conditions.Condition LastSearchCondition
		{
			get
			{
				Condition lastSearchCondition;

				if(mLastSearchConditions.TryGetValue(mLastRegister, out lastSearchCondition))
				{
					return lastSearchCondition;
				}
				else
				{
					return new OblaVo.Filters.Conditions.SimpleCondition();
				}
			}
		}

		/// <summary>
		/// Changing LastRegister switches which entry LastView and LastSearchCondition return. It
		/// does not create an entry.
		/// </summary>
		public int LastRegister{get{return mLastRegister;} set{mLastRegister = value;}}
		
		/// <summary>
		/// Both properties expose the live dictionaries, so callers can add or remove entries
		/// without going through AddLastView or AddLastSearchCondition.
		/// </summary>
		public Dictionary<int, OblaVo.Filters.Conditions.Condition> LastSearchConditions{get{return mLastSearchConditions;}}
		public Dictionary<int, System.Collections.ArrayList> LastViews{get{return mLastViews;}}

		/// <summary>
		/// Stores view under key, replacing any earlier view for that key. For example, calling it
		/// twice with key 2 leaves only the second list. A null view is accepted and later
		/// serialized as an entry with no items.
		/// </summary>
		public void AddLastView(int key, ArrayList view)
		{
			ArrayList lastView;

			if(mLastViews.TryGetValue(key, out lastView))
			{
				mLastViews[key] = view;
			}
			else
			{
				mLastViews.Add(key, view);
			}
		}

		/// <summary>
		/// Stores condition under key with the same replace-or-add rule as AddLastView.
		/// </summary>
		public void AddLastSearchCondition(int key, 
			OblaVo.Filters.Conditions.Condition condition)
		{
			Condition lastSearchCondition;

			if(mLastSearchConditions.TryGetValue(key, out lastSearchCondition))
			{
				mLastSearchConditions[key] = condition;
			}
			else
			{
				mLastSearchConditions.Add(key, condition);
			}
		}

		/// <summary>
		/// Writes the view first, then the condition, under the same key, so one register ends up
		/// with both values.
		/// </summary>
		public void AddLastViewAndSearchCondition(int key, ArrayList view, 
			OblaVo.Filters.Conditions.Condition condition)
		{
			AddLastView(key, view);
			AddLastSearchCondition(key, condition);
		}

		/// <summary>
		/// The base returns an empty string. The value seeds KeywordSearchFields in the constructor
		/// and decides whether DoSerializeSettings writes that element at all.
		/// </summary>
		public virtual string DefaultKeywordSearchFields {get{return string.Empty;}}
		/// <summary>
		/// Keeps the default field list out of the XML; on load the field is then left at its
		/// default, since there is no element to read back.
		/// </summary>
		protected bool ShouldSerializeKeywordSearchFields()
		{
			return !mKeywordSearchFields.Equals(DefaultKeywordSearchFields);
		}

		/// <summary>
		/// Serialization override. Writes the object in XML format to the specified text writer
		/// </summary>
		/// <param name="writer">text writer to serialize to</param>
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			// The base elements are written first, so they come before the module elements under
			// the same root. DoDeserializeSettings reads the root's child elements by name.
			base.DoSerializeSettings(writer);

			// Convert.ToString on a bool writes True or False into the Val attribute. The same
			// pattern is used for each show flag below.
			writer.WriteStartElement("mKeywordSearch");
				writer.WriteAttributeString("Val", System.Convert.ToString(this.KeywordSearch));
			writer.WriteEndElement();

			// The element is written only when the field list differs from the default. On load, a
			// missing element leaves the field at the value the constructor set.
			if(ShouldSerializeKeywordSearchFields())
			{
				writer.WriteStartElement("mKeywordSearchFields");
					writer.WriteAttributeString("Val", this.KeywordSearchFields);
				writer.WriteEndElement();
			}

			writer.WriteStartElement("mShowMRU");
				writer.WriteAttributeString("Val", System.Convert.ToString(this.ShowMRU));
			writer.WriteEndElement();

			writer.WriteStartElement("mShowSearchFolders");
				writer.WriteAttributeString("Val", System.Convert.ToString(this.ShowSearchFolders));
			writer.WriteEndElement();

			writer.WriteStartElement("mShowMyFolders");
				writer.WriteAttributeString("Val", System.Convert.ToString(this.ShowMyFolders));
			writer.WriteEndElement();

			writer.WriteStartElement("mShowNew");
				writer.WriteAttributeString("Val", System.Convert.ToString(this.ShowNew));
			writer.WriteEndElement();

			// Each list item is cast to int inside the foreach. A non-int item makes serialization
			// throw InvalidCastException.
			writer.WriteStartElement("mSearchFoldersIDList");
			foreach(int searchFolderID in this.mSearchFoldersIDList)
			{
				writer.WriteStartElement("SearchFolder");
					writer.WriteAttributeString("ID", System.Convert.ToString(searchFolderID));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("mMyFoldersIDList");
			foreach(int myFolderID in this.mMyFoldersIDList)
			{
				writer.WriteStartElement("MyFolder");
					writer.WriteAttributeString("ID", System.Convert.ToString(myFolderID));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Each register becomes a DictionaryEntry carrying its number in Key. A null view
			// still writes the entry with no LastViewItem children, and the versioned load turns
			// that into an empty list.
			writer.WriteStartElement("mLastViews");
			foreach(KeyValuePair<int, System.Collections.ArrayList> lastViewEntry in mLastViews)
			{
				writer.WriteStartElement("DictionaryEntry");
					writer.WriteAttributeString("Key", lastViewEntry.Key.ToString());
					if (lastViewEntry.Value != null)
					{
						// The foreach casts each view item to String, so views must hold strings
						// only.
						foreach (String value in lastViewEntry.Value)
						{
							writer.WriteStartElement("LastViewItem");
								writer.WriteAttributeString("Val", value);
							writer.WriteEndElement();
						}
					}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("mLastSearchConditions");
			foreach(KeyValuePair<int, OblaVo.Filters.Conditions.Condition> lastSearchConditionEntry in mLastSearchConditions)
			{
				writer.WriteStartElement("DictionaryEntry");
					writer.WriteAttributeString("Key", lastSearchConditionEntry.Key.ToString());
					// The condition is flattened to a string by ConditionUtils.SerializeCondition.
					// DeserializeVersionedSettings rebuilds it with
					// ConditionUtils.DeserializeCondition.
					writer.WriteAttributeString("Val", ConditionUtils.SerializeCondition(lastSearchConditionEntry.Value));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("mMRUList");
			// Written in list order; the load appends each item, so a save followed by
			// a load keeps the MRU order.
			foreach(MRUItem item in mMRUList)
			{
				writer.WriteStartElement("MRUItem");
					writer.WriteAttributeString("Description", item.Description);
					writer.WriteAttributeString("Key", System.Convert.ToString(item.Key));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// The register number goes in a Key attribute, not Val, and DoDeserializeSettings
			// reads it from Key accordingly.
			writer.WriteStartElement("mLastRegister");
				writer.WriteAttributeString("Key", mLastRegister.ToString());
			writer.WriteEndElement();

			// Always writes 1, whatever mSettingsVersion holds. A file saved here is therefore
			// read through DeserializeVersionedSettings on the next load.
			writer.WriteStartElement("mSettingsVersion");
				 writer.WriteAttributeString("Val", "1");
			writer.WriteEndElement();
		}

		/// <summary>
		/// Deserialization override. Reconstructs the settings object from XML format text reader
		/// </summary>
		/// <param name="settings">a string containing the settings.. not used</param>
		/// <param name="reader">a <see cref="XmlTextReader"/> reader to deserialize from</param>
		protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
		{
			// The reader is loaded into an XDocument, and all lookups below search only the direct
			// children of its root element.
			XDocument document								= XDocument.Load(reader, LoadOptions.None);

			IEnumerable<XElement> elements			= document.Root.Elements();

			this.mMetricLookAhead						= AssignValue<int>(elements, "mMetricLookAhead", "Val");
			// mSettingsVersion is read before anything else that depends on it; the branch at the
			// end of this method uses it.
			this.mSettingsVersion						= AssignValue<int>(elements, "mSettingsVersion", "Val");
			this.mLastRegister							= AssignValue<int>(elements, "mLastRegister", "Key");
			this.mShowMRU								= AssignValue<bool>(elements, "mShowMRU", "Val");
			this.mShowSearchFolders						= AssignValue<bool>(elements, "mShowSearchFolders", "Val");
			this.mShowMyFolders							= AssignValue<bool>(elements, "mShowMyFolders", "Val");
			this.mKeywordSearch							= AssignValue<bool>(elements, "mKeywordSearch", "Val");
			this.mShowNew								= AssignValue<bool>(elements, "mShowNew", "Val");

			// SingleOrDefault yields null when the element is absent and throws
			// InvalidOperationException when it appears twice. The Val attribute must then appear
			// exactly once.
			XElement keywordFields							= elements.SingleOrDefault(el => el.Name == "mKeywordSearchFields");
			if(keywordFields != null)
			{
				this.mKeywordSearchFields				= keywordFields.Attributes().Single(att => att.Name == "Val").Value;
			}

			// Unlike mKeywordSearchFields, the MRU, SearchFolder and MyFolder list elements are
			// required. If one is absent, e is null and e.Elements() throws.
			XElement e										= elements.SingleOrDefault(el => el.Name == "mMRUList");
			this.MRUList								= new ArrayList();

			foreach(XElement element in e.Elements())
			{
				string description							= element.Attributes().Single(att => att.Name == "Description").Value;
				string key									= element.Attributes().Single(att => att.Name == "Key").Value;
				// Items are appended to the fresh list, so reading into a filled object adds none twice.
				this.MRUList.Add(new MRUItem(description, Convert.ToInt32(key)));
			}

			// Each ID attribute goes through Convert.ToInt32, so a non-numeric value throws
			// FormatException.
			e												= elements.SingleOrDefault(el => el.Name == "mSearchFoldersIDList");
			this.SearchFoldersIDList					= new ArrayList();

			foreach(XElement element in e.Elements())
			{
                string ID                                   = element.Attributes().Single(att => att.Name == "ID").Value;
                this.SearchFoldersIDList.Add(Convert.ToInt32(ID));
			}

			e												= elements.SingleOrDefault(el => el.Name == "mMyFoldersIDList");
			this.MyFoldersIDList						= new ArrayList();

			foreach(XElement element in e.Elements())
			{
				string ID									= element.Attributes().Single(att => att.Name == "ID").Value;
				this.MyFoldersIDList.Add(Convert.ToInt32(ID));
			}

			// A stored version of 1 or more takes the per-register format; 0 or below takes the
			// single-view format.
			if(this.mSettingsVersion < 1)
			{
				DeserializeUnVersionedSettings(document);
			}
			else
			{
				DeserializeVersionedSettings(document);
			} 
		}

		/// <summary>
		/// Reads the per-register dictionaries into the existing mLastViews and
		/// mLastSearchConditions without clearing them first. Derived classes can override this to
		/// read more elements.
		/// </summary>
		protected virtual void DeserializeVersionedSettings(XDocument document)
		{
			IEnumerable<XElement> elements			= document.Root.Elements();

			XElement e										= elements.SingleOrDefault(el => el.Name == "mLastViews");
			foreach(XElement element in e.Elements())
			{
				string key									= element.Attributes().Single(att => att.Name == "Key").Value;

				ArrayList lastView							= new ArrayList();
				foreach(XElement values in element.Elements())
				{
					string val								= values.Attributes().Single(att => att.Name == "Val").Value;
					lastView.Add(val);
				}

				// Keys already in the dictionary win over the file. If mLastViews already holds
				// key 2, the file's entry for key 2 is skipped.
				if(!mLastViews.Keys.Contains(Convert.ToInt32(key)))
				{
					mLastViews.Add(Convert.ToInt32(key), lastView);
				}
			}

			e												= elements.SingleOrDefault(el => el.Name == "mLastSearchConditions");
			foreach(XElement element in e.Elements())
			{
				string key									= element.Attributes().Single(att => att.Name == "Key").Value;
				string val									= element.Attributes().Single(att => att.Name == "Val").Value;

				// Same rule as the views: an existing key keeps its condition, and
				// DeserializeCondition runs only for new keys.
				if(!mLastSearchConditions.Keys.Contains(Convert.ToInt32(key)))
				{
					mLastSearchConditions.Add(Convert.ToInt32(key), ConditionUtils.DeserializeCondition(val));
				}
			}
		}

		/// <summary>
		/// The single-view format needs both mLastView and mLastSearchCondition elements, each
		/// child with a Val attribute, or the reads throw. After parsing, both dictionaries end
		/// empty and LastRegister is 1.
		/// </summary>
		protected virtual void DeserializeUnVersionedSettings(XDocument document)
		{
			IEnumerable<XElement> elements			= document.Root.Elements();

			ArrayList lastView							= new System.Collections.ArrayList();
			XElement e										= elements.SingleOrDefault(el => el.Name == "mLastView");

			foreach(XElement element in e.Elements())
			{
				string val									= element.Attributes().Single(att => att.Name == "Val").Value;
				lastView.Add(val);
			}

			e												= elements.SingleOrDefault(el => el.Name == "mLastSearchCondition");
			string mLastSearchCondition					= e.Attributes().Single(att => att.Name == "Val").Value;

			// Dictionary.Add throws ArgumentException if key 1 is already present. That can happen
			// when this object already holds a condition for register 1.
			mLastSearchConditions.Add(1, 
				ConditionUtils.DeserializeCondition(mLastSearchCondition));

			// avoid trying to deserialize old settings and get back the deprecated
			// enumerations 
			mLastViews.Clear();
			mLastSearchConditions.Clear();
			mLastRegister								= 1;
		}

		/// <summary>
		/// Implementation of ResetToDefault for the child classes of SettingsBase
		/// The default behaviour is that nothing happens, the derived class should override this function and call it's
		/// base version so that the base class properties get reset too.
		/// </summary>
		protected override void DoResetToDefaults()
		{
			// The base is reset first, then the module fields are set back to the constants. Only
			// the KeywordSearch assignment raises MarkDirtyNotify.
			base.DoResetToDefaults();
			this.KeywordSearch							= Default_KeywordSearch;
			this.ShowMRU								= Default_ShowMRU;
			this.ShowSearchFolders						= Default_ShowSearchFolders;
			this.ShowMyFolders							= Default_ShowMyFolders;
			this.ShowNew								= Default_ShowNew;
			// The lists are cleared in place, so any holder of the same ArrayList, such as a merge
			// partner, sees them emptied too.
			this.SearchFoldersIDList.Clear();
			this.MyFoldersIDList.Clear();
		}

		public override void MergeSettings(SettingsBase settings)
		{
			// Module values are copied only from another ModuleSettingsBase. Any other settings
			// type goes straight to the base merge.
			if(settings is ModuleSettingsBase)
			{
				ModuleSettingsBase s					= (ModuleSettingsBase)settings;
				// Assigns the other object's MRU list by reference, not a copy of its items.
				MRUList									= s.MRUList;
				KeywordSearch							= s.KeywordSearch;
				KeywordSearchFields						= s.KeywordSearchFields;
				ShowMRU									= s.ShowMRU;
				ShowMyFolders							= s.ShowMyFolders;
				ShowNew									= s.ShowNew;
				ShowSearchFolders						= s.ShowSearchFolders;
			}

			// Runs after the module values in both branches, so base properties are merged last.
			base.MergeSettings(settings);
		}
	}
}
