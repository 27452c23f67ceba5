// Stands in for CSLA .NET's Csla.CommandBase, written from the calls this product makes.
using System;

namespace Csla
{
    /// <summary>
    /// A command run through the data portal: DataPortal.Execute calls DataPortal_Execute and
    /// returns the command with its results.
    /// </summary>
    [Serializable]
    public abstract class CommandBase
    {
        protected virtual void DataPortal_Execute()
        {
            throw new NotSupportedException("Invalid operation - execute not allowed");
        }

        protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
        {
        }

        protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
        {
        }

        protected virtual Exception DataPortal_OnDataPortalException(DataPortalEventArgs e, Exception ex)
        {
            return ex;
        }
    }
}
