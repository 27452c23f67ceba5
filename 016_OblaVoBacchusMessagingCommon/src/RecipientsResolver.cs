using System;
using System.Collections;
using System.Text;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Collections.Generic;
using OblaVo.Bacchus.Messaging.ServerInterface;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Class that encapsulates message server specific message recipients resolution logic.
	/// </summary>
	public abstract class RecipientsResolver
	{
		#region Fields, Constructors

		/// <summary>
		/// {0} takes a comma-separated list of person IDs. Deleted persons are filtered out, so
		/// their IDs return no row. The aliases match the column names ResolvedMessageRecipient
		/// reads by name.
		/// </summary>
		private const String CSelectPpl = "SELECT ID, Person.ID as PersonID, Person.FullName AS DisplayName, Person.Email1 AS EMail1, Person.Email2 AS EMail2, \tPerson.IsDeleted AS PersonIsArchived,Person.Email3 AS Email3, Person.DefaultEmailIndex AS DefaultEmailIndex FROM Person WHERE Person.[ID] IN ({0}) AND Person.IsDeleted = 0";
		/// <summary>
		/// {0} takes deputor person IDs and {1} securable command IDs. Only deputies whose window
		/// strictly contains the database's current time are returned. PersonID holds the deputor's
		/// ID, so each row maps back to the recipient being deputised, while the name and addresses
		/// are the deputy's. The NULL columns give the rows the shape of a recipient row.
		/// </summary>
		private const String CSelectDeputies = "SELECT  NULL AS ID, NULL AS MessageSettingConditionID, Deputy.DeputorID as PersonID, NULL StaticRoleID, NULL DynamicRoleID, NULL RecipientType, NULL Data, NULL NotifyType, NULL GroupID, Person.FullName AS DisplayName, Person.Email1 AS EMail1, Person.Email2 AS EMail2, Person.Email3 AS Email3, Person.DefaultEmailIndex AS DefaultEmailIndex, Person.IsDeleted AS PersonIsArchived FROM  Deputy INNER JOIN Person ON Person.ID = Deputy.DeputeeID\t WHERE Deputy.[DeputorID] in ({0}) AND Deputy.[SecurableCommandID] in ({1}) AND Deputy.[StartDate] < GETDATE() AND Deputy.[EndDate] > GETDATE()";
		private ConnectionInfo mConnectionInfo;

		/// <summary>
		/// Dynamic roles keyed by ID. They are loaded once per resolver instance and shared by
		/// later calls.
		/// </summary>
		private Hashtable mDynamicRecipients;
		private bool mDynamicRecipientsLoaded;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="connInfo">Connection information to use.</param>
        protected RecipientsResolver(ConnectionInfo connInfo)
		{
			if (connInfo == null)
			{
				throw new ArgumentNullException("connInfo");
			}
            this.mConnectionInfo = connInfo;
			mDynamicRecipients = new Hashtable();
			mDynamicRecipientsLoaded = false;
		}

		#endregion

		#region Abstract Members

		protected abstract String[] FetchDBResolvableRecipientSProcNames { get; }
		protected abstract IDataParameter[] GetSProcParams(String procName, int parentKey);
		protected abstract String FetchDynamicMessageRecipientsByParentKeySprocName { get; }

		#endregion

		/// <summary>
		/// Swallows exceptions to allow firing of the notifications to succeed.
		/// </summary>
		/// <param name="e">The exception to handle.</param>
		protected void LogException(Exception e)
		{
		}

		/// <summary>
		/// Expands a dynamic recipient into multiple staic recipients.
		/// </summary>
		/// <param name="dynamicRecipient">The dynamic recipient to expand</param>
		/// <param name="personIDs">The personIDs to expand it into.</param>
		/// <param name="expandTo">The recipients list to expand it into</param>
		protected void ExpandDynamicRecipient(MessageRecipient dynamicRecipient, ArrayList personIDs, MessageRecipientsList expandTo)
		{
			// Makes one copy per person ID. DynamicRoleID -1 marks the copy as already resolved;
			// the three flags are set again from the source.
			foreach(int personID in personIDs)
			{				
				MessageRecipient newRecipient = dynamicRecipient.Clone() as MessageRecipient;
				newRecipient.DynamicRoleID = -1;//set to -1 to indicate that its no longer a dynamic recipient.
				newRecipient.PersonID = personID;
				newRecipient.IsManagerRecipient = dynamicRecipient.IsManagerRecipient;
				newRecipient.IsDynamicRecipient = dynamicRecipient.IsDynamicRecipient;
				newRecipient.IsConditionalRecipient = dynamicRecipient.IsConditionalRecipient;
				expandTo.Add(newRecipient);
			}
		}
		
		/// <summary>
		/// Fetches DB Resolvable recipients.
		/// </summary>
		/// <param name="connection">Database Connection.</param>
		/// <param name="helper">Data access helper.</param>
		/// <param name="parentKey">The ParentKey of the notification being sent</param>
		/// <param name="results">List to add resolved recipients to.</param>
		protected void FetchDBResolvableRecipients(IDbConnection connection, AdoHelper helper, int parentKey, ResolvedMessageRecipientsList results)
		{
			// Each procedure runs on its own: a failure is logged and the next one still runs, so
			// the results can be partial.
			String[] sProcNames = this.FetchDBResolvableRecipientSProcNames;

			foreach(String sProcName in sProcNames)
			{								
				ResolvedMessageRecipient recipient;

				try
				{
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, sProcName, GetSProcParams(sProcName, parentKey))))
					{					
						while (reader.Read())
						{
							recipient = new ResolvedMessageRecipient(reader);
							results.Add(recipient);
						}
					}
				}
				catch(Exception e)
				{
					this.LogException(e);
				}
			}
		}

		/// <summary>
		/// Loads the dynamic recipients.
		/// </summary>
		/// <param name="conn">Database connection.</param>
		/// <param name="helper">Data access helper.</param>
		protected void LoadDynamicRecipients(IDbConnection conn, AdoHelper helper)
		{	
			// The flag is checked inside the lock so that concurrent callers load the cache only
			// once.
			lock (DynamicRecipients.SyncRoot)
			{
				if (!mDynamicRecipientsLoaded)
				{				
					mDynamicRecipients.Clear();
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectDynamicRecipients", null)))
					{
						while (reader.Read())
						{
							DynamicRecipient dynamicRecipient = new DynamicRecipient(reader);
							// A duplicate ID makes Add throw, and the loaded flag stays false.
							mDynamicRecipients.Add(reader.GetInt32("ID"), dynamicRecipient);
						}
					}


					// Set only after every row is read, so an interrupted load is tried again on
					// the next call.
					mDynamicRecipientsLoaded = true;
				}
			}
		}

		/// <summary>
		/// Gets a dynamic recipient from the cache.
		/// </summary>
		/// <param name="ID">The ID of the record to get.</param>
		/// <returns></returns>
		protected DynamicRecipient GetDynamicRecipient(int ID)
		{
			return DynamicRecipients[ID] as DynamicRecipient;
		}

		/// <summary>
		/// Fetches Dynamic message recipients.
		/// </summary>
		/// <param name="conn">Database connection.</param>
		/// <param name="helper">Data access helper.</param>
		/// <param name="parentKey">The parentKey of the notification being sent.</param>
		/// <param name="businessObject">The business object being saved at the time.</param>
		/// <param name="dataState">The data state of the business object at the time.</param>
		/// <param name="result">The result set to add the resolved recipients to..</param>
		protected void FetchDynamicRecipients(IDbConnection conn, AdoHelper helper, int parentKey, object businessObject, MessageDataState dataState, ResolvedMessageRecipientsList result)
		{
			if (businessObject == null)
			{
				return; //No need for dynamic recipients if we don't have a business object to resolve them against.
			}

			MessageRecipient recipient;
			ArrayList personIDs = null;

			string personIDsString = string.Empty;
			ResolvedMessageRecipient resolved;

			MessageRecipientsList toResolve = new MessageRecipientsList();
			
			try
			{
												
				LoadDynamicRecipients(conn, helper);

				DynamicRoleResolver resolver = new DynamicRoleResolver();
				
				using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, this.FetchDynamicMessageRecipientsByParentKeySprocName, GetSProcParams(this.FetchDynamicMessageRecipientsByParentKeySprocName, parentKey))))
				{

					while (reader.Read())
					{
						recipient = new MessageRecipient(reader);

						// An unknown role ID gives null, and that recipient is skipped.
						DynamicRecipient dynamicRecipient = this.GetDynamicRecipient(recipient.DynamicRoleID);

						if (dynamicRecipient != null && dynamicRecipient.AppliesTo(dataState))
						{						
							// The first matching type wins, so the checks run from most specific
							// to most general.
							if (businessObject is IBacchusBusinessListBase)
							{
								personIDs = resolver.Resolve(dynamicRecipient, (IBacchusBusinessListBase) businessObject);
							}
							else if (businessObject is IBacchusGenericBusinessBase)
							{
								personIDs = resolver.Resolve(dynamicRecipient, (IBacchusGenericBusinessBase) businessObject);							
							}
							else if (businessObject is ICollection)
							{
								personIDs = resolver.Resolve(dynamicRecipient, (ICollection) businessObject);
							}
							else if (businessObject is BacchusBusinessBase)
							{
								personIDs = resolver.Resolve(dynamicRecipient, (BacchusBusinessBase)businessObject);
							}

							this.ExpandDynamicRecipient(recipient, personIDs, toResolve);						
						}						
					}
				}

				MessageRecipientsList completeRecipientsList = new MessageRecipientsList();

				// A manager recipient is replaced by each of that person's managers, and the
				// person's own ID is not queried. Other recipients add their own ID.
				foreach(MessageRecipient messageRecipient in toResolve)
				{
					if (messageRecipient.IsManagerRecipient)
					{
						foreach(int personID in GetManagerPersonIds(messageRecipient.PersonID, helper, conn))
						{
							// Builds a list with a leading comma: IDs 5 and 9 give ",5,9", which
							// is trimmed below to "5,9".
							personIDsString = string.Format("{0},{1}", personIDsString, personID);
							ExpandDynamicRecipient(messageRecipient, new ArrayList(new object[]{personID}), completeRecipientsList);
						}
					}
					else
					{
						personIDsString = string.Format("{0},{1}", personIDsString, messageRecipient.PersonID);
					}
				}

				if (personIDsString != string.Empty)
				{
					personIDsString = personIDsString.Remove(0, 1);
				}
				else
				{
					// With no IDs there is nothing to resolve, and result is left unchanged.
					return;
				}
				

				// Manager copies are added to toResolve so that Person rows for manager IDs can be
				// matched back to a recipient below.
				foreach(MessageRecipient messageRecipient in completeRecipientsList)
				{
					ExpandDynamicRecipient(messageRecipient, new ArrayList(new object[] {messageRecipient.PersonID}), toResolve);
				}

				IDbCommand command = GetResolveIDsToResolvedRecipientsCommand(conn, personIDsString);

				using(SafeDataReader reader = new SafeDataReader(command.ExecuteReader()))
				{
					while (reader.Read())
					{
						int personID = reader.GetInt32("ID");
						// Each returned Person row is mapped back to a recipient with that person
						// ID.
						recipient = toResolve.ItemByPersonID(personID);													
						recipient.IsDynamicRecipient = true;
						resolved = new ResolvedMessageRecipient(recipient, reader);
						result.Add(resolved);
					}
				}
				
			}
			catch (Exception e)
			{
				this.LogException(e);

			}
		}

		/// <summary>
		/// Gets a command that converts personIDs to actual message recipients.
		/// </summary>
		/// <param name="connection">Database connection.</param>
		/// <param name="personIDsString">Comma delimited list of person IDs</param>
		/// <returns></returns>
		protected virtual IDbCommand GetResolveIDsToResolvedRecipientsCommand(IDbConnection connection, string personIDsString)
		{
			IDbCommand command = connection.CreateCommand();
			command.CommandText = String.Format(CSelectPpl, personIDsString);
			command.CommandType = CommandType.Text;
			return command;
		}

		/// <summary>
		/// Returns the ParentID of each row for the person, or an empty list when there are none.
		/// </summary>
		protected virtual List<int> GetManagerPersonIds(int personId, AdoHelper helper, IDbConnection conn)
		{
			List<int> managerIds = new List<int>();

			using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, "SelectPersonRelatedPersonsByPersonID", personId)))
			{
				while (reader.Read())
				{
					managerIds.Add(reader.GetInt32("ParentID"));
				}
			}

			return managerIds;
		}

		/// <summary>
		/// Finds deputies in the Deputy table and resolves them as recipients.
		/// </summary>
		/// <param name="conn">Database connection.</param>
		/// <param name="helper">Data access helper.</param>
		/// <param name="associatedSecurableCommandIDs">The IDs of the associated securable commands to check.</param>
		/// <param name="results">The result list to add the resolved recipients to.</param>
		protected void FetchDeputies(IDbConnection conn, AdoHelper helper, IList associatedSecurableCommandIDs, ResolvedMessageRecipientsList results  )
		{					
			// Reads the recipients already in results, so it must run after the other fetches.
			// Nothing happens without command IDs or recipients.
			if (associatedSecurableCommandIDs != null && associatedSecurableCommandIDs.Count > 0)
			{								
				StringBuilder personIDs = new StringBuilder();
				ArrayList recipients = results.List(RecipientNotifyType.Recipient);
				recipients.AddRange(results.List(RecipientNotifyType.CCRecipient));
				recipients.AddRange(results.List(RecipientNotifyType.BCCRecipient));

				if (recipients.Count > 0)
				{
					Hashtable recipientsByPerson = new Hashtable();
					foreach(ResolvedMessageRecipient recipient in recipients)
					{				
						if (personIDs.Length == 0)
						{
							// For example, persons 12, 15 and 20 give "12,15,20".
							personIDs.Append(recipient.PersonID);
						}
						else
						{
							personIDs.AppendFormat(",{0}", recipient.PersonID);
						}

						// Keyed by person ID. A person listed more than once maps to the last
						// entry, so BCC beats CC and CC beats To, given the order the lists were
						// combined.
						recipientsByPerson[recipient.PersonID] = recipient;
					}

					StringBuilder commandIDsBuilder = new StringBuilder();

					foreach(Enum securableCommandID in associatedSecurableCommandIDs)
					{
						if (commandIDsBuilder.Length == 0)
						{
							// Enum values are written as integers: commands 3 and 7 give "3, 7".
							commandIDsBuilder.Append(Convert.ToInt32(securableCommandID));
						}
						else
						{
							commandIDsBuilder.AppendFormat(", {0}", Convert.ToInt32(securableCommandID));
						}
					}

					string selectDeputiesCommandText = String.Format(CSelectDeputies, personIDs.ToString(), commandIDsBuilder.ToString());

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, selectDeputiesCommandText)))
					{						
						while (reader.Read())
						{
							int personID = reader.GetInt32("PersonID");
							// Matched by deputor ID. The deputy entry reuses that recipient's
							// MessageRecipient, so it lands in the same To, CC or BCC list, and
							// the original recipient stays in results.
							ResolvedMessageRecipient recipient = (ResolvedMessageRecipient)recipientsByPerson[personID];
							results.Add(new ResolvedMessageRecipient(recipient.Recipient, reader));
						}
					}
				}
			}
		}

		#region Properties

		/// <summary>
		/// Gets the dynamic recipients cache.
		/// </summary>
		/// <returns></returns>
		protected Hashtable DynamicRecipients
		{
			get
			{
				return mDynamicRecipients;
			}
		}

		/// <summary>
		/// The connection.
		/// </summary>
		protected ConnectionInfo ConnectionInfo
		{
			get 
			{
				return mConnectionInfo;							
			}
		}

		#endregion
	}
}
