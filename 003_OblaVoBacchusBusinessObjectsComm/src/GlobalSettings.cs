/*
 * Holds the settings stored under one ID: launch pad position and behaviour, tile collapse state,
 * module order, spell-check options, attachment and extraction folders, and report designer size,
 * and converts them to and from XML elements. Instances come from NewGlobalSettings, which builds
 * fresh defaults, or from GetGlobalSettings, which goes through the Session2 singleton with a
 * Criteria carrying the ID and the module list. DataPortal_Fetch rebuilds the module and tile
 * lists from that module list before stored values are loaded. DoSerializeSettings writes each
 * value as its own element, and DoDeserializeSettings reads the tile list itself before handing
 * the reader to the base class. The static DefaultLaunchPadOrder is shared by all instances and
 * must be set before any reset, and only some setters report changes through MarkDirtyNotify, so
 * Save marks the object dirty itself.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Xml;

using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;

using CommonTypes=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// This class is used to store global BACCHUS settings.
	/// The settings serialize themselves to and from Xml.
	/// </summary>
	[Serializable]
	public class GlobalSettings : SettingsBase
	{
		#region Private Member Variables

		/// <summary>
		/// Launch pad position and size; a reset writes zero to all four, and only the Top and Left
		/// setters report the change through MarkDirtyNotify.
		/// </summary>
		protected int mLaunchPad_Top = 0;
        protected int mLaunchPad_Left = 0;
        protected int mLaunchPad_Height = 0;
        protected int mLaunchPad_Width = 0;
        protected bool mLaunchPad_AlwaysOnTop = false;
        protected bool mLaunchPad_RespectThemes = false;
        protected int mLaunchPadTab = 0;
        protected bool mReportDesigner_Maximized = false;
        /// <summary>
        /// Spell-check switches start false here, but DoResetToDefaults sets all of them except
        /// IgnoreRepeatedWords to true; their setters assign without MarkDirtyNotify.
        /// </summary>
        protected bool mSpellCheckEnabled = false;
        protected bool mIgnoreUpperCaseWords = false;
        protected bool mIgnoreEmails = false;
        protected bool mIgnoreWordsWithNumber = false;
        protected bool mIgnoreUrls = false;
        protected bool mIgnoreMixedCaseWords = false;
        protected bool mIgnoreRepeatedWords = false;
        /// <summary>
        /// Null until DoResetToDefaults assigns "en-GB".
        /// </summary>
        protected string mSpellingCulture = null;

        /// <summary>
        /// Static, so one array is shared by every instance; ResetLaunchPadOrder copies its
        /// elements into each instance's own list, and ArrayList.AddRange throws
        /// ArgumentNullException if it is still null at that point.
        /// </summary>
        private static ModuleKey[] mDefaultLaunchPadOrder;

        /// <summary>
        /// Computed from the machine on reset and after UpdateSettings, and never written by
        /// DoSerializeSettings, so these values never come from stored XML.
        /// </summary>
        private string mSystemAttachmentLocation = string.Empty;
        private string mSystemExtractionLocation = string.Empty;

        /// <summary>
        /// Filled from the module list given to Initialize; NewCriteria passes it back so that a
        /// later fetch rebuilds the same modules.
        /// </summary>
        protected ArrayList mModuleKeyList = new ArrayList();
        /// <summary>
        /// One LaunchPadTileInfo per module key, created in Initialize; the stored XML carries only
        /// the two collapse flags for each module key.
        /// </summary>
        protected LaunchPadTileInfoList mLaunchPadTileInfoList = new LaunchPadTileInfoList();
		protected int mMRULimit = 5;
		protected bool mSaveSearchWithCurrentView = true;
		/// <summary>
		/// Holds ModuleKey values: DoSerializeSettings enumerates it as ModuleKey and writes each
		/// one as its integer.
		/// </summary>
		protected ArrayList mLaunchPadOrder = new ArrayList();

		protected bool mLaunchPad_RefreshActions = true;
		protected int mLaunchPad_RefreshPeriod = 15;
		protected int mLaunchPad_LookAhead = 7;

        protected string mDefaultAttachmentLocation=string.Empty;
        protected string mDefaultExtractionLocation=string.Empty;
        protected bool mShowTellMeWizards = true;
		/// <summary>
		/// Holds integer wizard IDs; DoSerializeSettings enumerates it as int, so any other element
		/// type throws InvalidCastException there.
		/// </summary>
		protected ArrayList mTellMeWizardIDList = new ArrayList();
        protected bool mSaveSettingsOnCloseForm = true;

        protected int mReportDesigner_Width=800;
        protected int mReportDesigner_Height = 600;
        //For spellchecking
        protected ArrayList mCustomDictionaryWords=new ArrayList();

		#endregion

		#region Constructors

		private GlobalSettings()
		{			
		}

		/// <summary>
		/// Sets the ID first, then Initialize builds the module and tile lists and resets the
		/// values.
		/// </summary>
		private GlobalSettings(int ID, ArrayList moduleList) : this()
		{
			SetID(ID);
			Initialize(moduleList);
		}

		#endregion

		#region Public Properties

        public bool ReportDesigner_Maximized
        {
            get { return mReportDesigner_Maximized; }
            set { mReportDesigner_Maximized = value; }
        }
        public int ReportDesigner_Height
        {
            get { return mReportDesigner_Height; }
            set { mReportDesigner_Height = value; }
        }
        public int ReportDesigner_Width
        {
            get { return mReportDesigner_Width; }
            set { mReportDesigner_Width = value; }
        }

        public int LaunchPadTab
        {
            get {return mLaunchPadTab;}
            set {mLaunchPadTab=value;}
        }
        public int LaunchPad_Height
        {
            get { return mLaunchPad_Height; }
            set { mLaunchPad_Height = value; }
        }
        public int LaunchPad_Width
        {
            get { return mLaunchPad_Width; }
            set { mLaunchPad_Width = value; }
        }
        public ArrayList ModuleKeyList
        {
            get { return mModuleKeyList; }
            set { mModuleKeyList = value; }
        }
        public LaunchPadTileInfoList LaunchPadTileInfoList
        {
            get { return mLaunchPadTileInfoList; }
            set { mLaunchPadTileInfoList = value; }
        }
		/// <summary>
		/// Setters like this one report the property name and new value through MarkDirtyNotify;
		/// plain setters such as ModuleKeyList or SpellCheckEnabled only assign the field.
		/// </summary>
		public int MRULimit
		{
			get { return mMRULimit; }
			set 
			{ 
				mMRULimit = value;
				MarkDirtyNotify("MRULimit",mMRULimit);
			}
		}

		public bool SaveSearchWithCurrentView
		{
			get { return mSaveSearchWithCurrentView; }
			set 
			{ 
				mSaveSearchWithCurrentView = value; 
				MarkDirtyNotify("SaveSearchWithCurrentView",mSaveSearchWithCurrentView);
			}
		}

		public ArrayList LaunchPadOrder
		{
			get { return mLaunchPadOrder; }
			set { mLaunchPadOrder = value; }
		}

		/// <summary>
		/// Static property over the shared array; assigning it changes what every later
		/// ResetLaunchPadOrder copies, on any instance.
		/// </summary>
		public static ModuleKey[] DefaultLaunchPadOrder
		{
			get { return mDefaultLaunchPadOrder; }
			set { mDefaultLaunchPadOrder = value; }
		}
        
		public int LaunchPad_Top
		{
			get { return mLaunchPad_Top; }
			set 
			{ 
				mLaunchPad_Top = value;
				MarkDirtyNotify("LaunchPad_Top",mLaunchPad_Top);
			}
		}

		public int LaunchPad_Left
		{
			get { return mLaunchPad_Left; }
			set 
			{ 
				mLaunchPad_Left = value;
				MarkDirtyNotify("LaunchPad_Left",mLaunchPad_Left);
			}
		}

		public bool LaunchPad_AlwaysOnTop
		{
			get { return mLaunchPad_AlwaysOnTop; }
			set 
			{ 
				mLaunchPad_AlwaysOnTop = value; 
				MarkDirtyNotify("LaunchPad_AlwaysOnTop",mLaunchPad_AlwaysOnTop);
			}
		}

		public int LaunchPad_RefreshPeriod
		{
			get { return mLaunchPad_RefreshPeriod; }
			set 
			{ 
				mLaunchPad_RefreshPeriod = value; 
				MarkDirtyNotify("LaunchPad_RefreshPeriod",mLaunchPad_RefreshPeriod);
			}
		}

		public int LaunchPad_LookAhead
		{
			get { return mLaunchPad_LookAhead; }
			set 
			{ 
				mLaunchPad_LookAhead = value; 
				MarkDirtyNotify("LaunchPad_LookAhead",mLaunchPad_LookAhead);
			}
		}

		public bool LaunchPad_RespectThemes
		{
			get { return mLaunchPad_RespectThemes; }
			set 
			{ 
				mLaunchPad_RespectThemes = value; 
				MarkDirtyNotify("LaunchPad_RespectThemes",mLaunchPad_RespectThemes);
			}
		}

		/// <summary>
		/// Replaced on reset by the matching system location; DoSerializeSettings writes no element
		/// for it while it is empty.
		/// </summary>
		public string DefaultAttachmentLocation
		{
			get { return mDefaultAttachmentLocation; }
			set{ mDefaultAttachmentLocation=value; } 
		}
		
		public string DefaultExtractionLocation
		{
			get { return mDefaultExtractionLocation; }
			set{ mDefaultExtractionLocation=value; } 
		}
        
        public string SystemAttachmentLocation
        {
            get { return mSystemAttachmentLocation; }
            set { mSystemAttachmentLocation = value; }
        }

        public string SystemExtractionLocation
        {
            get { return mSystemExtractionLocation; }
            set { mSystemExtractionLocation = value;}
        }

		public ArrayList TellMeWizardIDList
		{
			get { return mTellMeWizardIDList; }
            set { mTellMeWizardIDList = value; }
		}

        public bool ShowTellMeWizards
        {
            get { return mShowTellMeWizards; }
            set { mShowTellMeWizards = value; }
        }

		public bool LaunchPad_RefreshActions
		{
			get { return mLaunchPad_RefreshActions; }
			set { mLaunchPad_RefreshActions = value; }
		}

        public bool SaveSettingsOnCloseForm
        {
            get { return mSaveSettingsOnCloseForm; }
            set { mSaveSettingsOnCloseForm = value; }
        }

        public bool SpellCheckEnabled
        {
            get { return mSpellCheckEnabled; }
            set { mSpellCheckEnabled = value; }
        }
        public bool IgnoreUpperCaseWords
        {
            get { return mIgnoreUpperCaseWords; }
            set { mIgnoreUpperCaseWords = value; }
        }
        public bool IgnoreEmails
        {
            get { return mIgnoreEmails; }
            set { mIgnoreEmails = value; }
        }
        public bool IgnoreWordsWithNumber
        {
            get { return mIgnoreWordsWithNumber; }
            set { mIgnoreWordsWithNumber = value; }
        }
        public bool IgnoreUrls
        {
            get { return mIgnoreUrls; }
            set { mIgnoreUrls = value; }
        }
        public bool IgnoreMixedCaseWords
        {
            get { return mIgnoreMixedCaseWords; }
            set { mIgnoreMixedCaseWords = value; }
        }
        public bool IgnoreRepeatedWords
        {
            get { return mIgnoreRepeatedWords; }
            set { mIgnoreRepeatedWords = value; }
        }
        public string SpellingCulture
        {
            get { return mSpellingCulture; }
            set { mSpellingCulture = value; }
        }
        public System.Collections.ArrayList CustomDictionaryWords
        {
            get { return mCustomDictionaryWords; }
            set { mCustomDictionaryWords = value; }
        }
		#endregion
		#region Private Methods

		/// <summary>
		/// Every element of moduleList must be a boxed int, because the foreach casts each one;
		/// e.g. a list {3, 7} clears earlier contents and yields ModuleKeyList {3, 7} and two tile
		/// entries keyed 3 and 7.
		/// </summary>
		private void Initialize(ArrayList moduleList)
		{			
			ModuleKeyList.Clear();
			ModuleKeyList.AddRange(moduleList);

            LaunchPadTileInfoList.Clear();
            foreach (int key in moduleList)
            {
                LaunchPadTileInfoList.AddLaunchPadTileInfo(new LaunchPadTileInfo(key));
            }

			ResetToDefaults();
		}

		#endregion
		
		#region Public Methods

		/// <summary>
		/// The constructor has already run Initialize, which resets once; ResetToDefaults runs
		/// again here before the object is returned.
		/// </summary>
		public static GlobalSettings NewGlobalSettings(int personID, ArrayList moduleList)
		{
			GlobalSettings ret=new GlobalSettings(personID,moduleList);
			ret.ResetToDefaults();
			return ret;
		}

		/// <summary>
		/// The Criteria carries the module list as well as the ID because DataPortal_Fetch needs it
		/// to rebuild the module and tile lists; the "as" cast yields null when the session returns
		/// anything that is not a GlobalSettings.
		/// </summary>
		public static GlobalSettings GetGlobalSettings(int id, ArrayList moduleList)
		{					
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new Criteria(id,moduleList)) as GlobalSettings;
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Only the ID is taken from the criteria; the module list it carries is not used on this
		/// path.
		/// </summary>
		protected override void DataPortal_Create(object criteria)
		{			
			Criteria key = (Criteria)criteria;				
			SetID(key.ID);			
		}

		/// <summary>
		/// Initialize runs before Fetch so that the module and tile lists exist, already at
		/// defaults, before stored values are applied over them.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria key = (Criteria) criteria;
			Initialize(key.ModuleList);
			Fetch(key.ID);			

			// When the ID is -1 after the fetch, defaults are applied again over anything that was
			// loaded.
			if (ID==-1)
			{
				ResetToDefaults();
			}
		}

		/// <summary>
		/// Returns a populated Criteria based on the object ivars
		/// </summary>
		/// <returns></returns>
		protected override CSLA.CriteriaBase NewCriteria()
		{
			// Pairs the current ID with ModuleKeyList, so a fetch from this criteria rebuilds the
			// same modules.
			return new Criteria(ID,ModuleKeyList);
		}

		/// <summary>
		/// Friendly display name
		/// </summary>
		public override string FriendlyName    
		{
			get { return "GlobalSettings"; }
		}
		
		/// <summary>
		/// ReFetches the object from the database, losing any unsaved changes.
		/// </summary>
		protected override void ReFetch()
		{
			// Re-fetches by ID only; Initialize is not called, so the current module and tile
			// lists stay in place.
			Fetch(ID);
		}
		
		/// <summary>
		/// Many setters, such as the locations, spell-check flags, report designer size and tile
		/// list, change fields without MarkDirtyNotify, so the object is forced dirty to make a
		/// change made only through them count when saved.
		/// </summary>
		public override BusinessBase Save()    
		{
			// Make sure we've been marked dirty	
			MarkDirty();

			return base.Save ();
		}
		
		/// <summary>
		/// Resets to the Defaults
		/// </summary>
		protected override void DoResetToDefaults()
		{
            // System locations come from the current machine: the Personal (documents) folder and
            // the temp path. The Default locations then start equal to them.
            SystemAttachmentLocation=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            SystemExtractionLocation=System.IO.Path.GetTempPath();

		    DefaultAttachmentLocation = SystemAttachmentLocation;
			DefaultExtractionLocation = SystemExtractionLocation;
            TellMeWizardIDList.Clear();
			ShowTellMeWizards = true; 
			MRULimit = 5;
			SaveSearchWithCurrentView = true;
			// These five assign each field its own current value, so a reset keeps them as they
			// are; the four with notifying setters still call MarkDirtyNotify.
			LaunchPad_AlwaysOnTop = mLaunchPad_AlwaysOnTop;
			LaunchPad_LookAhead = mLaunchPad_LookAhead;
			LaunchPad_RefreshActions = mLaunchPad_RefreshActions;
			LaunchPad_RefreshPeriod = mLaunchPad_RefreshPeriod;
			LaunchPad_RespectThemes = mLaunchPad_RespectThemes;
			LaunchPad_Top = 0;
			LaunchPad_Left = 0;
			LaunchPad_Width = 0;
			LaunchPad_Height = 0;
			// Replaces the instance order with a copy of the static default order.
			ResetLaunchPadOrder();
            SaveSettingsOnCloseForm = true;
            SpellCheckEnabled= true;
            IgnoreUpperCaseWords = true;
            IgnoreUrls = true;
            IgnoreEmails= true;
            IgnoreWordsWithNumber = true;
            IgnoreUrls= true;
            IgnoreMixedCaseWords = true;
            IgnoreRepeatedWords = false;
            SpellingCulture = "en-GB";
            CustomDictionaryWords.Clear();
            // Each tile entry currently in the list is reset to an expanded pane and a collapsed
            // tile.
            foreach (LaunchPadTileInfo lpInfo in LaunchPadTileInfoList)
            {
                lpInfo.PaneCollapsed = false;
                lpInfo.TileCollapsed = true;
            }
			// Written to the field directly, bypassing the property.
			mLaunchPadTab = 0;
		}

        /// <summary>
        /// Clears, then copies the static default order, so each instance owns its own list with
        /// the same elements; this depends on DefaultLaunchPadOrder being non-null.
        /// </summary>
        private void ResetLaunchPadOrder()
		{
			mLaunchPadOrder.Clear();
			mLaunchPadOrder.AddRange(mDefaultLaunchPadOrder);
		}

		/// <summary>
		/// The object serializes itself to an XmlTextWriter using this method
		/// </summary>
		/// <param name="writer"></param>
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			// Each scalar setting becomes an empty element named after its field, with the value
			// in a Val attribute; e.g. an MRULimit of 5 gives <mMRULimit Val="5" />, and booleans
			// come out as "True" or "False" through Convert.ToString.
			writer.WriteStartElement("mMRULimit");
			writer.WriteAttributeString("Val",System.Convert.ToString(MRULimit));
			writer.WriteEndElement();

			writer.WriteStartElement("mSaveSearchWithCurrentView");
			writer.WriteAttributeString("Val",System.Convert.ToString(SaveSearchWithCurrentView));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_Top");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_Top));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_Left");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_Left));
			writer.WriteEndElement();

            writer.WriteStartElement("mLaunchPad_Height");
            writer.WriteAttributeString("Val", System.Convert.ToString(LaunchPad_Height));
            writer.WriteEndElement();

            writer.WriteStartElement("mLaunchPad_Width");
            writer.WriteAttributeString("Val", System.Convert.ToString(LaunchPad_Width));
            writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_AlwaysOnTop");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_AlwaysOnTop));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_RefreshActions");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_RefreshActions));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_RefreshPeriod");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_RefreshPeriod));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_LookAhead");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_LookAhead));
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPad_RespectThemes");
			writer.WriteAttributeString("Val",System.Convert.ToString(LaunchPad_RespectThemes));
			writer.WriteEndElement();

            writer.WriteStartElement("mSaveSettingsOnCloseForm");
            writer.WriteAttributeString("Val", System.Convert.ToString(SaveSettingsOnCloseForm));
            writer.WriteEndElement();

            writer.WriteStartElement("mSpellCheckEnabled");
            writer.WriteAttributeString("Val", System.Convert.ToString(SpellCheckEnabled));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreEmails");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreEmails));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreMixedCaseWords");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreMixedCaseWords));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreRepeatedWords");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreRepeatedWords));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreUpperCaseWords");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreUpperCaseWords));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreUrls");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreUrls));
            writer.WriteEndElement();
            writer.WriteStartElement("mIgnoreWordsWithNumber");
            writer.WriteAttributeString("Val", System.Convert.ToString(IgnoreWordsWithNumber));
            writer.WriteEndElement();
            writer.WriteStartElement("mSpellingCulture");
            writer.WriteAttributeString("Val", System.Convert.ToString(SpellingCulture));
            writer.WriteEndElement();
            // Both locations are written only when non-empty, so an empty location leaves no
            // element at all.
            if (mDefaultAttachmentLocation != string.Empty)
            {
                writer.WriteStartElement("mDefaultAttachmentLocation");
                writer.WriteAttributeString("Val", System.Convert.ToString(DefaultAttachmentLocation));
                writer.WriteEndElement();                
            }
            if (mDefaultExtractionLocation != string.Empty)
            {
                writer.WriteStartElement("mDefaultExtractionLocation");
                writer.WriteAttributeString("Val", System.Convert.ToString(DefaultExtractionLocation));
                writer.WriteEndElement();
            }

			writer.WriteStartElement("mShowTellMeWizards");
			writer.WriteAttributeString("Val",System.Convert.ToString(ShowTellMeWizards));
			writer.WriteEndElement();

			// List settings are written as a wrapper element holding one child per item, with the
			// value in an ID attribute.
			writer.WriteStartElement("mTellMeWizardIDList");
			foreach (int tmwID in mTellMeWizardIDList)
			{
				writer.WriteStartElement("TellMeWizard");
				writer.WriteAttributeString("ID",System.Convert.ToString(tmwID));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPadOrder");
			foreach (ModuleKey mKey in mLaunchPadOrder)
			{
				writer.WriteStartElement("LaunchPadOrder");
				// The enum is cast to its integer, so a stored order keeps numbers, not names.
				writer.WriteAttributeString("ID",System.Convert.ToString((int)mKey));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			
			// Attributes go out in the order ModuleKey, PanelCollapsed, TileCollapsed, and
			// DoDeserializeSettings reads them back by position in that same order, so reordering
			// or adding attributes here breaks loading.
			writer.WriteStartElement("Custom_LaunchPadInfoList");
			foreach (LaunchPadTileInfo lpInfo in LaunchPadTileInfoList)
			{
                writer.WriteStartElement("LaunchPadInfo");
				writer.WriteAttributeString("ModuleKey",System.Convert.ToString(lpInfo.ModuleKey));
				writer.WriteAttributeString("PanelCollapsed",System.Convert.ToString(lpInfo.PaneCollapsed));
				writer.WriteAttributeString("TileCollapsed",System.Convert.ToString(lpInfo.TileCollapsed));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

            // Each word goes in a word attribute; the list is enumerated as strings, so a
            // non-string entry throws InvalidCastException.
            writer.WriteStartElement("mCustomDictionaryWords");
            foreach (string word in mCustomDictionaryWords)
            {
                writer.WriteStartElement("CustomDictionaryWords");
                writer.WriteAttributeString("word", word);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

			writer.WriteStartElement("mLaunchPadTab",System.Convert.ToString(mLaunchPadTab));
			writer.WriteEndElement();

            writer.WriteStartElement("mReportDesigner_Width", System.Convert.ToString(mReportDesigner_Width));
            writer.WriteEndElement();

            writer.WriteStartElement("mReportDesigner_Height", System.Convert.ToString(mReportDesigner_Height));
            writer.WriteEndElement();

            writer.WriteStartElement("mReportDesigner_Maximized", System.Convert.ToString(mReportDesigner_Maximized));
            writer.WriteEndElement();
		}

		/// <summary>
		/// The object deserializes itself from settings using this method
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="reader"></param>
		protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
		{					
			bool modowIDMatch=false;
			bool tempPanelCollapsed;
			bool tempTileCollapsed;
			int tempModuleKey = -1;
			// Only a non-empty Custom_LaunchPadInfoList element is read here; afterwards the base
			// method is called with the reader at wherever it stopped.
			if (reader.Name=="Custom_LaunchPadInfoList" && ! reader.IsEmptyElement)
			{
				// Steps past the start tag; the loop then runs until the reader reaches an element
				// named Custom_LaunchPadInfoList, which is the closing tag.
				reader.Read();
				while (reader.Name!="Custom_LaunchPadInfoList")
				{
					// Attributes are taken by position, not by name: module key, then pane flag,
					// then tile flag. E.g. ModuleKey="4" PanelCollapsed="False"
					// TileCollapsed="True" gives module 4 an expanded pane and a collapsed tile.
					reader.MoveToNextAttribute();
					reader.ReadAttributeValue();
					// Convert.ToInt32 and Convert.ToBoolean throw FormatException on text that is
					// not a number or "True"/"False".
					tempModuleKey=System.Convert.ToInt32(reader.Value);
					reader.MoveToNextAttribute();
					reader.ReadAttributeValue();
					tempPanelCollapsed=System.Convert.ToBoolean(reader.Value);
					reader.MoveToNextAttribute();
					reader.ReadAttributeValue();
					tempTileCollapsed=System.Convert.ToBoolean(reader.Value);
                    LaunchPadTileInfoList.SetLaunchPadTileInfoByModuleKey(tempModuleKey, tempPanelCollapsed, tempTileCollapsed);
					// Moves to the next child, or to the closing tag that ends the loop.
					reader.Read();
				}
			}
							
			if (!modowIDMatch)
				base.DoDeserializeSettings(settings, reader);
			// Whatever was stored, RespectThemes is false after every deserialize call; writing
			// the field directly skips MarkDirtyNotify.
			mLaunchPad_RespectThemes=false;
		}
			
		/// <summary>
		/// Updates settings from a string passed in
		/// </summary>
		/// <param name="settings"></param>
		public override void UpdateSettings(string settings)
		{
			/*We need to call SettingsBase.UpdateSettings that de-serializes the settings according to our own implementation
			 */
			base.UpdateSettings(settings);
            // System locations are not part of the stored XML, so after loading they are
            // recomputed from the current machine; the Default locations are left as they are.
            SystemAttachmentLocation=Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            SystemExtractionLocation=System.IO.Path.GetTempPath();
		}

		/// <summary>
		/// Copies the settings one by one from the settings passed in,
		/// since settings with nested lists (like our LaunchPadInfoList)
		/// cannot simply be redirected to another object.
		/// </summary>
		/// <param name="settings"></param>
		public override void MergeSettings(SettingsBase settings)
		{
			// settings must be a GlobalSettings: for any other type the cast gives null and the
			// next line throws NullReferenceException.
			GlobalSettings gs = settings as GlobalSettings;
			
			// The collections, including the tile info list, are assigned by reference, so
			// afterwards this object and gs share the same instances and a change through either
			// shows in both.
			this.CustomDictionaryWords = gs.CustomDictionaryWords;
			this.DefaultAttachmentLocation = gs.DefaultAttachmentLocation;
			this.DefaultExtractionLocation = gs.DefaultExtractionLocation;
			this.IgnoreEmails = gs.IgnoreEmails;
			this.IgnoreMixedCaseWords = gs.IgnoreMixedCaseWords;
			this.IgnoreRepeatedWords = gs.IgnoreRepeatedWords;
			this.IgnoreUpperCaseWords = gs.IgnoreUpperCaseWords;
			this.IgnoreUrls = gs.IgnoreUrls;
			this.IgnoreWordsWithNumber = gs.IgnoreWordsWithNumber;
			this.LaunchPad_AlwaysOnTop = gs.LaunchPad_AlwaysOnTop;
			this.LaunchPad_Height = gs.LaunchPad_Height;
			this.LaunchPad_Left = gs.LaunchPad_Left;
			this.LaunchPad_LookAhead = gs.LaunchPad_LookAhead;
			this.LaunchPad_RefreshActions = gs.LaunchPad_RefreshActions;
			this.LaunchPad_RefreshPeriod = gs.LaunchPad_RefreshPeriod;
			this.LaunchPad_RespectThemes = gs.LaunchPad_RespectThemes;
			this.LaunchPad_Top = gs.LaunchPad_Top;
			this.LaunchPad_Width = gs.LaunchPad_Width;
			this.LaunchPadOrder = gs.LaunchPadOrder;
			this.LaunchPadTab = gs.LaunchPadTab;
			this.LaunchPadTileInfoList = gs.LaunchPadTileInfoList;
			this.MRULimit = gs.MRULimit;
			this.ReportDesigner_Height = gs.ReportDesigner_Height;
			this.ReportDesigner_Maximized = gs.ReportDesigner_Maximized;
			this.ReportDesigner_Width = gs.ReportDesigner_Width;
			this.SaveSearchWithCurrentView = gs.SaveSearchWithCurrentView;
			this.SaveSettingsOnCloseForm = gs.SaveSettingsOnCloseForm;
			this.ShowTellMeWizards = gs.ShowTellMeWizards;
			this.SpellCheckEnabled = gs.SpellCheckEnabled;
			this.SpellingCulture = gs.SpellingCulture;
			// ModuleKeyList and the two System locations are not copied.
			this.TellMeWizardIDList = gs.TellMeWizardIDList;

			base.MergeSettings(settings);
		}

        #endregion

        #region Nested Criteria

        /// <summary>
		/// Local, Type-safe Criteria
		/// </summary>
		[Serializable()]
			protected class Criteria : CriteriaBase
		{
			/// <summary>
			/// Starts at -1, but the constructor always overwrites it.
			/// </summary>
			public int ID=-1;
			/// <summary>
			/// Handed to Initialize on fetch; the same list instance is kept, not copied.
			/// </summary>
			public ArrayList ModuleList;
			public Criteria(int id, ArrayList moduleList) :  base(typeof(GlobalSettings))
			{
				ID = id;
				ModuleList=moduleList; 
			}
        }

		#endregion
	}
}
