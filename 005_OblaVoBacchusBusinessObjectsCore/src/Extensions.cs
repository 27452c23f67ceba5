using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public static class Extensions
    {
        /// <summary>
        /// Checks to see if the provided IDataRecord contains the provided column.
        /// </summary>
        public static bool HasColumn(this IDataRecord dr, string columnName)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                // Name comparison ignores case, so "id" matches a column named "ID".
                if (dr.GetName(i).Equals(columnName,
                    StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;      
        }  
    }
}
