using System;

namespace CSLA
{
  /// <summary>
  /// A date that can be empty. An empty date is DateTime.MinValue when EmptyIsMin is true, else
  /// DateTime.MaxValue; it shows as "" in Text and goes to the database as DBNull. Text is
  /// formatted with FormatString ("{0:d}" unless set).
  /// </summary>
  [Serializable()]
  public class SmartDate : IComparable
  {
    private DateTime mDate;
    private bool mEmptyIsMin;
    private string mFormatString = "{0:d}";

    public SmartDate() : this(true)
    {
    }

    public SmartDate(bool emptyIsMin)
    {
      mEmptyIsMin = emptyIsMin;
      mDate = emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
    }

    public SmartDate(DateTime value) : this(value, true)
    {
    }

    public SmartDate(DateTime value, bool emptyIsMin)
    {
      mEmptyIsMin = emptyIsMin;
      mDate = value;
    }

    public SmartDate(string value) : this(value, true)
    {
    }

    public SmartDate(string value, bool emptyIsMin)
    {
      mEmptyIsMin = emptyIsMin;
      mDate = StringToDate(value, emptyIsMin);
    }

    public DateTime Date
    {
      get { return mDate; }
      set { mDate = value; }
    }

    public string FormatString
    {
      get { return mFormatString; }
      set { mFormatString = value; }
    }

    /// <summary>
    /// The date in FormatString, or "" when empty. Setting it accepts a date, "" for empty, and
    /// the shortcuts t/today/., y/yesterday/-, tom/tomorrow/+.
    /// </summary>
    public string Text
    {
      get { return IsEmpty ? string.Empty : string.Format(mFormatString, mDate); }
      set { mDate = StringToDate(value, mEmptyIsMin); }
    }

    public bool EmptyIsMin
    {
      get { return mEmptyIsMin; }
    }

    public bool IsEmpty
    {
      get { return mEmptyIsMin ? mDate.Equals(DateTime.MinValue) : mDate.Equals(DateTime.MaxValue); }
    }

    public object DBValue
    {
      get { return IsEmpty ? (object)DBNull.Value : mDate; }
    }

    public override string ToString()
    {
      return Text;
    }

    public string ToString(string format)
    {
      return IsEmpty ? string.Empty : mDate.ToString(format);
    }

    public DateTime Add(TimeSpan value)
    {
      return mDate.Add(value);
    }

    public DateTime Subtract(TimeSpan value)
    {
      return mDate.Subtract(value);
    }

    public TimeSpan Subtract(DateTime value)
    {
      return mDate.Subtract(value);
    }

    /// <summary>
    /// Two empty dates are equal; otherwise the dates are compared. A string is read as Text is.
    /// </summary>
    public int CompareTo(SmartDate value)
    {
      if (value == null)
        return 1;
      if (IsEmpty && value.IsEmpty)
        return 0;
      return mDate.CompareTo(value.Date);
    }

    public int CompareTo(object value)
    {
      if (value == null || value is SmartDate)
        return CompareTo((SmartDate)value);
      if (value is string)
        return CompareTo(new SmartDate((string)value, mEmptyIsMin));
      if (value is DateTime)
        return CompareTo(new SmartDate((DateTime)value, mEmptyIsMin));
      throw new ArgumentException("Value is not a date", "value");
    }

    public static DateTime StringToDate(string value, bool emptyIsMin)
    {
      string text = value == null ? string.Empty : value.Trim().ToLower();
      if (text.Length == 0)
        return emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
      if (text == "t" || text == "today" || text == ".")
        return DateTime.Today;
      if (text == "y" || text == "yesterday" || text == "-")
        return DateTime.Today.AddDays(-1);
      if (text == "tom" || text == "tomorrow" || text == "+")
        return DateTime.Today.AddDays(1);
      DateTime result;
      if (DateTime.TryParse(value, out result))
        return result;
      throw new ArgumentException("String value can not be converted to a date");
    }
  }
}
