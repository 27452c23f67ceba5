/*
 * Builds a serializable snapshot of the current licence for display. One fetch asks the
 * application server proxy for the licence details and the per-database allocations. It turns
 * enabled features and licence counts into display strings and picks the restriction type. It then
 * reads the latest licence warnings from the database of the signed-in identity. Instances come
 * only through GetLicenceDisplayInfo, so all state comes from that fetch.
 */
namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using CSLA;
	using CSLA.Data;
	using Utilities;
	using Utilities.Security;
	using GotDotNet.ApplicationBlocks.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.Bacchus.BusinessObjects.Security;
	using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
	using OblaVo.Bacchus.ServiceClient;
	using OblaVo.CSLAUtils.Session;
	using System.Threading;
	using OblaVo.Bacchus.DataAccess;
	using System.Collections;
	using System.Collections.Generic;

	

	/// <summary>
	/// Displays the information about the current Bacchus Licence(s).
	/// </summary>
	[Serializable()]
	public class LicenceDisplayInfo : BacchusBusinessBase
	{
		/// <summary>
		/// Raw licence details from the server; FullDisplayName and IsFeatureEnabled read it, so
		/// both need a completed fetch.
		/// </summary>
		private LicenceDetails mLicenceDetails;
		private List<DbLicenceAllocation> mDatabases;
		
		public LicenceWarning[] Warnings
		{
			get { return mWarnings; }
		}
		
		public CountableKeyType RestrictionType
		{
			get { return mRestrictedLicenceType;}
		}
		
		public LicenceDetails LicenceDetails
		{
			get {return mLicenceDetails;}
		}
		
		public List<DbLicenceAllocation> DatabaseLicenceAllocations
		{
			get {return mDatabases;}
		}
		
		/// <summary>
		/// One entry per licence count in the details, holding the quantity as text and the display
		/// name of the licence type.
		/// </summary>
		public List<LicenceCounter> LicenceCounters
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Display names of the enabled features, built through BooleanKey; IsFeatureEnabled checks
		/// the raw details, not this list.
		/// </summary>
		public List<string> EnabledFeatures
		{
			get;
			private set;
		}
		
		public string DisplayName
		{
			get {return mDisplayName;}
		}
		
		public string FullDisplayName
		{
			// Puts the licencee name first and the expiry date, formatted through a resource
			// string, after it in parentheses.
			get 
			{
				string expiryDate = string.Format(Strings.SLicenceExpiryDateLabelFormat, mLicenceDetails.LicenceExpiryDate);
				return string.Format ("{0} ({1})", DisplayName, expiryDate);
			}
		}
		
		public bool IsFeatureEnabled(BooleanKeyType feature)
		{
			return mLicenceDetails.IsFeatureEnabled(feature);
		}
		
		/// <summary>
		/// Goes through the Session2 singleton when SessionCallRequired is set, otherwise straight
		/// to the CSLA data portal; the as cast yields null if the returned object is not a
		/// LicenceDisplayInfo.
		/// </summary>
		public static LicenceDisplayInfo GetLicenceDisplayInfo()
		{
			if (SessionCallRequired)
		  	return Session2.Instance().GetObject( new Criteria() ) 
			  as LicenceDisplayInfo;
		  else
   			return DataPortal.Fetch( new Criteria() ) 
				as LicenceDisplayInfo;
		}
		
		#region Not Implemented 
		
		protected override void ReFetch()
		{
			throw new NotImplementedException();
		}
		
		public override string FriendlyName
		{
			get	{throw new NotImplementedException();}			
		}
		#endregion
		
		
		protected override CSLA.CriteriaBase NewCriteria()
		{
			throw new NotImplementedException();
		}
		
		private string mDisplayName = string.Empty;
		private LicenceWarning[] mWarnings = new LicenceWarning[0];
		/// <summary>
		/// Stays Users unless the fetch finds a ConcurrentUsers count; e.g. counts for Users and
		/// ConcurrentUsers together give ConcurrentUsers.
		/// </summary>
		private CountableKeyType mRestrictedLicenceType = CountableKeyType.Users;
		
		/// <summary>
		/// Private, so instances come only from the data portal via GetLicenceDisplayInfo.
		/// </summary>
		private LicenceDisplayInfo()
		{}
		
		/// <summary>
		/// Ignores the criteria: all data comes from the server proxy and from the database of the
		/// current identity.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			mLicenceDetails = ApplicationServerClientProxy.DefaultInstance().GetCurrentLicenceDetails();
			mDisplayName = mLicenceDetails.Licencee;
			mDatabases = ApplicationServerClientProxy.DefaultInstance().GetDatabaseLicenceAllocations();
			
			EnabledFeatures = new List<string>();
			foreach (LicencedFeature feat in mLicenceDetails.EnabledFeatures)
			{
				BooleanKey k = new BooleanKey();
				k.Type = feat.Feature;
				this.EnabledFeatures.Add(k.DisplayName);
			}
			
			LicenceCounters = new List<LicenceCounter>();
			foreach (LicenceCount count in mLicenceDetails.Licences)
			{
				LicenceCounter licenceCount = new LicenceCounter();
				licenceCount.Count = count.Quantity.ToString();
				licenceCount.Type = CountableKey.GetDisplayName(count.LicenceType);
				LicenceCounters.Add(licenceCount);
				
				// Any ConcurrentUsers entry switches the restriction type; other licence types
				// leave it unchanged.
				if (count.LicenceType == CountableKeyType.ConcurrentUsers)
				{
					mRestrictedLicenceType = count.LicenceType;
				}
			}
						
			ArrayList warnings = new ArrayList();
			// The current principal's identity must be a BacchusIdentity, or the cast throws
			// InvalidCastException; its connection settings choose the database, type and
			// provider.
			BacchusIdentity bi = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
			using(IDbConnection conn = ConnectionFactory.GetConnection(bi.Connection.ConnectionString, bi.Connection.DbType))
			{
				conn.Open();
				AdoHelper helper = AdoHelper.CreateHelper(bi.Connection.Provider);
				// Reads at most the ten newest warning log rows, newest first.
				using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, 
				                                                                       "SELECT TOP 10 ID, UserName, LicenceTypeReq, RequestTime, DatabaseName FROM LicenceWarningLog ORDER BY RequestTime DESC")))
				{
					while (reader.Read())
					{
						LicenceWarning warning = new LicenceWarning();
						warning.UserName = reader.GetString("UserName");
						// The stored type name must match a CountableKeyType member, or Enum.Parse
						// throws and the whole fetch fails.
						CountableKeyType licenceReqType = (CountableKeyType)Enum.Parse(typeof(CountableKeyType), reader.GetString("LicenceTypeReq"));
						warning.LicenceTypeReq = CountableKey.GetDisplayName(licenceReqType);
						warning.RequestTime = reader.GetDateTime("RequestTime").ToString("r");
						warning.DatabaseName = reader.GetString("DatabaseName");
						warnings.Add(warning);
					}
				}
				
			}
			
			// With no rows this gives an empty array, the same as the field's default.
			mWarnings = (LicenceWarning[])warnings.ToArray(typeof(LicenceWarning));
		}

		/// <summary>
		/// Empty overrides, so no extra work runs before or after the portal call for this object.
		/// </summary>
		protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
		{
			//Do nothing
		}
		
		protected override void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
		{
			//Do nothing
		}
		
		#region Inner Classes
		/// <summary>
		/// Carries only the target type, which the data portal uses to create a LicenceDisplayInfo;
		/// it holds no filter values.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria() : base (typeof(LicenceDisplayInfo))
			{
			}
		}
		#endregion
	}
}
