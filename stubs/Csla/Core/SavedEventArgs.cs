// Stands in for CSLA .NET's Csla.Core.SavedEventArgs, written from the calls this product makes.
using System;

namespace Csla.Core
{
    /// <summary>
    /// Carries the object a save returned.
    /// </summary>
    public class SavedEventArgs : EventArgs
    {
        public SavedEventArgs(object newObject)
        {
            NewObject = newObject;
        }

        public object NewObject { get; private set; }
    }
}
