using System;
using System.Data;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;

namespace IxteLin.Core.Utils.FormLayout
{
    public class FormChangeFinder
    {
        /// <summary>
        /// Checks to see if the specified form's XML layout has been changed.
        /// </summary>
        /// <param name="form">The object to check for layout changes against the specified version and date.</param>
        /// <param name="currVersion">The version to compare against.</param>
        /// <param name="lastUpdated">The the date and time the object last changed.</param>
        /// <returns>True if the object has changed.</returns>
        public static bool HasFormChanged(ReportForm form, string currVersion, DateTime lastUpdated)
        {
            // Checks run cheapest first. The per-element check queries the database once per
            // element and stops at the first changed one. A new or deleted form always counts as
            // changed.
            return (form.IsNew
                    || form.ID < 0
                    || !VersionComparer.AreVersionsEqual(currVersion, form.Version)
                    || form.ElementCollection.Any(element => HasFieldChanged(element.ElementName, lastUpdated)));
        }

        /// <summary>
        /// Checks to see if the form has been deleted.
        /// </summary>
        /// <param name="form">The form object to check.</param>
        /// <returns>True if the form's ID isn't correctly set.</returns>
        public static bool HasFormBeenDeleted(ReportForm form)
        {
            // These are the same two tests that open HasFormChanged, so a deleted form is also
            // reported as changed.
            return (form.IsNew || form.ID < 0);
        }

        /// <summary>
        /// Checks to see if the formElementField's XML layout has been changed.
        /// </summary>
        /// <param name="elementGuid">The name of the element to check for layout changes against the specified date.</param>
        /// <param name="lastUpdated">The the date and time the object last changed.</param>
        /// <returns>True if the object has changed.</returns>
        private static bool HasFieldChanged(string elementGuid, DateTime lastUpdated)
        {
            object hvFieldLastUpdated = DatabaseHelper.ExecuteScalar(
                            CommandType.Text,
                            string.Format("SELECT LastUpdated FROM UIElement WHERE ElementName = '{0}'", (elementGuid ?? string.Empty).Replace("'", "''")),
                            IdentityUtils.GetCurrentUserConnectionID()
                        );
            // No row gives null and a NULL column gives DBNull, which fails the DateTime test;
            // both count as changed. A timestamp equal to lastUpdated counts as unchanged.
            return (hvFieldLastUpdated == null
                    || !(hvFieldLastUpdated is DateTime)
                    || (DateTime)hvFieldLastUpdated > lastUpdated);
        }
    }
}
