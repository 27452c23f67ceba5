using System;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using Session = OblaVo.CSLAUtils.Session.Session2;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Auto generated child collection class that use the admin tool to create class and stored procedures.
    /// It inherits BacchusBusinessCollectionBase2 class in the BacchusBusinessObjects assembly.
    /// </summary>
    [Serializable()]
    public class IncidentMandatoryFieldsCollection : BacchusBusinessCollectionBase2
    {

        #region Criteria
        /// <summary>
        /// Type specific criteria used to fetch an instance of the collection.
        /// </summary>
        [Serializable()]
        private class Criteria : BacchusBusinessCollectionBase.DefaultCriteria
        {
            /// <summary>
            /// Initializes an instance of the Criteria class.
            /// </summary>
            /// <param name="id">The ID of the parent object.</param>
            public Criteria(int id) : base(id, typeof(IncidentMandatoryFieldsCollection))
            {
            }
        }
        #endregion // Criteria

        #region Constructors
        /// <summary>
        /// Initializes an instance of the IncidentMandatoryFieldsCollection class.
        /// The protected default constructor prevents users from creating an instance with the new keyword.
        /// </summary>
        protected IncidentMandatoryFieldsCollection() 
        {
            //no op
        }

        /// <summary>
        /// An empty, unsaved collection, used by new field sets until they are fetched.
        /// </summary>
        public static IncidentMandatoryFieldsCollection NewIncidentMandatoryFieldsCollection()
        {
            return new IncidentMandatoryFieldsCollection();
        }

        public static IncidentMandatoryFieldsCollection GetIncidentMandatoryFieldsCollection(IncidentMandatoryFieldSet parent)
        {
            // Loads the fields assigned to the parent set, keyed by the parent's ID.
            return Session.Instance().GetList
                (
                    new Criteria(parent.ID)
                ) 
                as IncidentMandatoryFieldsCollection;
        }

		#endregion // Constructors

		#region Data Access

		protected override BacchusBusinessBase2 PopulateChildObject(CSLA.Data.SafeDataReader reader)
		{	
			// Column 0 holds the field ID, and the other properties are rebuilt from it rather
			// than read from the row.
			var incidentMandatoryField = IncidentMandatoryField.NewIncidentMandatoryField(reader.GetInt32(0));
			// Marked as old so that saving the collection does not insert rows that were loaded
			// from the database.
			incidentMandatoryField.SetOld();
		    return incidentMandatoryField;
		}

        protected override string FetchSprocName
        {
            get
            {
                return "SelectIncidentMandatoryFieldsByIncidentMandtoryFieldSetID";
            }
        }

        #endregion // Data Access

		#region Object Model

        /// <summary>
        /// Gets a specific IncidentMandatoryField object.
        /// </summary>
        /// <returns>A IncidentMandatoryField object.</returns>
        public IncidentMandatoryField this[int index]
        {
            get
            {
                return List[index] as IncidentMandatoryField;
            }
        }

        public void AddNewField(int fieldID)
        {
            // Adding a field ID that is already present does nothing, so IDs stay unique within a
            // set.
            if (!Contains(fieldID))
                List.Add(IncidentMandatoryField.NewIncidentMandatoryField(fieldID));            
        }
        #endregion // Object Model

    }

}
