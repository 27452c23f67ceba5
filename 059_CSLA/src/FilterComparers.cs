using System;
using System.ComponentModel;

namespace CSLA
{
  /// <summary>
  /// A filter of a FilterableCollectionBase: Compare tells whether an item passes. An inactive
  /// filter is skipped. Property names the item property the filter reads (GetFieldValue).
  /// </summary>
  [Serializable()]
  public abstract class FilterComparerBase
  {
    protected string mProperty;
    private bool mActive;
    /// <summary>
    /// The view this filter belongs to, set when it is added to one (or to its comparers).
    /// </summary>
    [NonSerialized()]
    protected internal FilterableCollectionBase mParent;

    protected FilterComparerBase(string property) : this(property, true)
    {
    }

    protected FilterComparerBase(string property, bool active)
    {
      mProperty = property;
      mActive = active;
    }

    public string Property
    {
      get { return mProperty; }
    }

    public bool Active
    {
      get { return mActive; }
      set
      {
        mActive = value;
        if (mParent != null)
          mParent.FiltersChanged();
      }
    }

    public abstract bool Compare(object obj);

    /// <summary>
    /// The value of the filtered property of obj (null when obj lacks it).
    /// </summary>
    protected object GetFieldValue(object obj)
    {
      if (obj == null)
        return null;
      PropertyDescriptor property = TypeDescriptor.GetProperties(obj)[mProperty];
      return property == null ? null : property.GetValue(obj);
    }

    protected static DateTime ToDate(object value)
    {
      if (value is SmartDate)
        return ((SmartDate)value).Date;
      if (value is string)
        return SmartDate.StringToDate((string)value, true);
      return Convert.ToDateTime(value);
    }
  }

  /// <summary>
  /// Passes items whose integer property shares a bit with the mask (e.g. a module flag).
  /// </summary>
  [Serializable()]
  public class BitwiseInComparer : FilterComparerBase
  {
    private long mMask;

    public BitwiseInComparer(string property, long mask) : base(property)
    {
      mMask = mask;
    }

    public override bool Compare(object obj)
    {
      object value = GetFieldValue(obj);
      return value != null && (Convert.ToInt64(value) & mMask) != 0;
    }
  }

  /// <summary>
  /// Passes items whose integer property lies between low and high, both included.
  /// </summary>
  [Serializable()]
  public class LongInRangeComparer : FilterComparerBase
  {
    private long mLow;
    private long mHigh;

    public LongInRangeComparer(string property, long low, long high) : base(property)
    {
      mLow = low;
      mHigh = high;
    }

    public override bool Compare(object obj)
    {
      object value = GetFieldValue(obj);
      if (value == null)
        return false;
      long number = Convert.ToInt64(value);
      return number >= mLow && number <= mHigh;
    }
  }

  /// <summary>
  /// Passes items whose integer property differs from the value.
  /// </summary>
  [Serializable()]
  public class LongNotEqualToComparer : FilterComparerBase
  {
    private long mValue;

    public LongNotEqualToComparer(string property, long value) : base(property)
    {
      mValue = value;
    }

    public override bool Compare(object obj)
    {
      object value = GetFieldValue(obj);
      return value == null || Convert.ToInt64(value) != mValue;
    }
  }

  /// <summary>
  /// Passes items whose date property (DateTime, SmartDate or date text) lies between from and
  /// to, both included; an empty date does not pass.
  /// </summary>
  [Serializable()]
  public class DateInRangeComparer : FilterComparerBase
  {
    private DateTime mFrom;
    private DateTime mTo;

    public DateInRangeComparer(string property, DateTime from, DateTime to) : base(property)
    {
      mFrom = from;
      mTo = to;
    }

    public override bool Compare(object obj)
    {
      object value = GetFieldValue(obj);
      if (value == null || (value is SmartDate && ((SmartDate)value).IsEmpty) || (value is string && ((string)value).Trim().Length == 0))
        return false;
      DateTime date = ToDate(value);
      return date >= mFrom && date <= mTo;
    }
  }

  /// <summary>
  /// Passes items whose boolean property has the value.
  /// </summary>
  [Serializable()]
  public class BooleanEqualsComparer : FilterComparerBase
  {
    private bool mValue;

    public BooleanEqualsComparer(string property, bool value) : base(property)
    {
      mValue = value;
    }

    public override bool Compare(object obj)
    {
      object value = GetFieldValue(obj);
      return value != null && Convert.ToBoolean(value) == mValue;
    }
  }

  /// <summary>
  /// Passes items that pass every active filter in Filters.
  /// </summary>
  [Serializable()]
  public class AndComparer : FilterComparerBase
  {
    private FiltersCollection mFilters;

    public AndComparer() : base(string.Empty)
    {
      mFilters = new FiltersCollection(this);
    }

    public FiltersCollection Filters
    {
      get { return mFilters; }
    }

    public override bool Compare(object obj)
    {
      return mFilters.Compare(obj);
    }
  }

  /// <summary>
  /// Passes items that pass at least one active filter in Filters (all, when none is active).
  /// </summary>
  [Serializable()]
  public class OrComparer : FilterComparerBase
  {
    private FiltersCollection mFilters;

    public OrComparer() : base(string.Empty)
    {
      mFilters = new FiltersCollection(this);
    }

    public FiltersCollection Filters
    {
      get { return mFilters; }
    }

    public override bool Compare(object obj)
    {
      return mFilters.CompareAny(obj);
    }
  }
}
