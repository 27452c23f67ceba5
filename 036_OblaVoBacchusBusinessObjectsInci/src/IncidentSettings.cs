/*
 * Keeps incident-module settings keyed by an ID: whether wizards and templates are shown, the ID
 * list of each, and the default keyword search fields, on top of what ModuleSettingsBase holds.
 * NewIncidentSettings creates an object directly. GetIncidentSettings instead loads one through
 * Session2 with a Criteria carrying the ID, while ReFetch and NewCriteria let the base reload it
 * or rebuild its criteria from the current ID. The settings round-trip as XML. DoSerializeSettings
 * writes one element per flag and per list after the base's elements. DeserializeSettings reads
 * them back by name, and both the versioned and the unversioned paths reach it after the base has
 * read its part.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Administration;
using System.Xml.Linq;
using System.Linq;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{	
	[Serializable()]
	public class IncidentSettings: ModuleSettingsBase
	{
		/// <summary>
		/// Semicolon-separated field names, three here; the constructor copies them into
		/// mKeywordSearchFields.
		/// </summary>
		private const string CDefaultKeywordSearchFields = "Incident.Keywords;Incident.Number;Incident.Details";

		protected bool mShowWizards = true;
		/// <summary>
		/// Must hold ints only, because DoSerializeSettings casts each item to int in its foreach
		/// and any other type would throw there.
		/// </summary>
		protected ArrayList mWizardsIDList = new ArrayList();
		protected bool mShowTemplates = true;
		protected ArrayList mTemplatesIDList = new ArrayList();

		#region ExtSettings Properties and Methods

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
		#endregion
		
        public override string DefaultKeywordSearchFields
        {
            get { return CDefaultKeywordSearchFields; }
        }
		private IncidentSettings()
		{ 		
			// Read through the overridden property, so a new object starts with this class's three
			// search fields.
			mKeywordSearchFields = DefaultKeywordSearchFields;
		}

		private IncidentSettings(int ID) : this()
		{
			SetID(ID);
		}

        #region Data Access

        [Serializable()]
        protected class Criteria : CSLA.CriteriaBase
        {
            public int ID = -1;
            public Criteria(int id)
                : base(typeof(IncidentSettings))
            {
                ID = id;
            }
        }

        protected override void DataPortal_Create(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            // Only the ID is set, so the flags and lists keep their field defaults of true and
            // empty.
            SetID(crit.ID);
        }

        // Load a IncidentSettings.
        // called by IncidentSettings.GetIncidentSettings
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;			

            Fetch(crit.ID);
        }

		public static IncidentSettings NewIncidentSettings(int personID)
		{
			// The person ID becomes the settings ID, so one person maps to one settings object.
			return new IncidentSettings(personID);
		}


		public static IncidentSettings GetIncidentSettings(int id)
		{
			// The object Session2 returns is cast, so it must be an IncidentSettings.
			return (IncidentSettings)Session2.Instance().GetObject(new Criteria(id));
		}
        #endregion
		public override string FriendlyName
		{
			get
			{
				return "IncidentSettings";
			}
		}

		#region SettingsBase overrides
		protected override void ReFetch()
		{
			// Reloads using the object's current ID.
			Fetch(ID);
		}

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}
		#endregion

		#region ServerSettings overrides
		protected override void DeserializeUnVersionedSettings(XDocument document)
		{
			// The base reads its own part first; this class's elements are then read from the same
			// document.
			base.DeserializeUnVersionedSettings (document);

			DeserializeSettings(document);
		}

		protected override void DeserializeVersionedSettings(XDocument document)
		{
			base.DeserializeVersionedSettings (document);
			
			DeserializeSettings(document);
		}

		private void DeserializeSettings(XDocument document)
		{			
			// Elements are matched by name among the root's direct children, so their order in the
			// XML does not matter.
			IEnumerable<XElement> elements = document.Root.Elements();

			mShowWizards = AssignValue<bool>(elements, "mShowWizards", "Val");
			mShowTemplates = AssignValue<bool>(elements, "mShowTemplates", "Val");

			// The ID lists are replaced with fresh lists, so reading into an already filled object
			// does not add its IDs again.
			XElement el = elements.SingleOrDefault(el1 => el1.Name == "mWizardsIDList");
			mWizardsIDList = new ArrayList();
			// A child without an ID attribute makes Single throw, and a non-numeric ID makes
			// Convert.ToInt32 throw FormatException.
			foreach (XElement e in el.Elements())
			{
				string val = e.Attributes().Single(att => att.Name == "ID").Value;
				mWizardsIDList.Add(Convert.ToInt32(val));
			}
            
			el = elements.FirstOrDefault(el1 => el1.Name == "mTemplatesIDList");
			mTemplatesIDList = new ArrayList();
			foreach(XElement e in el.Elements())
			{
				string val = e.Attributes().Single(att => att.Name == "ID").Value;
				mTemplatesIDList.Add(Convert.ToInt32(val));
			}
			
		}
		
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			// Base elements come first. Wizards 3 and 7, for example, are then written as an
			// mWizardsIDList element with two Wizard children carrying ID="3" and ID="7".
			base.DoSerializeSettings(writer);

			writer.WriteStartElement("mShowWizards");
			// Convert.ToString on a bool gives "True" or "False", stored in the Val attribute that
			// DeserializeSettings reads.
			writer.WriteAttributeString("Val", Convert.ToString(ShowWizards));
			writer.WriteEndElement();
            
			writer.WriteStartElement("mWizardsIDList");
			foreach(int id in mWizardsIDList)
			{
				writer.WriteStartElement("Wizard");
				writer.WriteAttributeString("ID", Convert.ToString(id));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			writer.WriteStartElement("mShowTemplates");
			writer.WriteAttributeString("Val", Convert.ToString(ShowTemplates));
			writer.WriteEndElement();
		
			writer.WriteStartElement("mTemplatesIDList");
			foreach(int id in mTemplatesIDList)
			{
				writer.WriteStartElement("Template");
				writer.WriteAttributeString("ID", Convert.ToString(id));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		
		protected override void DoResetToDefaults()
		{
			// Only the two flags return to true; the ID lists keep their entries.
			base.DoResetToDefaults ();

			mShowWizards = true;
			mShowTemplates = true;
		}
		
		public override void MergeSettings(SettingsBase settings)
		{
			// A settings object of another type skips this copy and goes straight to the base
			// merge.
			IncidentSettings incidentSettings = settings as IncidentSettings;

			if (incidentSettings != null)
			{
				ShowWizards = incidentSettings.ShowWizards;
				// The lists are assigned by reference, so afterwards both settings objects share
				// the same ArrayList instances.
				WizardsIDList = incidentSettings.WizardsIDList;
				ShowTemplates = incidentSettings.ShowTemplates;
				TemplatesIDList = incidentSettings.TemplatesIDList;
			}

			base.MergeSettings(settings);
		}
		#endregion
	}
}
