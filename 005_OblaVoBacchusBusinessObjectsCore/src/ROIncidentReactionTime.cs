/*
 * Holds a reaction time and its unit ID that come from the application server for the current
 * user's connection, not from a database row. GetROIncidentReactionTime asks the session for the
 * object, and this leads to DataPortal_Fetch filling both fields through out parameters.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Components;
using Csla;
using Csla.Data;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    public class ROIncidentReactionTime : BacchusReadOnlyBase<ROIncidentReactionTime>
    {
        public int ReactionTime
        {
 	        get{ return mReactionTime; }
        }

        public int ReactionTimeUnitID
        {
 	        get{ return mReactionTimeUnitID; }
        }
        
        /// <summary>
        /// These starting values stand until DataPortal_Fetch replaces both fields through its out
        /// parameters.
        /// </summary>
        private int mReactionTime = 72;
        private int mReactionTimeUnitID = 1;

        public ROIncidentReactionTime()
        { }

        public static ROIncidentReactionTime GetROIncidentReactionTime()
        {
            // DataPortal_Fetch ignores the criteria, so ID -1 selects nothing. The "as" cast
            // yields null if the session returns anything else.
            return Session.Instance().GetObject(new BacchusReadOnlyBase<ROIncidentReactionTime>.DefaultCriteria(-1, typeof(ROIncidentReactionTime))) as ROIncidentReactionTime;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            ApplicationServerClientProxy.DefaultInstance().GetIncidentReactionTime(
                IdentityUtils.GetCurrentUserConnectionID(),
                out mReactionTime, out mReactionTimeUnitID);
        }


        protected override object GetIdValue()
        {
            return ID;
        }

    }
}
