/*
 * Holds three flags saying which FDA licence features the application server reports as installed.
 * The internal GetFDAFeatures factory builds an instance and fills all three with one proxy call,
 * and the read-only properties then return those values unchanged.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// The FDA licence features installed on the application server
	/// </summary>
	[Serializable]
	public class FDAFeatures
	{
		private bool mIsSignatureFeatureInstalled;
		private bool mIsUserLockOutFeatureInstalled;
		private bool mIsSessionTimeOutFeatureInstalled;

		#region Constructors

		private FDAFeatures()
		{
		}


		internal static FDAFeatures GetFDAFeatures()
		{
			FDAFeatures features = new FDAFeatures();
			features.Fetch();
			return features;
		}



		private void Fetch()
		{
            // The proxy writes the three flags directly into the fields through out parameters.
            ApplicationServerClientProxy.DefaultInstance().GetFDALicenceFeatures(out mIsSignatureFeatureInstalled, out mIsUserLockOutFeatureInstalled, out mIsSessionTimeOutFeatureInstalled);
		}


		#endregion

		#region Business Properties

		public bool IsSignatureFeatureInstalled
		{
			get { return mIsSignatureFeatureInstalled; }
		}

		public bool IsUserLockOutFeatureInstalled
		{
			get { return mIsUserLockOutFeatureInstalled; }
		}

		public bool IsSessionTimeOutFeatureInstalled
		{
			get { return mIsSessionTimeOutFeatureInstalled; }
		}
		#endregion
	}
}
