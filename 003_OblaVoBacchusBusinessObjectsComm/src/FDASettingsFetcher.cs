/*
 * Read-only object that combines the username settings stored in the database with the FDA licence
 * features reported by the application server. Callers get it from Session2 with criteria of id 0.
 * Fetch runs SelectUsernameSettings and builds UsernameSettings from the first row. Only when such
 * a row exists does it also fetch the FDAFeatures.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.Core;
using System.Security.Principal;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class FDASettingsFetcher : BacchusReadOnlyBase
	{
		private UsernameSettings mUsernameSettings;
		private FDAFeatures mFDAFeatures;
	
		#region Constructors

		private FDASettingsFetcher()
		{
		}
		#endregion

		#region Business Properties

		public UsernameSettings UsernameSettings
		{
			get { return mUsernameSettings; }
		}

		public FDAFeatures FDAFeatures
		{
			get { return mFDAFeatures; }
		}



		public static FDASettingsFetcher GetFDASettingsFetcher()
		{
			return Session2.Instance().GetObject(new DefaultCriteria(0, typeof(FDASettingsFetcher))) as FDASettingsFetcher;
		}

		/// <summary>
		/// fetchID is not used; the procedure takes no parameters.
		/// </summary>
		protected override void Fetch(int fetchID)
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper adoHlpr = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(adoHlpr.ExecuteReader(cn, "SelectUsernameSettings")))
					{
						try
						{
							// With no row, both UsernameSettings and FDAFeatures stay null.
							if (reader.Read())
							{
								mUsernameSettings = UsernameSettings.GetUsernameSettings(reader);
								mFDAFeatures = FDAFeatures.GetFDAFeatures();
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}
		#endregion
	}
}
