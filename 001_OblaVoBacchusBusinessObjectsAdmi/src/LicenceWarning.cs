/*
 * Serializable record of one licence warning log entry, holding the user, requested licence type
 * display name, request time and database name as ready-made strings.
 */
namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	using System;
	
	[Serializable()]
	public class LicenceWarning
	{
		private string mUserName = string.Empty;
		private string mLicenceTypeReq = string.Empty;
		private string mRequestTime = string.Empty;
		private string mDatabaseName = string.Empty;
		
		
		public string DatabaseName {
			get { return mDatabaseName; }
			set { mDatabaseName = value; }
		}
		
		public string UserName {
			get { return mUserName; }
			set { mUserName = value; }
		}
		
		public string LicenceTypeReq {
			get { return mLicenceTypeReq; }
			set { mLicenceTypeReq = value; }
		}
		
		/// <summary>
		/// LicenceDisplayInfo fills this with the RFC1123 ("r") text of the logged time, so it is a
		/// string, not a sortable date.
		/// </summary>
		public string RequestTime {
			get { return mRequestTime; }
			set { mRequestTime = value; }
		}
		
		public LicenceWarning()
		{}
	}
}
