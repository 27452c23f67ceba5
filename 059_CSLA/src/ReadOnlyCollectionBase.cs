using System;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Base of the read-only lists. The list is Locked: adding, removing or replacing items throws,
  /// except while a fetch sets Locked to false to load it.
  /// </summary>
  [Serializable()]
  public abstract class ReadOnlyCollectionBase : Core.SortableCollectionBase, ICloneable
  {
    private bool mLocked = true;

    protected bool Locked
    {
      get { return mLocked; }
      set { mLocked = value; }
    }

    private void CheckLocked()
    {
      if (mLocked)
        throw new NotSupportedException("The collection is read-only");
    }

    protected override void OnInsert(int index, object value)
    {
      CheckLocked();
      base.OnInsert(index, value);
    }

    protected override void OnRemove(int index, object value)
    {
      CheckLocked();
      base.OnRemove(index, value);
    }

    protected override void OnSet(int index, object oldValue, object newValue)
    {
      CheckLocked();
      base.OnSet(index, oldValue, newValue);
    }

    protected override void OnClear()
    {
      CheckLocked();
      base.OnClear();
    }

    public virtual object Clone()
    {
      return ObjectCloner.Clone(this);
    }

    [OnDeserialized()]
    private void OnDeserializedHandler(StreamingContext context)
    {
      Deserialized();
    }

    /// <summary>
    /// Runs once the list has been deserialized.
    /// </summary>
    protected virtual void Deserialized()
    {
    }

    protected virtual void DataPortal_Fetch(object criteria)
    {
      throw new NotSupportedException("Invalid operation - fetch not allowed");
    }

    protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
    {
    }

    protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
    {
    }
  }
}
