#region BACCHUS Using Headers

using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Core;

#endregion

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
    /// <summary>
    /// Stores all Occurrence/Incident information required in a read-only state so as to avoid locking on the database.
    /// </summary>
    [Serializable()]
    public class ROOccurrenceIncidentTemplate
        : BacchusReadOnlyBase<ROOccurrenceIncidentTemplate>
    {
        #region Variables

        

        #region Private Variables

        /// <summary>
        /// The variable in which the name of this <see cref="ROOccurrenceIncidentTemplate"/> is held.
        /// </summary>
        private string mName;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ROOccurrenceIncidentTemplate"/> class.
        /// </summary>
        private ROOccurrenceIncidentTemplate()
        {
            // require use of factory method
        }

        #endregion

        #region Properties

        #region Data Properties

        /// <summary>
        /// Gets the name of the Occurrence/Incident.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a value indicating the identity value for this object.
        /// </summary>
        /// <returns>If there is an existing identity column, this value is returned, otherwise this object returns null.</returns>
        protected override object GetIdValue()
        {
            // The ID set by a fetch or by the factory is the identity used to compare read-only
            // templates.
            return ID;
        }
        #endregion

        #region Update

        #region Helpers

        /// <summary>
        /// Updates the <see cref="OccurrenceIncidentTemplate"/>. -Applies any changes to the Name which may
        /// be made from any of the UI using this <see cref="ROOccurrenceIncidentTemplate"/>.
        /// </summary>
        /// <param name="newName"></param>
        internal void UpdateName(string newName)
        {
            // The name is changed in place and EndUpdate is sent so that listeners can refresh
            // what they show.
            mName = newName;
            Notify("EndUpdate", this);
        }
        #endregion
        #endregion

        #region Select Properties

        /// <summary>
        /// Gets the properties that will be returned from a query.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            // The field order matters: the fetch by position expects ID in column 0 and Name in
            // column 1.
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field("OccurrenceIncidentTemplate.ID"));
            fields.Add(new Field("OccurrenceIncidentTemplate.Name"));
            return fields;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Retrieves the specified instance of the object from the SafeDataReader passed in.
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <param name="textBased">Determines whether the <see cref="Csla.Data.SafeDataReader"/> was passed-in using the 'fast load', alternative, method.</param>
        /// <returns>The object retrieved from the database.</returns>
        public static ROOccurrenceIncidentTemplate GetROOccurrenceIncidentTemplate(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentTemplate oiTemplate = new ROOccurrenceIncidentTemplate();

            oiTemplate.Fetch(reader, textBased);

            return oiTemplate;
        }

        /// <summary>
        /// Creates a new read only instance of this class
        /// </summary>
        /// <param name="template">The template on which to base the new read only incident template.</param>
        /// <returns>A new and populated ROOccurrenceIncidentTemplate.</returns>
        internal static ROOccurrenceIncidentTemplate NewROOccurrenceIncidentTemplate(OccurrenceIncidentTemplate template)
        {
            ROOccurrenceIncidentTemplate roOITemplate = new ROOccurrenceIncidentTemplate();

            // Only the ID and name are copied from the editable template.
            roOITemplate.SetID(template.ID);
            roOITemplate.mName = template.Name;            

            return roOITemplate;
        }

        /// <summary>
        /// Copies the values of plain fields (=not children) into this object from the <see cref="Csla.Data.SafeDataReader"/> passed in.
        /// </summary>
        /// <param name="reader">The datasource to use.</param>
        /// <param name="textBased">Determines whether the <see cref="Csla.Data.SafeDataReader"/> was passed-in using the 'fast load', alternative, method.</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Text-based readers are read by column name; otherwise by position, ID first and Name
            // second.
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
            }
            else
            {
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
            }
        }
        #endregion
    }
}
