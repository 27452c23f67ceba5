using System;

namespace OblaVo.Bacchus.Messaging.ServerInterface
{
	/// <summary>
	/// The database connection a message is triggered, generated or dispatched for, handed to the
	/// messaging server with the caller's culture. Two instances for the same connection are equal,
	/// so caches keyed by connection (MessageSettingsCache) find one entry per database.
	/// </summary>
	[Serializable]
	public class ConnectionInfo
	{
		private string mConnectionID;
		private string mConnectionString;
		private string mProvider;
		private string mDbType;
		private string mCulture;

		public ConnectionInfo(string connectionID, string connectionString, string provider, string dbType, string culture)
		{
			mConnectionID = connectionID;
			mConnectionString = connectionString;
			mProvider = provider;
			mDbType = dbType;
			mCulture = culture;
		}

		public string ConnectionID		{ get { return mConnectionID; } }
		public string ConnectionString	{ get { return mConnectionString; } }
		public string DbType			{ get { return mDbType; } }
		public string Culture			{ get { return mCulture; } }

		public string Provider
		{
			get { return mProvider; }
			set { mProvider = value; }
		}

		/// <summary>
		/// The culture is the caller's, not the database's, so it takes no part.
		/// </summary>
		public override bool Equals(object obj)
		{
			ConnectionInfo other = obj as ConnectionInfo;
			return other != null && other.mConnectionID == mConnectionID && other.mConnectionString == mConnectionString
				&& other.mProvider == mProvider && other.mDbType == mDbType;
		}

		public override int GetHashCode()
		{
			return (mConnectionID + "|" + mConnectionString + "|" + mProvider + "|" + mDbType).GetHashCode();
		}
	}
}
