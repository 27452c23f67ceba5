/*
 * Resolves who receives a message for one message-setting condition by running database queries
 * and collecting each row into a ResolvedMessageRecipientsList. Resolve opens one connection and
 * passes it through the fetch steps in a fixed order: condition-bound recipients, dynamic
 * recipients for each state that is present, deputies, routed recipients when routing applies, and
 * finally the reply-to address. The overridden members give the inherited fetch helpers their
 * procedure names and the single parameter keyed by the condition ID. The connection is closed in
 * a finally block, so an exception from any step ends the whole resolve.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CommonStructures;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Filters.Conditions;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;

namespace OblaVo.Bacchus.Messaging.Common
{
	public class MessageRecipientsResolver: RecipientsResolver
	{
		public MessageRecipientsResolver(ConnectionInfo connInfo): base(connInfo)
		{
		}

		protected override string[] FetchDBResolvableRecipientSProcNames
		{
			get	{ return new string[]{"SelectPersonMessageRecipientsByMessageSettingConditionID",
										 "SelectGroupMessageRecipientsByMessageSettingConditionID",
										 "SelectInLineMessageRecipientsByMessageSettingConditionID"};
			}
		}

		protected override string FetchDynamicMessageRecipientsByParentKeySprocName
		{
			get { return "SelectDynamicMessageRecipientsByMessageSettingConditionID";}
		}

		/// <summary>
		/// sprocName is ignored, so every procedure receives the same single parameter holding
		/// parentKey. The third argument is the value treated as null, as in FetchRoutedRecipients,
		/// where it comes from GetNullValueForType.
		/// </summary>
		protected override IDataParameter[] GetSProcParams(string sprocName, int parentKey)
		{
			return new IDataParameter[]
				{ConnectionFactory.GetParameter("@MessageSettingConditionID", parentKey, -1,
													ConnectionInfo.DbType)
				};
		}

		public ResolvedMessageRecipientsList Resolve(MessageID messageID, MessageSettingCondition parentCondition,
								object oldState, object newState, object triggerState)
		{
			ResolvedMessageRecipientsList result = new ResolvedMessageRecipientsList();
			IDbConnection conn = ConnectionFactory.GetConnection(ConnectionInfo.ConnectionString, 
																ConnectionInfo.DbType);
			conn.Open();
			try
			{
				AdoHelper helper = AdoHelper.CreateHelper(ConnectionInfo.Provider);
				// Condition-bound recipients are always fetched; each state-based lookup below
				// runs only for a state that was passed in.
				FetchDBResolvableRecipients(conn, helper, parentCondition.ID, result);
				if(oldState != null)
					FetchDynamicRecipients(conn, helper, parentCondition.ID, oldState, MessageDataState.Old, result);
				if(newState != null)
					FetchDynamicRecipients(conn, helper, parentCondition.ID, newState, MessageDataState.New, result);
				if(triggerState != null)
					FetchDynamicRecipients(conn, helper, parentCondition.ID, triggerState,
															MessageDataState.TriggerContext, result);
				// Deputies are looked up for the securable commands associated with the message,
				// and are added to the same result list.
				FetchDeputies(conn, helper, messageID.AssociatedSecurableCommandIDs, result);
				// Routing applies only when all three hold: the new state can supply route
				// recipients, routing is enabled on the application server for this connection,
				// and Condition.Null holds for the condition's root.
				if(newState is IRouteRecipientProvider 
						&& ApplicationServerClientProxy.DefaultInstance().OccurrenceRoutingEnabled(this.ConnectionInfo.ConnectionID)
						&& Condition.Null(parentCondition.RootCondition))
				{
					FetchRoutedRecipients(conn, messageID, result, (IRouteRecipientProvider) newState);
					// A message named OccurrenceCreatedUnrouted also gets the catch-all
					// recipients, after the routed ones.
					if(messageID.Name == "OccurrenceCreatedUnrouted")
						FetchCatchAllRecipient(conn, result);
				}
				// Reply-to is set only when the thread's identity is a BacchusIdentity and the
				// message asks for it. The lookup uses that identity's user ID.
				if(Thread.CurrentPrincipal.Identity is BacchusIdentity && messageID.UseReplyTo)
					FetchReplyTo(conn, helper, ((BacchusIdentity)Thread.CurrentPrincipal.Identity).UserID, result);
			}
			finally
			{
				conn.Close();
			}
			return result;
		}

		/// <summary>
		/// Every returned row becomes a plain Recipient, whatever its columns hold.
		/// </summary>
		private void FetchCatchAllRecipient(IDbConnection conn, ResolvedMessageRecipientsList result)
		{
			IDbCommand cmd = conn.CreateCommand();
			cmd.CommandText = "SelectCatchAllRecipient";
			cmd.CommandType = CommandType.StoredProcedure;
			using(SafeDataReader reader = new SafeDataReader(cmd.ExecuteReader()))
			{
				while(reader.Read())
				{
					ResolvedMessageRecipient di = new ResolvedMessageRecipient();
					di.Populate(reader, true, false);
					di.SetRecipientType(RecipientNotifyType.Recipient);
					result.Add(di);
				}
			}
		}

		/// <summary>
		/// The procedure name and its extra parameters both come from the route provider.
		/// </summary>
		private void FetchRoutedRecipients(IDbConnection conn, 
			MessageID messageID, ResolvedMessageRecipientsList result, IRouteRecipientProvider newState)
		{
			IDbCommand cmd = conn.CreateCommand();
			cmd.CommandText = newState.SprocName;
			cmd.CommandType = CommandType.StoredProcedure;
			// @MessageID is bound for every message except one named StakeHolderAdded.
			if(messageID.Name != "StakeHolderAdded")
				cmd.Parameters.Add(ConnectionFactory.GetParameter("@MessageID", messageID.ID,
													-1, ConnectionInfo.DbType));
            // Parameters must really be a Dictionary<string, object>; any other type makes the
            // cast throw before the query runs.
            foreach (KeyValuePair<string, object> item in (Dictionary<String,Object>) newState.Parameters)
            {
                // Entries with a null value are left out, so no parameter is sent for them.
                if (item.Value != null)
                {
                    object val = item.Value;
                    // Each key gets an @ prefix, so a key Status becomes @Status. Its null value
                    // and DbType follow the runtime type, and only string, int and bool are
                    // accepted.
                    cmd.Parameters.Add(ConnectionFactory.GetParameter(string.Format("@{0}", item.Key),
                        val, GetNullValueForType(val.GetType()),
                        GetDBTypeForObject(item.Value), "Sql"));
                }
            }
                using(SafeDataReader reader = new SafeDataReader(cmd.ExecuteReader()))
			{
				while(reader.Read())
				{
					ResolvedMessageRecipient di = new ResolvedMessageRecipient();
					di.Populate(reader, true, false);
					// Each row's RecipientType column picks To, CC or BCC. An unknown value gives
					// RecipientNotifyType.Null.
					di.SetRecipientType(GetRecipientType(reader.GetInt32("RecipientType")));
					result.Add(di);
				}
			}
		}
		
		/// <summary>
		/// Only the three known values map to their own member; any other integer returns
		/// RecipientNotifyType.Null.
		/// </summary>
		private RecipientNotifyType GetRecipientType(int typeID)
		{
			switch(typeID)
			{
				case (int) RecipientNotifyType.Recipient:
					return RecipientNotifyType.Recipient;
				case (int) RecipientNotifyType.CCRecipient:
					return RecipientNotifyType.CCRecipient;
				case (int) RecipientNotifyType.BCCRecipient:
					return RecipientNotifyType.BCCRecipient;
				default:
					return RecipientNotifyType.Null;
			}
		}
		
		/// <summary>
		/// Anything other than string, int or bool throws DataException, which aborts the routed
		/// fetch.
		/// </summary>
		private DbType GetDBTypeForObject(object value)
		{
			if(value is string)
				return DbType.String;
			else if(value is int)
				return DbType.Int32;
			else if(value is bool)
				return DbType.Boolean;
			else
				throw new DataException(string.Format("Value type not expected : {0}", value.GetType()));
		}
		
		/// <summary>
		/// string maps to an empty string, int maps to -1 and bool maps to null. Other types throw
		/// DataException, the same as GetDBTypeForObject.
		/// </summary>
		private object GetNullValueForType(Type type)
		{
			if(type == typeof(string))
				return string.Empty;
			else if(type == typeof(int))
				return -1;
			else if(type == typeof(bool))
				return null;
			else
				throw new DataException(string.Format("Value type not expected : {0}", type));
		}
		
		/// <summary>
		/// Reads the user's PrimaryEmailAddress. If no Person row has that ID, ReplyTo keeps its
		/// earlier value.
		/// </summary>
		private void FetchReplyTo(IDbConnection conn, AdoHelper helper, int userID, ResolvedMessageRecipientsList result)
		{
			IDbCommand cmd = conn.CreateCommand();
			cmd.CommandText = "SELECT [Person].[PrimaryEmailAddress] FROM [Person] WHERE ID = @ID";
			cmd.Parameters.Add(ConnectionFactory.GetParameter("@ID", userID, -1, ConnectionInfo.DbType));
			cmd.CommandType = CommandType.Text;
			SafeDataReader reader = new SafeDataReader(cmd.ExecuteReader());
			// Only the first row is used.
			if(reader.Read())
				result.ReplyTo = reader.GetString(0);
		}
	}
}
