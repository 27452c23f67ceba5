using System;

namespace CSLA
{
  /// <summary>
  /// Base of the command objects: saved through the data portal (DataPortal.Update), which runs
  /// the command's DataPortal_Update on the server side and hands the command back with its
  /// results.
  /// </summary>
  [Serializable()]
  public abstract class CommandBase
  {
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
