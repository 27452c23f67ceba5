/*
 * Holds the version strings for the client, client core, server, server core and database, plus a
 * database migration number, each with a get/set property. It does no parsing or comparison, and
 * every value starts as String.Empty until it is assigned.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// Structure containing the version numbers of all the applications
	/// </summary>
	public class ApplicationVersionInfo
	{
		private string mClientVersion = String.Empty;
		private string mClientCoreVersion = String.Empty;
		private string mServerCoreVersion = String.Empty;
		private string mServerVersion = String.Empty;
		private string mDatabaseVersion = String.Empty;
		/// <summary>
		/// Backing field for DatabaseMigrationNumber. Like the version values, it is kept as a
		/// string, not a number.
		/// </summary>
		private string mDataBaseMigrationNumber = String.Empty;

		public ApplicationVersionInfo()
		{
		}

		/// <summary>
		/// Fills five of the six values. ServerVersion is not a parameter, so it stays String.Empty
		/// until its setter is called. Arguments are stored as given, null included.
		/// </summary>
		public ApplicationVersionInfo(string clientVersion, string clientCoreVersion, string serverCoreVersion, string databaseVersion, string databaseMigrationNumber)
			: this()
		{
			mClientVersion = clientVersion;
			mClientCoreVersion = clientCoreVersion;
			mServerCoreVersion = serverCoreVersion;
			mDatabaseVersion = databaseVersion;
			mDataBaseMigrationNumber = databaseMigrationNumber;
		}

		public string ClientVersion
		{
			get
			{
				return mClientVersion;
			}
			set
			{
				mClientVersion = value;
			}
		}

		public string ClientCoreVersion
		{
			get
			{
				return mClientCoreVersion;
			}
			set
			{
				mClientCoreVersion = value;
			}
		}

		public string ServerVersion
		{
			get
			{
				return mServerVersion;
			}
			set
			{
				mServerVersion = value;
			}
		}

		public string ServerCoreVersion
		{
			get
			{
				return mServerCoreVersion;
			}
			set
			{
				mServerCoreVersion = value;
			}
		}

		public string DatabaseVersion
		{
			get
			{
				return mDatabaseVersion;
			}
			set
			{
				mDatabaseVersion = value;
			}
		}

		public string DatabaseMigrationNumber
		{
			get
			{
				return mDataBaseMigrationNumber;
			}
			set
			{
				mDataBaseMigrationNumber = value;
			}
		}
	}
}
