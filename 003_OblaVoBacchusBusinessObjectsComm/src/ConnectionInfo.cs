/*
 * Describes connections a user can choose and groups them by display name. ConnectionInfo stores a
 * connection ID, an authentication mode and an invalid reason, and it counts as valid only when
 * that reason is None. ConnectionInfoCollection can only be built through AvailableConnections,
 * which copies each ServicedConnectionInfo into a ConnectionInfo keyed by its display name.
 * Lookups through the string indexer ignore case, while Contains and Add use the exact key.
 */
using System;
using System.Collections;

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents a Security Connection info to Bacchus.
	/// </summary>
	[Serializable()]
	public class ConnectionInfo
	{
		/// <summary>
		/// The invalid reason defaults to None, so callers that leave it out get a valid
		/// connection.
		/// </summary>
		public ConnectionInfo(string connectionID, AuthenticationMode authenticationMode, ConnectionInfoInvalidReason invalidReason = ConnectionInfoInvalidReason.None) 
		{
			AuthenticationMode	= authenticationMode;
			ConnectionID		= connectionID;
			InvalidReason		= invalidReason;
		}

		/// <summary>
		/// Leaves every property at its default; nothing outside this class can set them
		/// afterwards.
		/// </summary>
		public ConnectionInfo()
		{
		}

		public string ConnectionID
		{
			get;
			private set;
		}

		public AuthenticationMode AuthenticationMode
		{
			get;
			private set;
		}

		public bool IsValid
		{
			get
			{
				return InvalidReason == ConnectionInfoInvalidReason.None;
			}
		}

		public ConnectionInfoInvalidReason InvalidReason
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Represents a collection of Connection Info items.
	/// </summary>
	[Serializable()]
	public class ConnectionInfoCollection : System.Collections.DictionaryBase
	{
		/// <summary>
		/// Private so that every collection is built and filled through AvailableConnections.
		/// </summary>
		private ConnectionInfoCollection()
		{
		}

		public static ConnectionInfoCollection AvailableConnections(ArrayList connections)
		{
			ConnectionInfoCollection connColl = new ConnectionInfoCollection();
			connColl.Populate(connections);
			return connColl;
		}

		/// <summary>
		/// The setter stores under the exact key given, while the getter matches keys regardless of
		/// case.
		/// </summary>
		public ConnectionInfo this[string key]
		{
			set 
			{
				Dictionary[key] = value; 

			}
			get 
			{
				// Keys are compared by lowercasing both sides, so a lookup for "Main" finds an
				// entry stored as "MAIN"; the first match in enumeration order wins.
				foreach (object o in Dictionary) 
				{
					string itemName = ((System.Collections.DictionaryEntry)o).Key.ToString().ToLower();
					if(itemName == key.ToLower())
						return (ConnectionInfo)Dictionary[((System.Collections.DictionaryEntry)o).Key];
				}
				// A missing key returns null instead of throwing.
				return null;
			}
		}

		public void Add(string key, ConnectionInfo connInfo) 
		{
			Dictionary.Add(key, connInfo);
		}
		
		public bool Contains(string key) 
		{
			// This is an exact, case-sensitive check, so it can return false for a key that the
			// indexer still finds.
			return Dictionary.Contains(key);
		}
		public System.Collections.ICollection Keys
		{
			get 
			{
				return Dictionary.Keys;
			}
		}

		private void Populate(ArrayList licencedConnections)
		{
			// Every item must be a ServicedConnectionInfo or the foreach cast throws; two items
			// with the same display name make Dictionary.Add throw an ArgumentException.
			foreach (ServicedConnectionInfo connection in licencedConnections)
			{
				Add(connection.DisplayName, new ConnectionInfo(connection.DisplayName, connection.AuthenticationMode, connection.InvalidReason));
			}
		}
	}
}
