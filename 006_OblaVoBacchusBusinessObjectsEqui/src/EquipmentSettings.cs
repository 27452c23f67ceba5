using System;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Class represents the Equipment settings
	/// </summary>
	[Serializable()]
	public class EquipmentSettings : ModuleSettingsBase
	{
		#region Constants
		/// <summary>
		/// Semicolon-separated field paths searched by default for keywords.
		/// </summary>
		private const string CDefaultKeywordSearchFields = "EquipmentItem.SerialNumber;EquipmentItem.Number;EquipmentItem.Description";
	    #endregion

		#region Members
		/// <summary>
		/// Both flags start as true. DoResetToDefaults sets them back to true but leaves both ID
		/// lists unchanged.
		/// </summary>
		protected bool mShowWizards = true;
		protected ArrayList mWizardsIDList = new System.Collections.ArrayList();
		protected bool mShowTemplates = true;
		protected ArrayList mTemplatesIDList = new System.Collections.ArrayList();
		#endregion

		#region Constructors
		/// <summary>
		/// Forces use of factory methods.
		/// </summary>
		private EquipmentSettings() : base()
		{
			// force use of factory methods
		}

		/// <summary>
		/// Used to populate from class factory.
		/// </summary>
		/// <param name="ID">Primary key of record</param>
		private EquipmentSettings(int ID) : this()
		{
			SetID(ID);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Builds criteria from this object's current ID.
		/// </summary>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		/// <summary>
		/// Writes the base settings first, then each setting as an element: flags in a Val
		/// attribute, list entries as children with an ID attribute. DeserializeSettings reads the
		/// same element names, so renaming one side breaks restoring.
		/// </summary>
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			base.DoSerializeSettings(writer);
			writer.WriteStartElement("mShowWizards");
			writer.WriteAttributeString("Val", Convert.ToString(this.ShowWizards));
			writer.WriteEndElement();
			writer.WriteStartElement("mWizardsIDList");
			foreach (int id in mWizardsIDList)
			{
				writer.WriteStartElement("Wizard");
				writer.WriteAttributeString("ID", Convert.ToString(id));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("mShowTemplates");
			writer.WriteAttributeString("Val", Convert.ToString(this.ShowTemplates));
			writer.WriteEndElement();
			writer.WriteStartElement("mTemplatesIDList");
			foreach (int id in mTemplatesIDList)
			{
				writer.WriteStartElement("Template");
				writer.WriteAttributeString("ID", Convert.ToString(id));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("mTemplatesIDList");
			foreach (int id in mTemplatesIDList)
			{
				writer.WriteStartElement("Template");
				writer.WriteAttributeString("ID", Convert.ToString(id));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		protected override void DoResetToDefaults()
		{
			base.DoResetToDefaults();
			mShowWizards = true;
			mShowTemplates = true;
		}

		protected override void ReFetch()
		{
			this.Fetch(ID);
		}

		/// <summary>
		/// Copies this module's values only when the source is an EquipmentSettings. The ID lists
		/// share the same ArrayList objects afterwards rather than being copied. The base merge
		/// runs for any type.
		/// </summary>
		public override void MergeSettings(SettingsBase settings) 
		{
			if(settings is EquipmentSettings)
			{
				EquipmentSettings capaSettings = settings as EquipmentSettings;
				
				this.ShowWizards = capaSettings.ShowWizards;
				this.WizardsIDList = capaSettings.WizardsIDList;
				this.ShowTemplates = capaSettings.ShowTemplates;
				this.TemplatesIDList = capaSettings.TemplatesIDList;
			}
			base.MergeSettings (settings);
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method, creates a new EquipmentSettings business object.
		/// </summary>
		/// <returns>A new EquipmentSettings business object.</returns>
		public static EquipmentSettings NewEquipmentSettings(int ID)
		{
			return new EquipmentSettings(ID);
		}

		/// <summary>
		/// Factory method. Loads an EquipmentSettings object from the database, based on given criteria.
		/// </summary>
		/// <param name="ID">EquipmentSettings ID to be retrieved.</param>
		/// <returns>An EquipmentSettings object.</returns>
		public static EquipmentSettings GetEquipmentSettings(int ID)
		{
			// Fetched through the Session2 instance, keyed by a Criteria holding the ID.
			return Session2.Instance().GetObject(new Criteria(ID)) as EquipmentSettings;
		}

		#endregion
		#region Data Access

		/// <summary>
		/// Create method. Called to create a new business object. Does not
		/// actually insert a new row in the database.
		/// </summary>
		/// <param name="criteria">Object containing criteria values.</param>
		protected override void DataPortal_Create(object criteria)
		{
			Criteria crit = (Criteria) criteria;
			SetID(crit.ID);
		}

		/// <summary>
		/// Fetch method. Called to retrieve an existing business object. Fills
		/// the object's properties with data from the database.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria) criteria;
			Fetch(crit.ID);
		}

		#endregion
		#region Server-Side code

		[Serializable()]
		new protected class Criteria : CriteriaBase
		{
			/// <summary>
			/// Stays -1 only until the constructor assigns the given ID.
			/// </summary>
			public int ID = -1;

			public Criteria(int id)
				: base(typeof(EquipmentSettings))
			{
				ID = id;
			}
		}

		#endregion

		#region Base overrides

		public override string FriendlyName
		{
			get { return "EquipmentSettings"; }
		}

		public override string DefaultKeywordSearchFields
		{
			get { return CDefaultKeywordSearchFields; }
		}

		/// <summary>
		/// Both versioned and unversioned reads run the base step first, then the same
		/// module-specific read.
		/// </summary>
		protected override void DeserializeUnVersionedSettings(XDocument document)
		{
			base.DeserializeUnVersionedSettings(document);
			DeserializeSettings(document);
		}

		protected override void DeserializeVersionedSettings(XDocument document)
		{
			base.DeserializeVersionedSettings(document);
			DeserializeSettings(document);
		}

		/// <summary>
		/// IDs replace the current lists. If a list element is
		/// missing, that list is left as it is. An entry without exactly one ID attribute throws
		/// from Single, and a non-numeric ID throws from Convert.ToInt32.
		/// </summary>
		private void DeserializeSettings(XDocument document)
		{
			IEnumerable<XElement> settings = document.Root.Elements();
			mShowWizards = AssignValue<bool>(settings, "mShowWizards", "Val");
			mShowTemplates = AssignValue<bool>(settings, "mShowTemplates", "Val");
			// SingleOrDefault throws if more than one mWizardsIDList element exists. The template
			// list below uses FirstOrDefault, so it reads only the first of any repeated elements.
			XElement elWizards = settings.SingleOrDefault(el => el.Name == "mWizardsIDList");
			if(elWizards != null)
			{
				mWizardsIDList = new System.Collections.ArrayList();
				foreach (XElement element in elWizards.Elements())
				{
					string value = element.Attributes().Single(att => att.Name == "ID").Value;
					mWizardsIDList.Add(Convert.ToInt32(value));
				}
			}
			XElement elTemplates = settings.FirstOrDefault(el => el.Name == "mTemplatesIDList");
			if(elTemplates != null)
			{
				mTemplatesIDList = new System.Collections.ArrayList();
				foreach (XElement element in elTemplates.Elements())
				{
					string value = element.Attributes().Single(att => att.Name == "ID").Value;
					mTemplatesIDList.Add(Convert.ToInt32(value));
				}
			}
		}

		#endregion

        public bool ShowWizards
        {
            get
            {
                return mShowWizards;
            }
            set
            {
                mShowWizards = value;
            }
        }

        public ArrayList WizardsIDList
        {
            get
            {
                return mWizardsIDList;
            }
            set
            {
                mWizardsIDList = value;
            }
        }

        public bool ShowTemplates
        {
            get
            {
                return mShowTemplates;
            }
            set
            {
                mShowTemplates = value;
            }
        }

        public ArrayList TemplatesIDList
        {
            get
            {
                return mTemplatesIDList;
            }
            set
            {
                mTemplatesIDList = value;
            }
        }

	}
}
