/*
 * A cached business object that takes values from a newer copy of itself, or reloads itself
 * through the session.
 */
using OblaVo.CSLAUtils.Session;
using System;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable]
    public abstract class BacchusCachableBase : BacchusBusinessBase2, CSLA.ICachable
    {
        #region ICachable Members

        public void ApplyValues(CSLA.BusinessBase obj)
        {
            // Objects of a different type are ignored. An incoming copy with a negative ID is
            // treated as deleted, so a "Deleted" event is published instead of copying values.
            if (this.GetType() != obj.GetType())
                return;

            BacchusCachableBase newObj = obj as BacchusCachableBase;
            if (newObj.ID < 0)
            {
                PublishDeletedEvent(obj as BacchusCachableBase);
                return;
            }
            CopyTo(newObj);
        }


        public CSLA.BusinessBase Refresh()
        {
            // Fetches a fresh copy through the session, using this object's own criteria.
            return Session2.Instance().GetObject(this.NewCriteria()) as CSLA.BusinessBase;
        }


        protected virtual void PublishDeletedEvent(BacchusCachableBase obj)
        {
            PublishToChannel(obj.GetType().Name, "Deleted", this);
        }

        #endregion
    }
}
