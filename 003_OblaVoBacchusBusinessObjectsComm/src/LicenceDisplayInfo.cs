/*
 * Gathers licence information for display: the licensee name and expiry, the enabled features, a
 * count for each licence type, and the database allocations with their connection strings cut down
 * to the server. It also holds the last ten logged licence warnings. GetLicenceDisplayInfo builds
 * it once per process under a lock and returns the same instance afterwards. DataPortal_Fetch
 * takes the licence details from the application server proxy and the warnings from the database,
 * turning enum values into display names as it goes.
 */
using System;
using System.Collections.Generic;
using CSLA;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using System.Data.SqlClient;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    [Serializable()]
	public class LicenceDisplayInfo : BacchusReadOnlyBase
    {
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public Criteria()
                : base(typeof(LicenceDisplayInfo))
            {
            }
        }

        /// <summary>
        /// Guards the one-time creation of the cached instance.
        /// </summary>
        private static object mLock = new object();
        private LicenceDetails mLicenceDetails;
        private List<DbLicenceAllocation> mDatabases;
        private string mDisplayName = string.Empty;
        /// <summary>
        /// Starts empty rather than null, so callers can enumerate it before any fetch.
        /// </summary>
        private LicenceWarning[] mWarnings = new LicenceWarning[0];
		/// <summary>
		/// Stays Unrestricted unless DataPortal_Fetch finds a User licence count.
		/// </summary>
		private CountableKeyType mRestrictedLicenceType = CountableKeyType.Unrestricted;
		/// <summary>
		/// Cached instance shared by all callers, set only inside GetLicenceDisplayInfo.
		/// </summary>
		private static LicenceDisplayInfo mLicenceDisplayInfo;

        private LicenceDisplayInfo()
        {
        }

        #region Properties
        public LicenceWarning[] Warnings
        {
            get {return this.mWarnings;}
        }

        public CountableKeyType RestrictionType
        {
            get { return this.mRestrictedLicenceType; }
        }

        public LicenceDetails LicenceDetails
        {
            get { return mLicenceDetails; }
        }

        public List<DbLicenceAllocation> DatabaseLicenceAllocations
        {
            get { return mDatabases; }
        }

        public List<LicenceCounter> LicenceCounters
        {
            get;
            private set;
        }

        public List<string> EnabledFeatures
        {
            get;
            private set;
        }

        public string DisplayName
        {
            get
            {
                return this.mDisplayName;
            }
        }

        public string FullDisplayName
        {
            get
            {
                // The expiry date is formatted with the resource string, then appended in
                // parentheses after the licensee name.
                string expDateStr = string.Format(Strings.SLicenceExpiryDateLabelFormat, LicenceDetails.LicenceExpiryDate);
                return string.Format("{0} ({1})", DisplayName, expDateStr);
            }
        }

        #endregion

		#region Methods
        public bool IsFeatureEnabled(BooleanKeyType feature)
        {
            return LicenceDetails.IsFeatureEnabled(feature);
        }
		
		public static LicenceDisplayInfo GetLicenceDisplayInfo()
		{
			// Double-checked locking: the outer test skips the lock once the instance is cached,
			// and the inner test stops a waiting thread from fetching a second time. If the fetch
			// gives null, the next call tries again.
			if (mLicenceDisplayInfo == null)
			{
				lock (mLock)
				{
					if (mLicenceDisplayInfo == null)
					{
						// SessionCallRequired comes from the base class; it chooses between the
						// session and a direct data portal fetch.
						if (SessionCallRequired)
						{
							mLicenceDisplayInfo = Session2.Instance().GetObject(new Criteria()) as LicenceDisplayInfo;
						}
						else
						{
							mLicenceDisplayInfo = DataPortal.Fetch(new Criteria()) as LicenceDisplayInfo;
						}
					}
				}
			}
			return mLicenceDisplayInfo;
		}

        private void SanitizeConnectionString(List<DbLicenceAllocation> dbLicenceAllocation)
        {
            dbLicenceAllocation.ForEach(db =>
            {
                // Only the server part is kept, so the value becomes "data source=" followed by
                // that server, and the rest of the original string is dropped.
                db.ConnectionString = "data source=" + DatabaseUtils.GetDatabaseServer(db.ConnectionString);
            });
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            // lets get the last validated licence information
            mLicenceDetails = ApplicationServerClientProxy.DefaultInstance().GetCurrentLicenceDetails();
            mDisplayName = mLicenceDetails.Licencee;
            mDatabases = ApplicationServerClientProxy.DefaultInstance().GetDatabaseLicenceAllocations();
            // Runs before the list is exposed through DatabaseLicenceAllocations, so callers never
            // see the full connection strings.
            SanitizeConnectionString(mDatabases);

            // Display the Enabled Features for this Licence
            List<string> features = new List<string>();
            foreach (LicencedFeature licFeature in LicenceDetails.EnabledFeatures)
            {
                // A key is built only to read the display name of the feature type.
                BooleanKey key = new BooleanKey { Type = licFeature.Feature };
                features.Add(key.DisplayName);
            }
            EnabledFeatures = features;

            // Display the Licence Counter for all licencee types
            List<LicenceCounter> counters = new List<LicenceCounter>();
            foreach (LicenceCount licCount in LicenceDetails.Licences)
            {
                LicenceCounter counter = new LicenceCounter();
                // The quantity is kept as text for display, so 25 becomes "25".
                counter.Count = licCount.Quantity.ToString();
                counter.Type = CountableKey.GetDisplayName(licCount.LicenceType);
                counters.Add(counter);

                // Only a User count changes the restriction type; counts of other types leave it
                // as it is.
                if (licCount.LicenceType == CountableKeyType.User)
                {
                    this.mRestrictedLicenceType = licCount.LicenceType;
                }
            }
            LicenceCounters = counters;

            ArrayList warningArray = new ArrayList();
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // Newest first, at most ten rows.
                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, @"SELECT TOP 10 ID, UserName, LicenceTypeReq, RequestTime, DatabaseName FROM LicenceWarningLog ORDER BY RequestTime DESC")))
                    {
                        try
                        {
                            while (dr.Read())
                            {
                                LicenceWarning warning = new LicenceWarning();
                                warning.UserName = dr.GetString("UserName");
                                // The stored text is parsed as an enum member name; text that
                                // names no member makes Enum.Parse throw out of the fetch.
                                CountableKeyType licenceTypeRequested = (CountableKeyType)Enum.Parse(typeof(CountableKeyType), dr.GetString("LicenceTypeReq"));
                                warning.LicenceTypeReq = CountableKey.GetDisplayName(licenceTypeRequested);
                                // "r" formats the time in the RFC 1123 pattern.
                                warning.RequestTime = dr.GetDateTime("RequestTime").ToString("r");
                                warning.DatabaseName = dr.GetString("DatabaseName");

                                warningArray.Add(warning);
                            }
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }

            // Converted to a typed array only after the reader and the connection are closed.
            this.mWarnings = (LicenceWarning[])warningArray.ToArray(typeof(LicenceWarning));
        }

        // Overriding the base method so nothing occurs on the database
        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args) {}
        protected override void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args) {}
        #endregion

    }

    [Serializable()]
    public class LicenceCounter
    {
        private string mLicenceType = string.Empty;
        private string mLicenceCount = string.Empty;

        public string Type
        {
            get { return this.mLicenceType; }
            set { this.mLicenceType = value; }
        }

        public string Count
        {
            get { return this.mLicenceCount; }
            set { this.mLicenceCount = value; }
        }
    }

    [Serializable()]
    public class LicenceWarning
    {
        private string mUserName = string.Empty;
        private string mLicenceTypeReq = string.Empty;
        private string mRequestTime = string.Empty;
        private string mDatabaseName = string.Empty;

        public string DatabaseName
        {
            get { return mDatabaseName; }
            set { mDatabaseName = value; }
        }

        public string UserName
        {
            get { return this.mUserName; }
            set { this.mUserName = value; }
        }

        public string LicenceTypeReq
        {
            get { return this.mLicenceTypeReq; }
            set { this.mLicenceTypeReq = value; }
        }

        public string RequestTime
        {
            get { return this.mRequestTime; }
            set { this.mRequestTime = value; }
        }
    }


}
