/*
 * Static predicates of the shape (item, filterValue) that decide whether a list item passes a
 * filter. Each one first checks the item's runtime type and returns false for any other type, so
 * they can be applied to mixed lists.
 */
using OblaVo.Bacchus.BusinessObjects.Occurrences.Folders;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public static class FilterHelpers
    {
        /// <summary>
        /// Only return types where the associated report form is active and not archived.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="filterValue"></param>
        public static bool ActiveReportTypeFilter(object item, object filterValue)
        {
            if (! (item is ROReportType))
            {
                return false;
            }
            ROReportType type = (ROReportType)item;
            // Passes only report types that have a linked form (ReportFormID not -1) whose form is
            // both active and not archived.
            if (type.ReportFormID != -1 && 
                type.ReportFormIsActive && !type.ReportFormIsArchived)
            {
                return true;
            }
            return false;
        }

        public static bool SummaryUIElementFilter(object item, object filterValue)
        {
            if (!(item is ROSummaryUIElement))
            {
                return false;
            }
            ROSummaryUIElement element = (ROSummaryUIElement)item;
            // Compares with ordinal ==, so only the exact lowercase "string" passes; "String" does
            // not.
            if(element.DataType == "string")
            {
                return true;
            }
            return false;
        }

        public static bool IncidentFoldersFilter(object item, object filterValue)
        {
            OccurrenceIncidentFolder f = item as OccurrenceIncidentFolder;
            ArrayList ids = filterValue as ArrayList;

            // Both folder filters expect filterValue as an ArrayList of boxed ints; any other
            // type, or null, rejects every item.
            if (f == null || ids == null) return false;

            // A linear scan of the ID list, so an empty ArrayList rejects every folder.
            foreach (int id in ids)
            {
                if (f.ID == id)
                    return true;
            }

            return false;
        }

        public static bool OccurrenceFoldersFilter(object item, object filterValue)
        {
            OccurrenceFolder f = item as OccurrenceFolder;
            ArrayList ids = filterValue as ArrayList;

            if (f == null || ids == null) return false;

            foreach (int id in ids)
            {
                if (f.ID == id)
                    return true;
            }

            return false;
        }
    }

}
