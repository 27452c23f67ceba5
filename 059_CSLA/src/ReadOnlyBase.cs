using System;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Base of the read-only business objects: fetched through the data portal, never saved.
  /// </summary>
  [Serializable()]
  public abstract class ReadOnlyBase : ICloneable
  {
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
    /// Runs once the object has been deserialized.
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
