using System;
using CSLA;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Writes a date as the SmartDate text the business objects use: empty for no date
    /// (null or DateTime.MinValue).
    /// </summary>
    public static class SmartDateExtensions
    {
        public static string ToSmartDateCompatibleString(this DateTime date)
        {
            return new SmartDate(date).Text;
        }

        public static string ToSmartDateCompatibleString(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToSmartDateCompatibleString() : string.Empty;
        }
    }
}
