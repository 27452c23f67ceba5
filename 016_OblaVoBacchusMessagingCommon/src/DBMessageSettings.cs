using System;
using System.Data;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// The message settings of one database, loaded once (MessageSettingsCache keeps one per
	/// ConnectionInfo). A failed load leaves LoadAttempted true and Loaded false.
	/// </summary>
	public class DBMessageSettings
	{
		private bool mLoadAttempted;
		/// <summary>
		/// The settings loaded, with their conditions; null until a load succeeds.
		/// </summary>
		private MessageSettingsList mMessageSettings;

		public DBMessageSettings()
		{
		}

		public bool LoadAttempted
		{
			get { return mLoadAttempted; }
		}

		public bool Loaded
		{
			get { return mMessageSettings != null; }
		}

		/// <summary>
		/// Reads every MessageSettings row by name (as MessageSettingBO does); each setting then
		/// loads its conditions over its own connection.
		/// </summary>
		public void LoadSettings(ConnectionInfo connectionInfo)
		{
			if (connectionInfo == null) throw new ArgumentNullException("connectionInfo");
			mLoadAttempted = true;
			IDbConnection conn = ConnectionFactory.GetConnection(connectionInfo.ConnectionString,
																connectionInfo.DbType);
			conn.Open();
			try
			{
				AdoHelper helper = AdoHelper.CreateHelper(connectionInfo.Provider);
				using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn,
								CommandType.Text, "SELECT * FROM MessageSettings")))
				{
					mMessageSettings = new MessageSettingsList(reader, connectionInfo);
				}
			}
			finally
			{
				conn.Close();
			}
		}
	}
}
