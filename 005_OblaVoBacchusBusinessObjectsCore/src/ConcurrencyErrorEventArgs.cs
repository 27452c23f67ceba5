/*
 * Event data for a concurrency conflict during a save. It carries the broken concurrency rule and
 * the affected object, plus two settable flags, KeepUserChanges and CloseDialog, that a handler
 * can set for the code that raised the event to read.
 */
using System;
using Csla.Validation;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class ConcurrencyErrorEventArgs : EventArgs
    {
        private BrokenRule mConcurrencyRule ;        
        private IBacchusGenericBusinessBase mBusinessObject;

        public ConcurrencyErrorEventArgs(BrokenRule concurrencyRule, IBacchusGenericBusinessBase businessObject)
        {
            mConcurrencyRule = concurrencyRule;
            mBusinessObject = businessObject;
        }

        public bool KeepUserChanges { get; set; }

        public IBacchusGenericBusinessBase BusinessObject
        {
            get { return mBusinessObject;}
        }

        public BrokenRule ConcurrencyRule
        {
            get { return mConcurrencyRule; }
        }

        public bool CloseDialog
        {
            get; set;
        }
    }
}
