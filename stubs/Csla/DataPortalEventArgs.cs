// Stands in for CSLA .NET's Csla.DataPortalEventArgs, written from the calls this product makes.
using System;

namespace Csla
{
    /// <summary>
    /// Passed to a business object's DataPortal_OnDataPortalInvoke/...Complete/...Exception methods.
    /// </summary>
    public class DataPortalEventArgs : EventArgs
    {
        public DataPortalEventArgs(Type objectType)
        {
            ObjectType = objectType;
        }

        public Type ObjectType { get; private set; }
    }
}
