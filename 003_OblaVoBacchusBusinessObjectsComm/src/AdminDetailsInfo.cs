/*
 * Holds a string-keyed map of admin details that is filled in one fetch from the application
 * server proxy. Callers obtain it through the session using a DefaultCriteria of -1 for this type.
 */
using System;
using CSLA;
using System.Collections.Generic;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Description of AdminDetailsInfo.
    /// </summary>
    [Serializable()]
    public class AdminDetailsInfo : BacchusReadOnlyBase
    {
        private Dictionary<string, AdminDetails> _adminDetailList;


        public AdminDetailsInfo()
		{
            _adminDetailList = new Dictionary<string, AdminDetails>();
		}
		
        public Dictionary<string, AdminDetails> AdminDetailList
        {
            get { return _adminDetailList; }
        }

        public static AdminDetailsInfo GetAdminDetailsInfo()
        {
            // The cast uses as, so this returns null when the session yields nothing or an object
            // of another type.
            return Session2.Instance().TryGetObject(new DefaultCriteria(-1, typeof(AdminDetailsInfo))) as AdminDetailsInfo;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
 
            // The proxy's entries are copied into a new dictionary, so this object does not hold
            // the proxy's own instance.
            _adminDetailList = new Dictionary<string, AdminDetails>(ApplicationServerClientProxy.DefaultInstance().GetAdminDetailList());

        }

        /// <summary>
        /// The empty body means nothing runs here when the data portal is invoked.
        /// </summary>
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
        }
    }
}
