/*
 * Turns a mandatory field ID into the text and checks built around it. The property name comes
 * from the field's selector expression in IncidentClosureMandatoryFieldDefinitions, and the
 * identifier and description are both built from that name. Validation builds an int-typed
 * accessor for the named property, runs it on an incident and treats only positive values as
 * filled.
 */
using System;
using System.Linq.Expressions;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    public static class IncidentMandatoryFieldHelper
    {
        #region Constants
        public const string CapaClosureMandatoryField = "CAPAClosureMandatoryField";
        #endregion

        #region Public Methods
        public static string GetPropertyNameForField(IncidentMandatoryField field)
        {
            return GetPropertyNameForFieldID(field.ID);
        }

        public static string GetPropertyNameForFieldID(int fieldID)
        {
            Expression<Func<Incident, object>> expression = 
                IncidentClosureMandatoryFieldDefinitions.GetExpressionForFieldID(fieldID);

            return ExpressionHelper.PropertyName<Incident>(expression);
        }

        public static string GetErrorMessageForMandatoryField(int fieldID)
        {
            // Every field gets an empty error text whatever its ID.
            return string.Empty;
        }

        public static string GetMandatoryFieldIdentifier(int fieldID)
        {
            // Prefix plus property name, for example "CAPAClosureMandatoryField" + "SeverityID"
            // gives "CAPAClosureMandatoryFieldSeverityID".
            return string.Format("{0}{1}", CapaClosureMandatoryField, GetPropertyNameForFieldID(fieldID));
        }

        public static bool FieldIsNotNullForIncident(IncidentMandatoryField mandatoryField, Incident incident)
        {
            Expression<Func<Incident, int>> expression = GetExpressionForField(mandatoryField, incident);

            // The expression is compiled on each call, so checking many fields or incidents
            // repeats the compilation every time.
            Func<Incident, int> func = expression.Compile();
            
            int value = func(incident);

            // The int is boxed when passed as object, so the check reduces to value > 0: a value
            // of 0 or a negative ID counts as missing.
            return ValueIsNotNull(value);
        }

        private static bool ValueIsNotNull(object value)
        {
            return value is int && (int)value > 0;
        }

        public static Expression<Func<Incident, int>> GetExpressionForField(IncidentMandatoryField field, Incident incident)
        {
            return ExpressionHelper.ExpressionForProperty<Incident, int>(incident, field.PropertyName);
        }
        public static IncidentMandatoryField NewIncidentMandatoryField(int id)
        {
            return IncidentMandatoryField.NewIncidentMandatoryField(id);
        }
        #endregion

        #region Internal

        public static string GetDescriptionTextForFieldID(int fieldPropertyID)
        {
            return string.Format("A {0} is required to close the Record", GetCustomisableNameForProperty(fieldPropertyID));
        }

        private static string GetCustomisableNameForProperty(int propertyID)
        {
            string propertyName = GetPropertyNameForFieldID(propertyID);
            // Doubled braces give literal braces, so "SeverityID" becomes "{Incident.SeverityID}",
            // a placeholder text wrapped in braces.
            return string.Format("{{Incident.{0}}}", propertyName);
        }
        #endregion
    }
}
