/*
 * Holds one person's audit-module preferences and converts them to and from an XML settings
 * string, on top of ModuleSettingsBase. The preferences are display flags for the new-audit form
 * and the wizard, default scope types, a default category, and column layouts for the checklist
 * and checklist-template forms. NewAuditSettings keys an instance by person ID, and
 * GetAuditSettings loads one through the session with a Criteria built from that ID. NewCriteria
 * and ReFetch reuse the same ID. DoSerializeSettings writes the base elements and then one element
 * per field, with the value in a "Val" attribute; DoDeserializeSettings reads them back after the
 * base class has read its own part.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using CSLA;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using System.Collections.Generic;
using OblaVo.Bacchus.Audits;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// AuditSettings - Individual User Settings for Module
    /// </summary>
    [Serializable()]
    public class AuditSettings : ModuleSettingsBase
    {

        protected bool mShowNewAudit = true;
        /// <summary>
        /// Semicolon-separated field list returned by DefaultKeywordSearchFields; it is a constant,
        /// so every instance reports the same three fields.
        /// </summary>
        private const string CDefaultKeywordSearchFields = "Audit.Number;Audit.Title;Audit.Overview";
        protected bool mShowNewAuditFromWizard = true;
        protected bool mWizardScheduleConfirmed = true;
        protected string mDefaultRelationshipScopeType = string.Empty;
        protected string mDefaultTitleScopeType = string.Empty;
        /// <summary>
        /// -1 is the starting value until a stored setting replaces it; the same value is written
        /// out and read back as text "-1".
        /// </summary>
        protected int mDefaultCategoryID = -1;
        /// <summary>
        /// Both column lists start empty rather than null, so DoSerializeSettings can enumerate
        /// them and write an empty block for a new instance.
        /// </summary>
        protected List<ChecklistFormColumnSetting> mColumnSettings = new List<ChecklistFormColumnSetting>();
        protected List<ChecklistFormColumnSetting> mTemplateColumnSettings = new List<ChecklistFormColumnSetting>();
        #region Constructors

        /// <summary>
        /// Private constructor; use the factory methods.
        /// </summary>
        private AuditSettings()
        {

        }

        /// <summary>
        /// Creates settings for the specified ID.
        /// </summary>
        private AuditSettings(int ID)
            : this()
        {
            // The settings ID is the value passed to NewAuditSettings, so it is the same key that
            // Criteria, NewCriteria and ReFetch use.
            SetID(ID);
        }


        #endregion

        #region Properties

        /// <summary>
        /// Shows new audit command in the Audit form when newing an Audit
        /// </summary>
        public bool ShowNewAudit
        {
            get { return mShowNewAudit; }
            set { mShowNewAudit = value; }
        }

        /// <summary>
        /// Shows new audit form when starting new audit from the wizard
        /// </summary>
        public bool ShowNewAuditFromWizard
        {
            get { return mShowNewAuditFromWizard; }
            set { mShowNewAuditFromWizard = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether audit schedule is confirmd. default value is true
        /// </summary>
        public bool WizardScheduleConfirmed
        {
            get { return mWizardScheduleConfirmed; }
            set { mWizardScheduleConfirmed = value; }
        }

        /// <summary>
        /// Gets or sets default scope type (process / structure)
        /// </summary>
        public string DefaultRelationshipScopeType
        {
            get { return mDefaultRelationshipScopeType; }
            set { mDefaultRelationshipScopeType = value; }
        }

        /// <summary>
        /// Gets or sets default scope title type (entity / process / structure)
        /// </summary>
        public string DefaultTitleScopeType
        {
            get { return mDefaultTitleScopeType; }
            set { mDefaultTitleScopeType = value; }
        }


        /// <summary>
        /// Gets or sets default category id 
        /// </summary>
        public int DefaultCategoryID
        {
            get { return mDefaultCategoryID; }
            set { mDefaultCategoryID = value; }
        }

        /// <summary>
        /// Gets or sets checklist column settings
        /// </summary>
        public List<ChecklistFormColumnSetting> ChecklistFormColumnSettings
        {
            // Returns the live list, so changes made by callers are what the next
            // DoSerializeSettings writes; the setter replaces the list object outright.
            get { return mColumnSettings; }
            set { mColumnSettings = value; }
        }

        /// <summary>
        /// Gets or sets checklist column settings for checklist template
        /// </summary>
        public List<ChecklistFormColumnSetting> ChecklistTemplateFormColumnSettings
        {
            get { return mTemplateColumnSettings; }
            set { mTemplateColumnSettings = value; }
        }
        #endregion
        public override string DefaultKeywordSearchFields
        {
            get { return CDefaultKeywordSearchFields; }
        }
        #region Factory Methods

        /// <summary>
        /// Returns a new Audit Settings for the specified person ID.
        /// </summary>
        public static AuditSettings NewAuditSettings(int personID)
        {
            return new AuditSettings(personID);
        }

        /// <summary>
        /// Returns an existing AuditSettings by the specified ID. Returns null if object can not be retrieved.
        /// </summary>
        public static AuditSettings GetAuditSettings(int id)
        {
            // Loads through Session2 with a Criteria keyed by the ID; the "as" cast gives null
            // when no AuditSettings comes back.
            return Session2.Instance().GetObject(new Criteria(id)) as AuditSettings;
        }


        #endregion

        #region DataAccess

        /// <summary>
        /// Called by the server side DataPortal prior to calling the 
        /// requested DP method.
        /// </summary>
        /// <param name="criteria">The selection criteria, or null if none was specified.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria subCriteria = (Criteria)criteria;
            // The base class loads the stored data first, and the ID is then set from the criteria
            // so the instance carries the key it was requested by.
            base.Fetch(subCriteria.ID);
            SetID(subCriteria.ID);
        }

        public override string FriendlyName { get { return "AuditSettings"; } }

        /// <summary>
        /// Reloads using the current ID, the same key that NewCriteria wraps for the session.
        /// </summary>
        protected override void ReFetch()
        {
            base.Fetch(ID);
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }





        /// <summary>
        /// Only the two display flags are copied from another AuditSettings; the scope types,
        /// category, schedule flag and column layouts here keep their current values. A source of
        /// another type copies nothing here and goes straight to the base merge.
        /// </summary>
        public override void MergeSettings(SettingsBase settings)
        {

            AuditSettings source = settings as AuditSettings;

            if (source != null)
            {
              
                ShowNewAudit = source.ShowNewAudit;
                ShowNewAuditFromWizard = source.ShowNewAuditFromWizard;
            }
            base.MergeSettings(settings);


        }

        #endregion

        #region Data Access - Settings

        /// <summary>
        /// Serilaize Settings
        /// </summary>            
        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            
            // The base elements are written first. Deserialization reads every element below,
            // the column-setting blocks included, from the whole document, so their order does not
            // matter.
            base.DoSerializeSettings(writer);
            
            //Write Element
            writer.WriteStartElement("mShowNewAudit");
            //Write atrribute value       
            writer.WriteAttributeString("Val", Convert.ToString(ShowNewAudit));
            //End write element
            writer.WriteEndElement();

            writer.WriteStartElement("mShowNewAuditFromWizard");
            writer.WriteAttributeString("Val", Convert.ToString(ShowNewAuditFromWizard));
            writer.WriteEndElement();

            writer.WriteStartElement("mWizardScheduleConfirmed");
            writer.WriteAttributeString("Val", Convert.ToString(WizardScheduleConfirmed));
            writer.WriteEndElement();

            writer.WriteStartElement("mDefaultRelationshipScopeType");
            writer.WriteAttributeString("Val", DefaultRelationshipScopeType);
            writer.WriteEndElement();


            writer.WriteStartElement("mDefaultTitleScopeType");
            writer.WriteAttributeString("Val", DefaultTitleScopeType);
            writer.WriteEndElement();

            writer.WriteStartElement("mDefaultCategoryID");
            // Written as text and parsed back as an integer in DoDeserializeSettings.
            writer.WriteAttributeString("Val", Convert.ToString(DefaultCategoryID));
            writer.WriteEndElement();

            writer.WriteStartElement("ChecklistFormColumnSettings");
            foreach (ChecklistFormColumnSetting colSetting in mColumnSettings)
            {
                writer.WriteStartElement("Column");

                writer.WriteAttributeString("Name", colSetting.ColumnName);

                writer.WriteAttributeString("VisibleIndex", Convert.ToString(colSetting.VisibleIndex));

                writer.WriteAttributeString("Width", Convert.ToString(colSetting.Width));

                writer.WriteEndElement();

            }

            writer.WriteEndElement();

            //  mTemplateColumnSettings
            writer.WriteStartElement("ChecklistTemplateFormColumnSettings");
            foreach (ChecklistFormColumnSetting colSetting in mTemplateColumnSettings)
            {
                writer.WriteStartElement("Column");

                writer.WriteAttributeString("Name", colSetting.ColumnName);

                writer.WriteAttributeString("VisibleIndex", Convert.ToString(colSetting.VisibleIndex));

                writer.WriteAttributeString("Width", Convert.ToString(colSetting.Width));

                writer.WriteEndElement();

            }

            writer.WriteEndElement();


        }

        /// <summary>
        /// Only the two display flags are reset to true here; the other audit fields keep whatever
        /// values they hold.
        /// </summary>
        protected override void DoResetToDefaults()
        {
            base.DoResetToDefaults();
            mShowNewAudit = true;
            mShowNewAuditFromWizard = true;
        }


        protected override void DoDeserializeSettings(string settings, XmlTextReader reader)
        {
            // Streaming pass over any column blocks that sit at the reader's current position,
            // before the base class reads its own elements from the reader.
            while ((reader.Name == "ChecklistFormColumnSettings" )||
                (reader.Name == "ChecklistTemplateFormColumnSettings"  ))
            {
                string name = reader.Name;
                List<ChecklistFormColumnSetting> colSettings = new List<ChecklistFormColumnSetting>();
                // Captured before Read moves the reader off the element: a self-closing block such
                // as an empty column list has no end tag, so the extra Read below must be skipped
                // for it.
                bool isEmpty = reader.IsEmptyElement;
                reader.Read();
                while (reader.Name == "Column")
                {
                    // Each Column element carries its values as attributes, so the reader moves to
                    // each attribute in turn instead of reading child nodes.
                    reader.MoveToAttribute("Name");
                    string fName = reader.ReadContentAsString();

                    reader.MoveToAttribute("VisibleIndex");
                    // Convert.ToInt32 turns text such as "2" into 2 and throws FormatException on
                    // non-numeric text.
                    int visibleIndex = Convert.ToInt32(reader.Value);
                    reader.MoveToAttribute("Width");
                    int width = Convert.ToInt32(reader.Value);
                    colSettings.Add(new ChecklistFormColumnSetting { ColumnName = fName,  VisibleIndex = visibleIndex, Width = width });
                    // Advances past the current Column so the loop test sees the next sibling or
                    // the block's end tag.
                    reader.Read();
                }
                if (!isEmpty)
                    reader.Read();
                // The block name recorded before reading decides which of the two lists the result
                // replaces.
                if (name == "ChecklistFormColumnSettings")
                {
                    mColumnSettings = colSettings;
                }
                else
                {
                    mTemplateColumnSettings = colSettings;
                }
            }

            base.DoDeserializeSettings(settings, reader);

            // The whole settings string is parsed again so each element below is found by name
            // wherever it sits in the document.
            XDocument root = XDocument.Parse(settings);

            // enumerating through the received settings and assigning values
            IEnumerable<XElement> rootElements = root.Root.Elements();
            // Each flag is read from the "Val" attribute that DoSerializeSettings wrote with
            // Convert.ToString, for example "True".
            mShowNewAudit = AssignValue<bool>(rootElements, "mShowNewAudit", "Val");
            mShowNewAuditFromWizard = AssignValue<bool>(rootElements, "mShowNewAuditFromWizard", "Val");
            mWizardScheduleConfirmed = AssignValue<bool>(rootElements, "mWizardScheduleConfirmed", "Val");
            // A missing element or attribute yields null through the null-conditional access and
            // the string cast, and the ?? turns that into an empty string, matching the field's
            // starting value.
            mDefaultRelationshipScopeType = (string)root.Root.Element("mDefaultRelationshipScopeType")?.Attribute("Val") ?? string.Empty;
            mDefaultTitleScopeType = (string)root.Root.Element("mDefaultTitleScopeType")?.Attribute("Val") ?? string.Empty;
            mDefaultCategoryID = AssignValue<int>(rootElements, "mDefaultCategoryID", "Val");

            // These lists replace only the lists whose block is present; when a block is absent,
            // the list keeps what the streaming pass or the field initializer left.
            XElement columnBlock = root.Root.Element("ChecklistFormColumnSettings");
            if (columnBlock != null)
                mColumnSettings = ReadColumnSettings(columnBlock);
            XElement templateColumnBlock = root.Root.Element("ChecklistTemplateFormColumnSettings");
            if (templateColumnBlock != null)
                mTemplateColumnSettings = ReadColumnSettings(templateColumnBlock);
        }

        private static List<ChecklistFormColumnSetting> ReadColumnSettings(XElement block)
        {
            // For a Column with Name "A", VisibleIndex "2" and Width "120", this yields a setting
            // with those values. A missing numeric attribute casts to a null string, which
            // Convert.ToInt32 turns into 0.
            return block.Elements("Column").Select(c => new ChecklistFormColumnSetting
            {
                ColumnName = (string)c.Attribute("Name"),
                VisibleIndex = Convert.ToInt32((string)c.Attribute("VisibleIndex")),
                Width = Convert.ToInt32((string)c.Attribute("Width"))
            }).ToList();
        }

        #endregion

        #region Criteria

        [Serializable()]
        protected class Criteria : CriteriaBase
        {
            /// <summary>
            /// The ID starts at -1 until the constructor assigns the requested value.
            /// </summary>
            public int ID = -1;
            public Criteria(int id)
                : base(typeof(AuditSettings))
            {
                ID = id;

            }
        }

        #endregion

    }
}
