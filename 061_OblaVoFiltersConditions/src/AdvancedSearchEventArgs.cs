/*
 * Passes one advanced-search request to handlers: the condition and action are fixed at
 * construction, while the inherited Cancel flag and the settable Done flag carry answers back to
 * the raiser.
 */
using System;
using System.ComponentModel;

namespace OblaVo.Filters.Conditions
{
    public class AdvancedSearchEventArgs : CancelEventArgs
    {
        private Condition mCondition;
        private AdvancedSearchAction mAction;
        private bool mDone;


        public AdvancedSearchEventArgs(Condition condition, AdvancedSearchAction action)
        {
            mCondition = condition;
            mAction = action;
            // Done starts false and stays so unless a handler sets it.
            mDone = false;
        }

        public Condition Condition
        {
            get { return mCondition; }
        }

        public AdvancedSearchAction Action
        {
            get { return mAction; }
        }

        public bool Done
        {
            get { return mDone; }
            set { mDone = value; }
        }
    }
}
