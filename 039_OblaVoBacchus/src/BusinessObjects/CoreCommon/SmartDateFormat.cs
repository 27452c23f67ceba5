using System;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// Class that performs date formatting using Regional Settings for its value.
  /// </summary>
  public static class SmartDateFormat
  {
    /// <summary>
    /// Applies the date format.
    /// </summary>
    /// <param name="dateValue">The date value.</param>
    public static void ApplyFormat(this ref SmartDate dateValue)
    {
      // An empty SmartDate keeps its existing format string.
      if (!dateValue.IsEmpty)
      {
        // Any non-midnight time uses "g", the short date plus short time. For example, 14:30 on a
        // day is shown as date and time, while midnight shows the date alone through "d".
        if (dateValue.Date.TimeOfDay > TimeSpan.Zero)
          dateValue.FormatString = "g";
        else
          dateValue.FormatString = "d";
      }
    }

  }
}
