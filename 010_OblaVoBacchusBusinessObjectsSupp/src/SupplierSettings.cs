using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// SupplierSettings business object.  Contains settings about suppliers
	/// </summary>
	[Serializable()]
	public class SupplierSettings : ModuleSettingsBase
	{
		#region Business Methods

		/// <summary>
		/// These two fields are searched by a keyword search when the user has chosen none. The
		/// list is separated by semicolons.
		/// </summary>
		const string CDefaultKeywordSearchFields = "Supplier.ReferenceNumber;" +
			"Supplier.Name";

		protected bool mShowWizards = true;
		protected bool mShowTemplates = true;
		/// <summary>
		/// Both lists hold boxed ints. The serializer casts each element to int, so adding any
		/// other type makes it throw.
		/// </summary>
		protected ArrayList mTemplatesIDList = new ArrayList();
		protected ArrayList mWizardsIDList = new ArrayList();
		
		private SupplierSettings()
		{}

		/// <summary>
		/// The ID passed in is the owning person's ID, as the NewSupplierSettings factory shows.
		/// </summary>
		private SupplierSettings(int ID) : this()
		{
			SetID(ID);
		}


		public override string DefaultKeywordSearchFields
		{
			get
			{
				return CDefaultKeywordSearchFields;
			}
		}


		public bool ShowWizards
		{
			get { return mShowWizards; }
			set { mShowWizards = value; }
		}

		public ArrayList WizardsIDList
		{
			get { return mWizardsIDList; }
			set { mWizardsIDList = value; }
		}

		public bool ShowTemplates
		{
			get { return mShowTemplates; }
			set { mShowTemplates = value; }
		}

		public ArrayList TemplatesIDList
		{
			get { return mTemplatesIDList; }
			set { mTemplatesIDList = value; }
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// ADO.Net 2.0 Implementation of the DataPortal_Create
		/// </summary>
		/// <param name="criteria"></param>
		protected override void DataPortal_Create(object criteria)
		{
		    Criteria crit = (Criteria)criteria;
		    SetID(crit.ID);
		}

		/// <summary>
		/// ADO.Net 2.0 Implementation of the DataPortal_Fetch
		/// </summary>
		/// <param name="criteria"></param>
		protected override void DataPortal_Fetch(object criteria)
		{
		    Criteria crit = (Criteria)criteria;
		    Fetch(crit.ID);
		}

        /// <summary>
        /// Factory method to create a new instance of <see cref="SupplierSettings"/>
        /// </summary>
		public static SupplierSettings NewSupplierSettings(int personID)
		{
			return new SupplierSettings(personID);
		}

        /// <summary>
        /// Factory method to fetch instance of SupplierSettings.
        /// </summary>
        /// <param name="id">Settings ID</param>
        /// <returns>SupplierSettings object.</returns>
        public static SupplierSettings GetSupplierSettings(int id)
        {
            return Session2.Instance().GetObject(new Criteria(id)) as SupplierSettings;
        }

        #endregion

		/// <summary>
		/// A Friendly name for the item
		/// </summary>
		public override string FriendlyName
		{
			get { return "SupplierSettings"; }
		}
		
		/// <summary>
		/// Re-fetch the current settings state
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(this.ID);
		}
		
		/// <summary>
		/// Used in serialization, to create the correct criteria
		/// </summary>
		/// <returns></returns>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(this.ID);
		}
		
		/// <summary>
		/// Actual serialization method, creates the XML settings to store in the database
		/// </summary>
		/// <param name="writer">The text as xml stream containing the serialized object data</param>
		protected override void DoSerializeSettings(XmlTextWriter writer)
		{
			// The base settings are written first, so the elements below follow them at the same
			// level. DeserializeSettings reads them back as children of the document root.
			base.DoSerializeSettings(writer);
			
			writer.WriteStartElement("mShowWizards");
			writer.WriteAttributeString("Val", Convert.ToString(ShowWizards));
			writer.WriteEndElement();
			
			
			writer.WriteStartElement("mWizardsIDList");
			// An empty list still writes an empty mWizardsIDList element.
			foreach ( int ID in mWizardsIDList )
			{
				writer.WriteStartElement("Wizard");
				writer.WriteAttributeString("ID", Convert.ToString(ID));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			
			
			writer.WriteStartElement("mShowTemplates");
			writer.WriteAttributeString("Val", Convert.ToString(ShowTemplates));
			writer.WriteEndElement();
			
			
			writer.WriteStartElement("mTemplatesIDList");
			foreach ( int ID in mTemplatesIDList )
			{
				writer.WriteStartElement("Template");
				writer.WriteAttributeString("ID", Convert.ToString(ID));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		
		/// <summary>
		/// Merge the settings objects
		/// </summary>
		/// <param name="settings"></param>
		public override void MergeSettings(SettingsBase settings)
		{
			// Settings of any other type are ignored here, and only the base merge runs.
			SupplierSettings supplierSettings = settings as SupplierSettings;
			
			if ( supplierSettings != null )
			{
				this.ShowWizards   = supplierSettings.ShowWizards;
				// The list reference is shared, not copied, so later changes to either object's
				// list show in both.
				this.WizardsIDList = supplierSettings.WizardsIDList;
				
				this.ShowTemplates   = supplierSettings.ShowTemplates;
				this.TemplatesIDList = supplierSettings.TemplatesIDList;
			}
			
			base.MergeSettings(settings);
		}
		
		/// <summary>
		/// Deserialize the unversioned settings. Had to override 'cause there isn't a 
		/// standardized property to enable/disable/check the settings criteria
		/// </summary>
		/// <param name="document">The XDocument containing the settings</param>
		protected override void DeserializeUnVersionedSettings(XDocument document)
		{
			base.DeserializeUnVersionedSettings(document);
			
			// Deserialize the settings
			DeserializeSettings(document);
		}
		
		/// <summary>
		/// Deserialize settings once the version is determined
		/// </summary>
		/// <param name="document">The XDocument to extract the settings from</param>
		protected override void DeserializeVersionedSettings(XDocument document)
		{
			base.DeserializeVersionedSettings(document);
			
			// Deserialize the settings
			DeserializeSettings(document);
		}
		
		/// <summary>
		/// Deserailizes the settings from the XDocument specified
		/// </summary>
		/// <param name="document">The XDocument containing the serialized settings</param>
		private void DeserializeSettings(XDocument document)
		{
			// Get the settings content
			IEnumerable<XElement> allSettings = document.Root.Elements();
			
			// Both flags are read before the lists. What AssignValue returns when an element is
			// missing is decided in the base class.
			mShowWizards   = AssignValue<bool>(allSettings, "mShowWizards", "Val");
			mShowTemplates = AssignValue<bool>(allSettings, "mShowTemplates", "Val");
			
			// Get the wizards from the settings
			XElement wizards = allSettings.SingleOrDefault(el => el.Name == "mWizardsIDList");
			
			if ( wizards != null )
			{
				mWizardsIDList = new ArrayList();
				foreach ( XElement wizard in wizards.Elements() )
				{
					// Single throws if a child element has no ID attribute or more than one.
					// Convert.ToInt32 throws on text that is not a number.
					string stringID = wizard.Attributes().Single(att => att.Name == "ID").Value;
					
					// IDs are appended to a fresh list, so deserializing twice into the same object
					// does not duplicate the entries.
					mWizardsIDList.Add(Convert.ToInt32(stringID));
				}
			}
			
			// Get the templates from the settings
			XElement templates =
				allSettings.FirstOrDefault(el => el.Name == "mTemplatesIDList");
			
			if ( templates != null )
			{
				mTemplatesIDList = new ArrayList();
				foreach ( XElement template in templates.Elements() )
				{
					string stringID = template.Attributes().Single(att => att.Name == "ID").Value;
					
					mTemplatesIDList.Add(Convert.ToInt32(stringID));
				}
			}
		}
		
		#region CRITERIA

        /// <summary>
        /// Override of the framework Criteria object
        /// </summary>
        [Serializable()]
        protected new class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 is the default until the constructor sets the ID.
            /// </summary>
            public int ID = -1;
            
            public Criteria(int id)
                : base(typeof(SupplierSettings))
            {
                this.ID = id;
            }
        }
        #endregion
	}
}
