using System;
using System.Collections;
using System.ComponentModel;

namespace CSLA
{
  /// <summary>
  /// A filtered view of a bindable list: it holds the items of Source that pass every active
  /// filter in Filters. With AutoFilter (the default) the view is rebuilt whenever a filter is
  /// added, removed or cleared; ApplyFilter rebuilds it on demand.
  /// </summary>
  [Serializable()]
  public class FilterableCollectionBase : Core.BindableCollectionBase
  {
    private IBindingList mSource;
    private FiltersCollection mFilters;
    private bool mAutoFilter = true;

    protected FilterableCollectionBase()
    {
      mFilters = new FiltersCollection(this);
    }

    public FilterableCollectionBase(IBindingList source) : this()
    {
      mSource = source;
      if (source != null)
        AllowEdit = source.AllowEdit;
      ApplyFilter();
    }

    public IBindingList Source
    {
      get { return mSource; }
    }

    public FiltersCollection Filters
    {
      get { return mFilters; }
    }

    public bool AutoFilter
    {
      get { return mAutoFilter; }
      set { mAutoFilter = value; }
    }

    public void ApplyFilter()
    {
      ApplyFilter(null);
    }

    /// <summary>
    /// Rebuilds the view from Source; filter, when given, must pass too.
    /// </summary>
    public void ApplyFilter(FilterComparerBase filter)
    {
      InnerList.Clear();
      if (mSource != null)
      {
        foreach (object item in mSource)
        {
          if (mFilters.Compare(item) && (filter == null || !filter.Active || filter.Compare(item)))
            InnerList.Add(item);
        }
      }
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
    }

    internal void FiltersChanged()
    {
      if (mAutoFilter)
        ApplyFilter();
    }
  }

  /// <summary>
  /// The filters of a view or of an And/Or comparer, optionally named. An item passes when every
  /// active filter passes it.
  /// </summary>
  [Serializable()]
  public class FiltersCollection : IEnumerable
  {
    private ArrayList mFilters = new ArrayList();
    private Hashtable mNames = new Hashtable();
    private FilterableCollectionBase mView;
    private FilterComparerBase mOwner;

    internal FiltersCollection(FilterableCollectionBase view)
    {
      mView = view;
    }

    internal FiltersCollection(FilterComparerBase owner)
    {
      mOwner = owner;
    }

    internal FilterableCollectionBase View
    {
      get { return mView != null ? mView : mOwner.mParent; }
    }

    public int Count
    {
      get { return mFilters.Count; }
    }

    public FilterComparerBase this[int index]
    {
      get { return (FilterComparerBase)mFilters[index]; }
    }

    public FilterComparerBase this[string name]
    {
      get { return (FilterComparerBase)mNames[name]; }
    }

    public void Add(FilterComparerBase filter)
    {
      filter.mParent = View;
      mFilters.Add(filter);
      Changed();
    }

    public void Add(string name, FilterComparerBase filter)
    {
      mNames[name] = filter;
      Add(filter);
    }

    public void Add(string name, FilterComparerBase filter, bool active)
    {
      filter.Active = active;
      Add(name, filter);
    }

    public void Remove(FilterComparerBase filter)
    {
      mFilters.Remove(filter);
      foreach (object name in new ArrayList(mNames.Keys))
      {
        if (mNames[name] == filter)
          mNames.Remove(name);
      }
      Changed();
    }

    public void Clear()
    {
      mFilters.Clear();
      mNames.Clear();
      Changed();
    }

    internal bool Compare(object item)
    {
      foreach (FilterComparerBase filter in mFilters)
      {
        if (filter.Active && !filter.Compare(item))
          return false;
      }
      return true;
    }

    internal bool CompareAny(object item)
    {
      bool anyActive = false;
      foreach (FilterComparerBase filter in mFilters)
      {
        if (filter.Active)
        {
          if (filter.Compare(item))
            return true;
          anyActive = true;
        }
      }
      return !anyActive;
    }

    private void Changed()
    {
      if (View != null)
        View.FiltersChanged();
    }

    public IEnumerator GetEnumerator()
    {
      return mFilters.GetEnumerator();
    }
  }
}
