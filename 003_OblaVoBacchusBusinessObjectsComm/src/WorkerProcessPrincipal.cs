using System;
using System.Data;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class WorkerProcessIdentity : BacchusIdentity
    {
        public WorkerProcessIdentity(string connectionName) 
            : base()
        {
            mConnectionName = connectionName;
        }
    }

    public class WorkerProcessPrincipal : BacchusPrincipal
    {
         public WorkerProcessPrincipal(string connectionID)
             : base()
        {
            /* Of course we'll have an identity object... */

            System.AppDomain domain = System.Threading.Thread.GetDomain();
            // Makes threads in this domain default to an unauthenticated principal.
            domain.SetPrincipalPolicy(
              System.Security.Principal.PrincipalPolicy.UnauthenticatedPrincipal);

            mIdentity = new WorkerProcessIdentity(connectionID);
        }

         public static void LoginAsProcess(string username, string connectionID)
         {
             UserPasswordHashLoader passwordHash = (UserPasswordHashLoader)
                 OblaVo.CSLAUtils.Session.Session2.Instance().TryGetObject
                    (new UserPasswordHashLoader.Criteria(username, connectionID));
             // If no row matches the user name, PasswordHash stays an empty string and that is
             // what is passed to the login.
             LoginWithHash(username, passwordHash.PasswordHash, connectionID, Bacchus.Security.Common.ClientType.WorkerProcess);
         }

         // This was created because the Connection existed at  the ApplicationContextManager BEFORE the Security 
         // BusinessObject which breaks the naming convention GetConnection()

         // See comment above - service does not know 'connection name'
        [Serializable()]
        public class UserPasswordHashLoader
        {
            public string PasswordHash = string.Empty;

            protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
            { }

            protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
            { }

            protected void DataPortal_Fetch(object criteria)
            {
                Criteria crit = criteria as Criteria;
                Bacchus.Security.Common.ServicedConnectionInfo sci
                    = Bacchus.ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetConnection(crit.mConnectionID);
                using (IDbConnection conn = DataAccess.ConnectionFactory.GetConnection(sci.ConnectionString, sci.DBType))
                {
                    conn.Open();
                    try
                    {
                        IDbCommand cmd = conn.CreateCommand();
                        cmd.CommandText = "SELECT [PasswordHash] FROM Person WHERE [UserName] = @UserName";
                        // CommandTimeout is in seconds, so 6000 allows 100 minutes.
                        cmd.CommandTimeout = 6000;
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = conn;
                        cmd.Parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserName", crit.mUserName, string.Empty, "Sql"));
                        using (IDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first matching row is read.
                            if (dr.Read())
                            {
                                PasswordHash = dr.GetString(0);
                            }
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }

            [Serializable()]
            internal class Criteria : CriteriaBase
            {
                public string mUserName;
                public string mConnectionID;

                public Criteria(string username, string connectionID)
                    : base(typeof(UserPasswordHashLoader))
                {
                    mUserName = username;
                    mConnectionID = connectionID;
                }
            }
        }
     }
}
