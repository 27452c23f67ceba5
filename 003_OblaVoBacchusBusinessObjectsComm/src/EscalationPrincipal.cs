/*
 * Logs a user in on their behalf with the password hash stored for them, and later logs them out.
 * Login first checks the session status for the user and connection as a management-console,
 * codebase-authenticated client, and refuses if they are already logged in. It then fetches the
 * hash through Session2 with a UserLoader and passes it to BacchusPrincipal.LoginEscalation. It
 * judges success by whether the thread's principal is authenticated afterwards. Logout acts only
 * on a BacchusIdentity.
 */
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using System;
using System.Data;
using System.Threading;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus;
using OblaVo.Bacchus.BusinessObjects.Security;

#pragma warning disable 1591

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class EscalationPrincipal
	{
		/// <summary>
		/// Escalation should occur only if the user and ConnectionID are NOT currently logged in.
		/// Logs in as the user with the password hash stored for the user
		/// </summary>
		/// <param name="userName">Username within the BacchusPrincipal</param>
		public static void Login(string userName, string connectionID)
		{
			SessionStatus st = SessionStatus.CurrentStatus(userName, connectionID, ClientType.ManagementConsole, OblaVo.Bacchus.Security.Common.AuthenticationMode.Codebase);

			if (st.IsLoggedIn)
				throw new InvalidOperationException(string.Format(BOCommonStrings.GetResourceString("SEscalationUserAlreadyLoggedIn"), userName));

			// The UserLoader's DataPortal_Fetch fills PasswordHash for this user name and
			// connection id.
			UserLoader loader = (UserLoader)Session2.Instance().TryGetObject(new UserLoader.Criteria(userName, connectionID));

			BacchusPrincipal.LoginEscalation(userName, loader.PasswordHash, connectionID);

			// Success is read from Thread.CurrentPrincipal, which LoginEscalation is expected to
			// have set; an unauthenticated identity here raises SEscalationCantLogIn.
			if (!Thread.CurrentPrincipal.Identity.IsAuthenticated)
				throw new InvalidOperationException(string.Format(BOCommonStrings.GetResourceString("SEscalationCantLogIn"), userName));
		}

		/// <summary>
		/// Logout of the BacchusPrincipal
		/// </summary>
		public static void Logout()
		{
			// Identities of any other type are left untouched.
			if (Thread.CurrentPrincipal.Identity != null && Thread.CurrentPrincipal.Identity is BacchusIdentity)
			{
				(Thread.CurrentPrincipal.Identity as BacchusIdentity).LogOut();
			}
		}


		/// <summary>
		/// Performs a dataportal fetch on the password hash for the user
		/// </summary>
		[Serializable]
		public class UserLoader
		{
			/// <summary>
			/// Stays empty when the query returns no row for the user name.
			/// </summary>
			public string PasswordHash = string.Empty;

			#region Criteria

			[Serializable]
			internal class Criteria : CriteriaBase
			{
				public string mUserName;
				public string mConnectionID;

				public Criteria(string username, string connectionID) : base(typeof(UserLoader))
				{
					mUserName = username;
					mConnectionID = connectionID;
				}
			}

			#endregion

			#region Data Portal Code

			protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
			{
			}

			protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
			{
			}

			/// <summary>
			/// Resolves the connection string and database type for the connection id through the
			/// application server proxy, then opens that database.
			/// </summary>
			protected void DataPortal_Fetch(object criteria)
			{
				Criteria crit = criteria as Criteria;

				ServicedConnectionInfo connection = ApplicationServerClientProxy.DefaultInstance().GetConnection(crit.mConnectionID);

				using (IDbConnection cn = ConnectionFactory.GetConnection(connection.ConnectionString, connection.DBType))
				{
					cn.Open();

					try
					{
						IDbCommand cmd = cn.CreateCommand();
						cmd.CommandText = "SELECT [PasswordHash] FROM Person WHERE [UserName] = @UserName";
						cmd.CommandTimeout = 6000;
						cmd.CommandType = CommandType.Text;
						cmd.Connection = cn;
						// The user name is passed as a parameter rather than placed in the SQL
						// text.
						cmd.Parameters.Add(ConnectionFactory.GetParameter("@UserName", crit.mUserName, string.Empty, "Sql"));

						using (IDataReader dr = cmd.ExecuteReader())
						{
							// Only the first row's first column is read.
							if (dr.Read())
							{
								PasswordHash = dr.GetString(0);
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
}

#pragma warning restore 1591
