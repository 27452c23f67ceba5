using System;
using System.Collections;
using System.ComponentModel;

namespace CSLA.Core
{
  /// <summary>
  /// A bindable collection that bound controls can sort by a property (when AllowSort) and search
  /// (when AllowFind). Sorting reorders the items in place.
  /// </summary>
  [Serializable()]
  public class SortableCollectionBase : BindableCollectionBase
  {
    /// <summary>
    /// After deserialization the sort property is null, while the sorted flag and the direction
    /// keep their saved values.
    /// </summary>
    [NonSerialized()]
    private PropertyDescriptor mSortProperty;
    private ListSortDirection mSortDirection;
    private bool mIsSorted;

    protected override bool SupportsSortingCore
    {
      get { return AllowSort; }
    }

    protected override bool SupportsSearchingCore
    {
      get { return AllowFind; }
    }

    protected override bool IsSortedCore
    {
      get { return mIsSorted; }
    }

    protected override PropertyDescriptor SortPropertyCore
    {
      get { return mSortProperty; }
    }

    protected override ListSortDirection SortDirectionCore
    {
      get { return mSortDirection; }
    }

    protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
    {
      // AllowSort is checked again here, because a caller may call ApplySort without first reading
      // SupportsSorting.
      if (!AllowSort)
        throw new NotSupportedException("Sorting is not allowed for this collection");
      // Sorting InnerList raises no per-item events, so one Reset afterwards tells bound controls
      // to reload.
      InnerList.Sort(new PropertyComparer(property, direction));
      mSortProperty = property;
      mSortDirection = direction;
      mIsSorted = true;
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
    }

    /// <summary>
    /// The sorted order stays in place and no ListChanged is raised; only the reported state is
    /// cleared.
    /// </summary>
    protected override void RemoveSortCore()
    {
      mSortProperty = null;
      mIsSorted = false;
    }

    /// <summary>
    /// This is a linear scan that returns the first match, or -1 when there is none. Static Equals
    /// also matches a null value to a null key.
    /// </summary>
    protected override int FindCore(PropertyDescriptor property, object key)
    {
      if (!AllowFind)
        throw new NotSupportedException("Searching is not allowed for this collection");
      for (int index = 0; index < List.Count; index++)
      {
        if (Equals(property.GetValue(List[index]), key))
          return index;
      }
      return -1;
    }

    private class PropertyComparer : IComparer
    {
      private PropertyDescriptor mProperty;
      private int mSign;

      public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
      {
        mProperty = property;
        mSign = direction == ListSortDirection.Ascending ? 1 : -1;
      }

      public int Compare(object x, object y)
      {
        object valueX = mProperty.GetValue(x);
        object valueY = mProperty.GetValue(y);
        // Nulls sort first when ascending. With x null and y not, the result is 1 * (0 - 1) = -1.
        // Two nulls compare equal.
        if (valueX == null || valueY == null)
          return mSign * ((valueX == null ? 0 : 1) - (valueY == null ? 0 : 1));
        if (valueX is IComparable && valueX.GetType() == valueY.GetType())
          return mSign * ((IComparable)valueX).CompareTo(valueY);
        // Values of different types, or types that are not comparable, are compared by their text.
        // For example, int 10 against string "9" compares "10" with "9" and sorts 10 first.
        return mSign * string.Compare(valueX.ToString(), valueY.ToString());
      }
    }
  }
}
