using System;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Base of the editable lists of root objects: each item is saved on its own, so removing one
  /// only takes it out of the list.
  /// </summary>
  [Serializable()]
  public abstract class RootCollectionBase : Core.SortableCollectionBase, ICloneable
  {
    public void Add(BusinessBase item)
    {
      List.Add(item);
    }

    public void Remove(BusinessBase item)
    {
      List.Remove(item);
    }

    public bool Contains(BusinessBase item)
    {
      return List.Contains(item);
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

    protected virtual void DataPortal_Create(object criteria)
    {
      throw new NotSupportedException("Invalid operation - create not allowed");
    }

    protected virtual void DataPortal_Fetch(object criteria)
    {
      throw new NotSupportedException("Invalid operation - fetch not allowed");
    }

    protected virtual void DataPortal_Update()
    {
      throw new NotSupportedException("Invalid operation - update not allowed");
    }

    protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
    {
    }

    protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
    {
    }
  }
}
