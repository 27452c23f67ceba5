/*
 * Turns a possibly dotted field path into a bare field name for display, and hides key columns and
 * business-object state properties by returning null for them. GetListName gives the same list
 * name, "Fields", for any list passed in.
 */
using System.Collections;
using System.Text.RegularExpressions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class DataDictionary
    {
        /// <summary>
        /// The optional group greedily takes everything up to the last dot, so name captures only
        /// the final segment: "Incident.StatusID" gives "StatusID", "a.b.c" gives "c", and a name
        /// with no dot is captured whole.
        /// </summary>
        private static Regex Pattern = new Regex(@"(.*\.)?(?<name>[^.]*)", RegexOptions.Compiled);

        public static string GetListName(IList list)
        {
            return "Fields";
        }

        /// <summary>
        /// Returns null for any stripped name in the case list below (key columns ending in ID plus
        /// state properties such as IsDirty and IsValid); every other name comes back without its
        /// prefix. An empty fieldName gives an empty string.
        /// </summary>
        public static string GetFieldName(IList list, string fieldName)
        {
            string s = Pattern.Match(fieldName).Result("${name}");
            // The match is case-sensitive, so "statusid" falls through to default and is returned.
            switch (s)
            {
                case "AuditID":
                case "ClosedByPersonID":
                case "CompletedByPersonID":
                case "CreatedByPersonID":
                case "CurrencyID":
                case "IncidentID":
                case "IncidentStageID":
                case "IncidentStageTypeID":
                case "IncidentSourceTypeID":
                case "IncidentTemplateID":
                case "OwnerPersonID":
                case "ParentID":
                case "RaisedAgainstAreaOfStandardID":
                case "RaisedAgainstDepartmentID":
                case "RaisedAgainstPersonID":
                case "RaisedAgainstProcessID":
                case "RaisedAgainstRevisionID":
                case "RaisedAgainstSupplierID":
                case "RaisingContactID":
                case "RaisingCustomerID":
                case "RaisingPersonID":
                case "RecordedByPersonID":
                case "ResolutionID":
                case "RootCauseID":
                case "SeverityID":
                case "StatusID":
                case "UserDefinedField1ID":
                case "UserDefinedField2ID":
                case "UserDefinedField3ID":
                case "UserDefinedField4ID":
                case "UserDefinedField5ID":
                case "BrokenRulesCollection":
                case "ID":
                case "IsDeleted":
                case "IsDirty":
                case "IsNew":
                case "IsSavable":
                case "IsThisDirty":
                case "IsUpdating":
                case "IsValid":
                    return null;

                default:
                    return s;
            }
        }
    }
}
