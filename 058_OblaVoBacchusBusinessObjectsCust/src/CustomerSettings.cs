/*
 * Customer module settings that add wizard and template visibility flags, plus lists of their IDs,
 * to the base module settings. DoSerializeSettings writes these as XML elements after the base
 * settings. DeserializeSettings reads the same element and attribute names back for both versioned
 * and unversioned documents, so the writer and reader must stay in step. MergeSettings takes all
 * four values from another CustomerSettings, and keyword search defaults to the customer reference
 * number and name fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using CSLA;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable]
    public class CustomerSettings : ModuleSettingsBase
    {
        /// <summary>
        /// Both panels start visible with empty ID lists until settings are loaded or merged.
        /// </summary>
        protected bool mShowWizards = true;
        protected ArrayList mWizardsIDList = new ArrayList();
        protected bool mShowTemplates = true;
        protected ArrayList mTemplatesIDList = new ArrayList();
		/// <summary>
		/// A semicolon-separated list of the metadata fields searched by default.
		/// </summary>
		private const string CDefaultKeywordSearchFields = "Customer.ReferenceNumber;Customer.Name";
        #region Business Methods

        private CustomerSettings()
        { }

        private CustomerSettings(int ID) : this()
        {
            SetID(ID);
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

        [Serializable]
        protected class Criteria : CriteriaBase
        {
            public int ID = -1;
            public Criteria(int id)
                : base(typeof(CustomerSettings))
            {
                ID = id;
            }
        }

        #endregion

        #region DataACPortal

        protected override void DataPortal_Create(object criteria)
        {
            Criteria c = (Criteria)criteria;
            // The created object takes its ID straight from the criteria.
            SetID(c.ID);
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (Criteria)criteria;
            Fetch(c.ID);
        }
        #endregion

        #region Factory Methods

        public static CustomerSettings NewCustomerSettings(int personID)
        {
            // The person ID becomes the settings ID. Nothing is read from storage, so all values
            // are the field defaults.
            CustomerSettings customersettings = new CustomerSettings(personID);

            return customersettings;
        }
                
        public static CustomerSettings GetCustomerSettings(int id)
        {
            return Session2.Instance().GetObject(new Criteria(id)) as CustomerSettings;
        }

        #endregion


        #region Overrides
        public override string FriendlyName
        {
            get { return "CustomerSettings"; }
        }
        #endregion

        protected override void ReFetch()
        {
            // Reloads from storage using the current ID.
            Fetch(ID);
        }
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }


		#region Serialization
		protected override void DeserializeUnVersionedSettings(XDocument document)
        {
            // The base settings are read first, then this class's elements from the same document.
            base.DeserializeUnVersionedSettings(document);
            DeserializeSettings(document);

        }

		protected override void DeserializeVersionedSettings(XDocument document)
		{
			base.DeserializeVersionedSettings(document);
			DeserializeSettings(document);
		}

        /// <summary>
        /// Both the mWizardsIDList and mTemplatesIDList elements must be present, or the loop below
        /// fails on null. The IDs replace the lists already held.
        /// </summary>
        private void DeserializeSettings(XDocument document)
        {
            IEnumerable<XElement> children = document.Root.Elements();
			
			// Each flag is read from the Val attribute of its own element.
			mShowWizards = AssignValue<bool>(children, "mShowWizards", "Val");
				
			mShowTemplates = AssignValue<bool>(children, "mShowTemplates", "Val");

            // SingleOrDefault throws if there is more than one mWizardsIDList element, while the
            // templates lookup below uses FirstOrDefault and takes the first of any duplicates.
            XElement wizardElement = children.SingleOrDefault<XElement>(delegate(XElement el) { return el.Name == "mWizardsIDList"; });
            mWizardsIDList = new ArrayList();
            foreach (XElement el in wizardElement.Elements())
            {

                // Child element names are not checked, but each child needs exactly one ID
                // attribute (Single throws otherwise) holding an integer. For example, an ID of
                // "12" adds 12.
                String gridLayoutStr = el.Attributes().Single<XAttribute>(att => att.Name == "ID").Value;

                mWizardsIDList.Add(Convert.ToInt32(gridLayoutStr));
            }

            XElement templateElement = children.FirstOrDefault<XElement>(delegate(XElement el) { return el.Name == "mTemplatesIDList"; });
            mTemplatesIDList = new ArrayList();
            foreach (XElement el in templateElement.Elements())
            {
                String gridLayoutStr = el.Attributes().Single<XAttribute>(att => att.Name == "ID").Value;

                mTemplatesIDList.Add(Convert.ToInt32(gridLayoutStr));
            }
        }

        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            base.DoSerializeSettings(writer);
            writer.WriteStartElement("mShowWizards");
            // Convert.ToString on a bool writes "True" or "False".
            writer.WriteAttributeString("Val", Convert.ToString(ShowWizards));
            writer.WriteEndElement();

            writer.WriteStartElement("mWizardsIDList");
            // Each entry is cast to Int32, so a non-integer entry in the list throws an
            // InvalidCastException during serialization.
            foreach (Int32 id in mWizardsIDList)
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
            foreach (Int32 id in mTemplatesIDList)
            {
                writer.WriteStartElement("Template");
                writer.WriteAttributeString("ID", Convert.ToString(id));
                writer.WriteEndElement();                
            }
            writer.WriteEndElement();
        }


		#endregion

		#region Merge Settings
		public override void MergeSettings( SettingsBase settings )
		{
			// Settings of any other type leave the customer values unchanged, but the base merge
			// still runs.
			if( settings is CustomerSettings)
			{
				CustomerSettings newSettings = (CustomerSettings)settings;
				this.ShowTemplates = newSettings.ShowTemplates;
				this.ShowWizards =	newSettings.ShowWizards;
				// The lists are assigned by reference, so afterwards both settings objects share
				// the same ArrayList instances.
				this.TemplatesIDList = newSettings.TemplatesIDList;
				this.WizardsIDList = newSettings.WizardsIDList;
			}
			base.MergeSettings(settings);
		}

        #endregion

        public override string DefaultKeywordSearchFields
        {
            get { return CDefaultKeywordSearchFields; }
        }
    }
}
