/*
 * Holds the document module's user preferences: a flag for showing new active documents, a default
 * check-in folder, and switches for automatically notifying draft approvers and distributing
 * documents. It saves them as XML child elements that each carry a "Val" attribute.
 * GetDocumentSettings loads an instance through the session with a Criteria holding the ID, and
 * the data portal then runs Fetch before SetID. When the check-in folder is empty after loading,
 * it is set to the user's Personal folder, and mSystemCheckOutLocation records the same path.
 * Serialization compares the two paths and writes the folder only when they differ. MergeSettings
 * copies another instance's values before the base merge runs.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Defines the DocumentSettings type
	/// </summary>
	[Serializable()]
	public class DocumentSettings : OblaVo.Bacchus.BusinessObjects.Common.ModuleSettingsBase
	{
        bool mAutoNotifyDraftApprovers;
        bool mAutoDistributeDocument;
        /// <summary>
        /// Semicolon-separated field paths returned by DefaultKeywordSearchFields; the list cannot
        /// be changed per instance.
        /// </summary>
        const string CDefaultKeywordSearchFields = "Document.Number;Document.Revision.Title;Document.Revision.Keywords";

		#region Business Methods
		#region Hungarian Properties
		
		protected bool mShowNewDraft = true;
		protected bool mShowNewActive = true;
		protected string mDefaultCheckInLocation = string.Empty;
        /// <summary>
        /// Baseline path that DoSerializeSettings compares mDefaultCheckInLocation with; it is set
        /// in GetDocumentSettings, DoResetToDefaults and MergeSettings and is never written to XML
        /// itself.
        /// </summary>
        string mSystemCheckOutLocation = string.Empty;

		#endregion
		#region Constructor/Destructor

		private DocumentSettings()
			:base()
		{
			mLastRegister = 2;
		}
		/// <summary>
		/// Chains to the parameterless constructor first, so base construction and mLastRegister
		/// are in place before SetID runs.
		/// </summary>
		private DocumentSettings(int ID)
			:this()
		{
			SetID(ID);
		}

		#endregion

		#region Public Interface

		#region Properties

        public bool AutoDistributeDocument
        {
            get
            {
                return mAutoDistributeDocument;
            }
            set
            {
                mAutoDistributeDocument = value;
            }
        }
        public bool AutoNotifyDraftApprovers
        {
            get
            {
                return mAutoNotifyDraftApprovers;
            }
            set
            {
                mAutoNotifyDraftApprovers = value;
            }
        }
		public bool ShowNewActive
		{
			get
			{
				return mShowNewActive;
			}
			set
			{
				mShowNewActive = value;
			}
		}
		public string DefaultCheckInLocation
		{
			get
			{
				return mDefaultCheckInLocation;
			}
			set
			{
				mDefaultCheckInLocation = value;
			}
		}

        public override string DefaultKeywordSearchFields
        {
            get
            {
                return CDefaultKeywordSearchFields;
            }
        }

		#endregion

		#region Data Access

		/// <summary>
		/// Only the ID is assigned here; every other setting keeps its field initializer.
		/// </summary>
		protected override void DataPortal_Create(object criteria)
		{
			Criteria c = (Criteria)criteria;
			SetID(c.ID);
		}

		/// <summary>
		/// Loads the stored values for the ID, then stamps the same ID onto the object.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria c = (Criteria)criteria;
			Fetch(c.ID);
			SetID(c.ID);
		}
		#endregion

		#endregion

		#region Public Common Methods
		/// <summary>
		/// The argument is passed straight through as the settings ID.
		/// </summary>
		public static DocumentSettings NewDocumentSettings(int personID)
		{
			return new DocumentSettings(personID);
		}

		public static DocumentSettings GetDocumentSettings(int id)
		{
            DocumentSettings settings = OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new DocumentSettings.Criteria(id)) as DocumentSettings;

            // CQMS-4262 - The DefaultCheckInLocation is getting saved as Appdata\Roaming\Bacchus. We want it to point to the user's
            // actual Personal documents folder, by default. This is mostly to support IIS and remote processes,
            // which can't access the local file system. It also addresses general thin client issues of access to
            // other people's Roaming data. If the system default has been overridden by Admin, this won't affect
            // it. If necessary, this save location functionality can be removed (i.e. no default location saved),
            // such that if inaccessible, the SystemDownloadPath is used.
            // MLHIDE
            if (string.IsNullOrEmpty(settings.DefaultCheckInLocation))
            {
                // Both fields get the same Personal path, so a later save sees them equal and
                // leaves mDefaultCheckInLocation out of the XML until the user picks a different
                // folder.
                settings.mSystemCheckOutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                settings.mDefaultCheckInLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            
			return settings;
		}

		#endregion

		#region Public Instance Methods

		public override string FriendlyName
		{
			//MLMETHOD
            get
            {
                return "DocumentSettings";
            }
		}
		#endregion

		#region Protected/Private Helper Methods
        protected override void ReFetch()
        {
            Fetch(ID);
        }
		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}
		/// <summary>
		/// Writes ShowNewActive and both auto flags every time; Convert.ToString on a bool produces
		/// "True" or "False" for the Val attribute.
		/// </summary>
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			base.DoSerializeSettings (writer);
			writer.WriteStartElement("mShowNewActive");
			writer.WriteAttributeString("Val", Convert.ToString(ShowNewActive));
			writer.WriteEndElement();
			
            //serialize infos only if settings overridden
			if (mDefaultCheckInLocation != mSystemCheckOutLocation)
			{
				writer.WriteStartElement("mDefaultCheckInLocation");
				writer.WriteAttributeString("Val", Convert.ToString(DefaultCheckInLocation));
				writer.WriteEndElement();
			}
            
            // auto notify 
			writer.WriteStartElement("mAutoNotifyDraftApprovers");
			writer.WriteAttributeString("Val", Convert.ToString(mAutoNotifyDraftApprovers));
			writer.WriteEndElement();
            writer.WriteStartElement("mAutoDistributeDocument");
            writer.WriteAttributeString("Val", Convert.ToString(mAutoDistributeDocument));
            writer.WriteEndElement();
		}

		protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
		{
			base.DoDeserializeSettings(settings, reader);
			
			// Reparses the whole settings string and looks up each value by element name among the
			// root's children, so element order does not matter; the folder element is looked up
			// even when it was omitted on save.
			XDocument xDoc = XDocument.Parse(settings);
			IEnumerable<XElement> el = xDoc.Root.Elements();
			mDefaultCheckInLocation = AssignValue<string>(el, "mDefaultCheckInLocation", "Val");
			mShowNewActive = AssignValue<bool>(el, "mShowNewActive", "Val");
            mAutoNotifyDraftApprovers = AssignValue<bool>(el, "mAutoNotifyDraftApprovers", "Val");
            mAutoDistributeDocument = AssignValue<bool>(el, "mAutoDistributeDocument", "Val");
		}

		/// <summary>
		/// Points both the folder and its baseline at the Personal folder, so after a reset the
		/// folder is not serialized; the two auto flags are left as they were.
		/// </summary>
		protected override void DoResetToDefaults()
		{
			base.DoResetToDefaults()	;
			ShowNewActive = true;
            DefaultCheckInLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            mSystemCheckOutLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

		public override void MergeSettings(OblaVo.Bacchus.BusinessObjects.Common.SettingsBase settings)
		{
			DocumentSettings obj = settings as DocumentSettings;
			if(obj != null)
			{
				// The chained assignment first sets both fields to obj's folder; the next line
				// then replaces the baseline with obj's own baseline, so this object ends up with
				// obj's pair unchanged.
				mSystemCheckOutLocation = DefaultCheckInLocation = obj.DefaultCheckInLocation;
                mSystemCheckOutLocation = obj.mSystemCheckOutLocation;
				ShowNewActive = obj.ShowNewActive;
                AutoNotifyDraftApprovers = obj.AutoNotifyDraftApprovers;
                AutoDistributeDocument = obj.AutoDistributeDocument;
			}
			// The base merge runs only after the document-specific values are copied, and it runs
			// even when settings is not a DocumentSettings.
			base.MergeSettings (settings);
		}
		#endregion
		#endregion
		[Serializable]
		protected class Criteria : CSLA.CriteriaBase
		{

			/// <summary>
			/// The -1 initial value is always replaced by the constructor argument.
			/// </summary>
			public int ID = - 1;
			public Criteria(int id):base(typeof(DocumentSettings))
			{
				ID = id;
			}
		}
	}
}
