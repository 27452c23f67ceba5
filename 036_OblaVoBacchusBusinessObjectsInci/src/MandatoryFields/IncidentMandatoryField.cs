/*
 * Represents one required Incident property, identified by its field ID, as a child of a mandatory
 * field set. The factory sets the ID and then derives the property name, description, error text
 * and identifier through IncidentMandatoryFieldHelper. IsValidForIncident checks an incident
 * against the field. For saving, the parent set's ID and the field ID are the only parameters, and
 * deletion goes through a named unassign procedure.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Implements the IncidentMandatoryField class.
    /// </summary>
    [Serializable()]
    public class IncidentMandatoryField : BacchusBusinessBase2
    {
        #region Properties

        public string PropertyName { get; private set; }

        public string ErrorText { get; private set; }

        public string Identifier { get; private set; }

        public string DescriptionText { get; private set; }

        #endregion

        #region Internal

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria() : base(typeof(IncidentTemplateAssignedSource))
            {
            }
        }

        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria();
        }

        protected override void ReFetch()
        {
        }

        #endregion

        #region Construction

        private IncidentMandatoryField()
        {
            // Marked as a child, so it is saved or deleted through its owning collection and set
            // rather than on its own.
            MarkAsChild();
        }

        public static IncidentMandatoryField NewIncidentMandatoryField(int fieldPropertyID)
        {
            var incidentManadatoryField = new IncidentMandatoryField();
            // The ID must be set first, because GetPropertyNameForField reads field.ID. For ID 9
            // the description becomes "A {Incident.SeverityID} is required to close the Record",
            // provided the property name resolves to SeverityID.
            incidentManadatoryField.SetID(fieldPropertyID);
            incidentManadatoryField.PropertyName = IncidentMandatoryFieldHelper.GetPropertyNameForField(incidentManadatoryField);
            incidentManadatoryField.DescriptionText = IncidentMandatoryFieldHelper.GetDescriptionTextForFieldID(fieldPropertyID);
            incidentManadatoryField.ErrorText = IncidentMandatoryFieldHelper.GetErrorMessageForMandatoryField(fieldPropertyID);
            incidentManadatoryField.Identifier = IncidentMandatoryFieldHelper.GetMandatoryFieldIdentifier(fieldPropertyID);
            return incidentManadatoryField;
        }        
        #endregion

        #region Data Access

        protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            var parameters = new System.Collections.ArrayList();
            // ParentID is sent as the field set ID and ID as the Incident property ID, so the
            // stored row is the pair linking a set to one field.
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("@IncidentMandatoryFieldSetID", ParentID, string.Empty));
            parameters.Add(DataAccess.ConnectionFactory.GetParameter("@IncidentPropertyID", ID, string.Empty));
            return (System.Data.IDataParameter[])parameters.ToArray( typeof( System.Data.IDataParameter ) );  
        }

        #endregion

        #region Public Methods

        public bool IsValidForIncident(Incident incident)
        {
            return IncidentMandatoryFieldHelper.FieldIsNotNullForIncident(this, incident);
        }
        #endregion

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Without a parent server object there is nothing to look the field up in, so null is
            // returned.
            if (parentServerObject == null)
                return null;

            IncidentMandatoryFieldSet fieldSet = parentServerObject as IncidentMandatoryFieldSet;

            // Finds the server copy by matching this field's ID in the parent set's
            // MandatoryFields.
            return fieldSet.MandatoryFields.ItemByID(this.ID);
        }

        protected override string DeleteSProcName
        {
            get
            {
                return "UnassignMandatoryFieldByFieldSetIDAndFieldID";
            }
        }

        public override string FriendlyName
        {
            get
            {
                // Lists and messages show the Incident property name, such as SeverityID, rather
                // than a separate display label.
                return PropertyName;
            }
        }

    }
}
