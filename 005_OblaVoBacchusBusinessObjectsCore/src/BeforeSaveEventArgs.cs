/*
 * Carries the business object about to be saved and a settable Handled flag.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{

    public class BeforeSaveEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public IBacchusGenericBusinessBase BusinessObject { get; set; }
    }
}
