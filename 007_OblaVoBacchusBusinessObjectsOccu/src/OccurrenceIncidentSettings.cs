/*
 * Holds the occurrence-incident module settings: a list of export transform file paths and a
 * default export directory. Both are written to and read back from XML through hooks of the module
 * settings base class, and each hook runs the base logic first. Serializing writes one element per
 * transform path and one element for the directory. Deserializing reads them back only when those
 * elements are present. Resetting to defaults empties the transform list.
 */
#pragma warning disable 0169
#pragma warning disable 0649

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Data;
using System.Security;
using System.Security.Permissions;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Holds the settings of the occurrence incident module.
    /// </summary>
    [Serializable]
    public class OccurrenceIncidentSettings : ModuleSettingsBase<OccurrenceIncidentSettings>
    {
        #region declarations
        /// <summary>
        /// An untyped list; serialization casts each entry to string, so any non-string entry makes
        /// the foreach throw.
        /// </summary>
        protected ArrayList mExportTransformFiles = new ArrayList();
        protected string mDefaultExportDirectory;
        #endregion

        #region constructors
        /// <summary>
        /// Create an empty <see cref="Settings"/> instance.
        /// </summary>
        private OccurrenceIncidentSettings()
        {

        }

        /// <summary>
        /// Create a new <see cref="Settings"/> instance.
        /// </summary>
        /// <param name="ID">Settings ID</param>
        private OccurrenceIncidentSettings(int ID) 
        {
            // The given value is used directly as the settings ID.
            SetID(ID);
        }
        #endregion

        #region factories

        public ArrayList ExportTransformFiles
        {
            get { return mExportTransformFiles; }
            // The setter replaces the list reference itself, so the caller and these settings then
            // share one list.
            set { mExportTransformFiles = value; }
        }

        public string DefaultExportDirectory
        {
            get { return mDefaultExportDirectory; }
            set { mDefaultExportDirectory = value; }
        }

        /// <summary>
        /// The person ID passed in becomes the settings ID.
        /// </summary>
        public static OccurrenceIncidentSettings NewOccurrenceIncidentSettings(int personID)
        {
            return new OccurrenceIncidentSettings(personID);
        }

        /// <summary>
        /// Loads through the shared Session using the ID and this settings type as criteria.
        /// </summary>
        public static OccurrenceIncidentSettings GetOccurrenceIncidentSettings(int id)
        {
            return (OccurrenceIncidentSettings)Session.Instance().GetObject(new DefaultCriteria(id, typeof(OccurrenceIncidentSettings)));
        }

        #endregion
        protected override void DoResetToDefaults()
        {
            // Carry base logic first
            base.DoResetToDefaults();

            // Only the transform list is cleared; DefaultExportDirectory keeps its current value.
            ExportTransformFiles.Clear();
        }

        protected override void DoSerializeSettings(XmlTextWriter writer)
        {
            // Carry base logic
            base.DoSerializeSettings(writer);

            // ExportTransformFiles
            writer.WriteStartElement("mExportTransformFiles");
            // Produces one child element for each path, e.g. two paths give two
            // ExportTransformFile elements, each with a Path attribute.
            foreach (string fullPath in ExportTransformFiles)
            {
                writer.WriteStartElement("ExportTransformFile");
                writer.WriteAttributeString("Path", fullPath);

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("mDefaultExportDirectory");
            // The directory is stored as a Path attribute on its own element beside the transform
            // list.
            writer.WriteAttributeString("Path", DefaultExportDirectory);
            writer.WriteEndElement();
        }

        protected override void DeserializeVersionedSettings(XDocument document)
        {
            // Carry base logic first
            base.DeserializeVersionedSettings(document);

            //ExportTransformFiles
            IEnumerable<XElement> elements = document.Root.Elements();
            // SingleOrDefault returns null when the element is absent and throws when it appears
            // more than once.
            XElement exportTransformFilesElement = elements.SingleOrDefault(el => el.Name == "mExportTransformFiles");
            if (exportTransformFilesElement != null)
            {
                foreach (XElement element in exportTransformFilesElement.Elements())
                {
                    // Single throws unless each child element has exactly one Path attribute.
                    string fullPath = element.Attributes().Single(att => att.Name == "Path").Value;
                    // Inserting at index 0 reverses the document order, e.g. paths A then B in the
                    // XML give the list [B, A]. Paths are added to whatever the list already
                    // holds.
                    ExportTransformFiles.Insert(0, fullPath);
                }
            }

            //DefaultExportDirectory
            XElement defaultExportDirectoryElement = elements.SingleOrDefault(el => el.Name == "mDefaultExportDirectory");
            // When the element is missing, DefaultExportDirectory keeps its existing value.
            if (defaultExportDirectoryElement != null)
                DefaultExportDirectory = defaultExportDirectoryElement.Attributes().Single(att => att.Name == "Path").Value;
        }
    }
}
