/*
 * Maps the DateTime.MinValue and DateTime.MaxValue markers to null and returns any other date
 * unchanged as a nullable DateTime.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Class to help with handling LorbeLia dates. 
    /// </summary>
    public static class NullDateHelper
    {
        public static DateTime? DateTimeToNullableDateTime(this DateTime lorbeLiaDateTime)
        {
            if (lorbeLiaDateTime == DateTime.MinValue || lorbeLiaDateTime == DateTime.MaxValue)
                return null;
            return lorbeLiaDateTime;
        }
    }
}
