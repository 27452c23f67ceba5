/*
 * A read-only snapshot of login availability, obtained through Session2 with an ID of -1.
 * DataPortal_Fetch asks the application server proxy for the available connections and receives
 * the licence expiry date through an out parameter. LicenceExpired and GetLicenceDaysRemaining are
 * both derived from that stored date.
 */
using System;
using System.Collections;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
    public class LoginAvailabilityInfo : BacchusReadOnlyBase 
    {
        #region Attribute
        private ConnectionInfoCollection mAvailableConnections;
        private DateTime mLicenceExpiryDate;
        private const int CLicenceExpiryCountdownLimit = 45;
        #endregion

        #region Properties
        public ConnectionInfoCollection AvailableConnections
        {
            get { return mAvailableConnections; }
        }

        public bool LicenceExpired
        {
            // Compare returns 0 or less when the expiry is at or before the current moment. The
            // comparison includes the time of day, so a licence counts as expired part-way through
            // its expiry day.
            get { return DateTime.Compare(mLicenceExpiryDate, DateTime.Now) <1; }
        }

        #endregion

        #region Public Methods
        public int? GetLicenceDaysRemaining()
        {
            // Only the date parts are compared; an expiry nine days after today gives 9 whatever
            // the time, and a past expiry gives a negative number.
            int daysRemaining = mLicenceExpiryDate.Date.Subtract(DateTime.Today).Days;
            // Values of 45 or less, including negatives, are returned. Anything larger gives null,
            // so callers show a countdown only near expiry.
            if (daysRemaining <= CLicenceExpiryCountdownLimit)
                return daysRemaining;
            else
                return null;
            
        }
        #endregion

        #region Static Methods
        public static LoginAvailabilityInfo GetLoginAvailabilityInfo()
        {
            // Because of "as", a result of another type comes back as null.
            return Session2.Instance().TryGetObject(new DefaultCriteria(-1, typeof(LoginAvailabilityInfo))) as LoginAvailabilityInfo;
        }

        #endregion

        #region Private Ctor
        private LoginAvailabilityInfo()
        {
        }
        #endregion

        #region Data Portal
        protected override void DataPortal_Fetch(object criteria)
        {
            ArrayList availableConnectionsList = ApplicationServerClientProxy.DefaultInstance().GetLoginAvailabiltyInfo(out mLicenceExpiryDate);
            mAvailableConnections = ConnectionInfoCollection.AvailableConnections(availableConnectionsList); 
        }

        /// <summary>
        /// The empty override means the base class's invoke handling does not run for this object.
        /// </summary>
        protected override void DataPortal_OnDataPortalInvoke(CSLA.DataPortalEventArgs args)
        {
        }

        #endregion
    }
}
