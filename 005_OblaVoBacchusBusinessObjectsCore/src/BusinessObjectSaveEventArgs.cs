/*
 * Event data that holds, and allows replacing, the business object involved in a save.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class BusinessObjectSaveEventArgs : EventArgs
    {
        private IBacchusGenericBusinessBase mBusinessObject;

        public BusinessObjectSaveEventArgs(IBacchusGenericBusinessBase businessObject)
        {
            mBusinessObject = businessObject;
        }

        public IBacchusGenericBusinessBase BusinessObject
        {
            get { return mBusinessObject;}
            set { mBusinessObject = value;}
        }
    }
}
