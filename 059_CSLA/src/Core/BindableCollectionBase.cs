using System;
using System.Collections;
using System.ComponentModel;

namespace CSLA.Core
{
  /// <summary>
  /// A collection that data binding can use: it raises ListChanged on every change and tells
  /// bound controls (AllowNew/AllowEdit/AllowRemove) what they may do. AddNew asks OnAddNew.
  /// </summary>
  [Serializable()]
  public class BindableCollectionBase : CollectionBase, IBindingList
  {
    /// <summary>
    /// Handlers are not serialized, so a deserialized collection starts with no subscribers and
    /// bound controls must subscribe again.
    /// </summary>
    [NonSerialized()]
    private ListChangedEventHandler mListChanged;

    /// <summary>
    /// All flags start false. Bound controls may not add, edit or remove, and sorting and finding
    /// stay off until a subclass sets them.
    /// </summary>
    protected bool AllowNew;
    protected bool AllowEdit;
    protected bool AllowRemove;
    protected bool AllowSort;
    protected bool AllowFind;

    public event ListChangedEventHandler ListChanged
    {
      // Explicit accessors let the backing delegate carry NonSerialized.
      add { mListChanged = (ListChangedEventHandler)Delegate.Combine(mListChanged, value); }
      remove { mListChanged = (ListChangedEventHandler)Delegate.Remove(mListChanged, value); }
    }

    protected virtual void OnListChanged(ListChangedEventArgs e)
    {
      // With no subscribers the delegate is null, so it is checked before the call.
      if (mListChanged != null)
        mListChanged(this, e);
    }

    protected override void OnInsertComplete(int index, object value)
    {
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
    }

    protected override void OnRemoveComplete(int index, object value)
    {
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
    }

    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
    }

    protected override void OnClearComplete()
    {
      // Clear reports Reset at index 0 because no single position applies; bound controls reload
      // the whole list.
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
    }

    /// <summary>
    /// Creates, adds and returns a new item for IBindingList.AddNew; none by default.
    /// </summary>
    protected virtual object OnAddNew()
    {
      // IBindingList.AddNew only returns this value and adds nothing itself. An override must put
      // the new item into the list, which raises ItemAdded.
      return null;
    }

    #region Sorting and searching (none here)

    protected virtual bool SupportsSortingCore
    {
      get { return false; }
    }

    protected virtual bool SupportsSearchingCore
    {
      get { return false; }
    }

    protected virtual bool IsSortedCore
    {
      get { return false; }
    }

    protected virtual PropertyDescriptor SortPropertyCore
    {
      get { return null; }
    }

    protected virtual ListSortDirection SortDirectionCore
    {
      get { return ListSortDirection.Ascending; }
    }

    protected virtual void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
    {
      // By default sorting and searching are reported as unsupported, and ApplySort, RemoveSort
      // and Find throw until a subclass overrides them.
      throw new NotSupportedException("Sorting is not supported by this collection");
    }

    protected virtual void RemoveSortCore()
    {
      throw new NotSupportedException("Sorting is not supported by this collection");
    }

    protected virtual int FindCore(PropertyDescriptor property, object key)
    {
      throw new NotSupportedException("Searching is not supported by this collection");
    }

    #endregion

    #region IBindingList

    object IBindingList.AddNew()
    {
      return OnAddNew();
    }

    bool IBindingList.AllowNew
    {
      get { return AllowNew; }
    }

    bool IBindingList.AllowEdit
    {
      get { return AllowEdit; }
    }

    bool IBindingList.AllowRemove
    {
      get { return AllowRemove; }
    }

    /// <summary>
    /// Always true, because every insert, remove, set and clear made through List raises
    /// ListChanged. Changes made directly on InnerList raise nothing.
    /// </summary>
    bool IBindingList.SupportsChangeNotification
    {
      get { return true; }
    }

    bool IBindingList.SupportsSearching
    {
      get { return SupportsSearchingCore; }
    }

    bool IBindingList.SupportsSorting
    {
      get { return SupportsSortingCore; }
    }

    bool IBindingList.IsSorted
    {
      get { return IsSortedCore; }
    }

    PropertyDescriptor IBindingList.SortProperty
    {
      get { return SortPropertyCore; }
    }

    ListSortDirection IBindingList.SortDirection
    {
      get { return SortDirectionCore; }
    }

    void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
      ApplySortCore(property, direction);
    }

    void IBindingList.RemoveSort()
    {
      RemoveSortCore();
    }

    int IBindingList.Find(PropertyDescriptor property, object key)
    {
      return FindCore(property, key);
    }

    /// <summary>
    /// No index is kept, so AddIndex and RemoveIndex do nothing.
    /// </summary>
    void IBindingList.AddIndex(PropertyDescriptor property)
    {
    }

    void IBindingList.RemoveIndex(PropertyDescriptor property)
    {
    }

    #endregion
  }
}
