/*
 * A message setting together with its conditions. Fetch first reads the setting's own columns by
 * name from the current row. It then opens its own connection to load every condition for this
 * message ID, so each setting read costs an extra database round trip.
 */
using System;
using System.Data;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Serializable]
	public class MessageSetting : MessageSettingContainer
	{
		private MessageSettingConditionsCollection	mConditions;
		
		public MessageSetting()
		{
			mConditions = new MessageSettingConditionsCollection();
		}
		
		public MessageSettingConditionsCollection	Conditions
		{
			get	{ return mConditions; }
		}
		
		public void Fetch(SafeDataReader reader, ConnectionInfo connectionInfo)
		{
			if(connectionInfo == null) throw new ArgumentNullException("connectionInfo");
			// true selects reading the columns by name in MessageSettingContainer.Fetch.
			base.Fetch(reader, true);
			
			// The collection is replaced, so fetching again does not append to conditions already
			// held.
			mConditions = new MessageSettingConditionsCollection();
			IDbConnection conn = ConnectionFactory.GetConnection(connectionInfo.ConnectionString, 
																connectionInfo.DbType);
			conn.Open();
			try
			{
				AdoHelper helper = AdoHelper.CreateHelper(connectionInfo.Provider);
				SafeDataReader queryReader = new SafeDataReader(helper.ExecuteReader(conn,
								"SelectMessageSettingConditionByMessageSettingID", 
								this.MessageId.ID));
				try
				{
					this.Conditions.Fetch(queryReader);
			
				}
				finally
				{
					// The query reader is closed before the connection, in nested finally blocks,
					// even when reading a condition throws.
					queryReader.Close();
				}
			}
			finally
			{
				conn.Close();
			}
		}
	}
}
