using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>Extensions</summary>
    public static class Extensions
    {
        /// <summary>Determines whether the specified data record has column.</summary>
        /// <param name="dr">The dr.</param>
        /// <param name="columnName">Name of the column.</param>
        public static bool HasColumn(this IDataRecord dr, string columnName)
        {
            // Matching ignores case, so "Name" finds a column "NAME"; a record with no fields
            // returns false.
            for (int i = 0; i < dr.FieldCount; i++)
            {
                if (dr.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
