/*
 * Provides the base for read-only code-table objects that load a single row by integer ID through
 * the CSLA data portal, identify themselves by concrete type plus ID, and answer security
 * questions with help from a parent collection. DataPortal_Fetch accepts only DefaultCriteria and
 * hands its ID to Fetch(int). Fetch(int) opens a connection for the current user's connection ID
 * and runs the stored procedure named by FetchSProcName, which is built from DBAlias. It then
 * passes the first row to the overridable Fetch(reader, textBased), and if there is no row it
 * resets ID to -1. Before each portal call the user's session is kept alive, except for identity
 * types. The messaging helpers build connection info from the same per-user connection and forward
 * units of work to the message trigger client.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.Bacchus.Messaging.ServiceClient;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Security.Principal;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// This is a base read-only class that should be used when implementing
    /// read-only classes for simple code tables.
    /// </summary>
    [Serializable()]
    public class BacchusReadOnlyBase : ActiveReadOnlyBase, OblaVo.CommonInterfaces.ISelectionVisited, ISecurable, IBacchusBusinessBase, IFolderRelatedObject
    {
        /// <summary>
        /// Marked NonSerialized, so after the object is serialized across the portal this is null,
        /// and HasSecurableCommand then checks only the object's own list.
        /// </summary>
        [NonSerialized()]
        private BacchusReadOnlyCollectionBase mParent;

        /// <summary>
        /// -1 means no row is loaded: Fetch(int) sets it when the query returns nothing, and the
        /// base Fetch(reader) treats any ID of 0 or less as not viewable.
        /// </summary>
        protected int mID = -1;

        public BacchusReadOnlyBase()
        {
        }

        /// <summary>
        /// Write-only; HasSecurableCommand is the only code here that reads the stored parent.
        /// </summary>
        public BacchusReadOnlyCollectionBase Parent
        {
            set { mParent = value; }
        }

        public int ID
        {
            get { return mID; }
        }

        public bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        protected void SetID(int value)
        {
            mID = value;
        }

        /// <summary>
        /// Read-only objects never belong to an editable collection, so this is always null.
        /// </summary>
        public BacchusBusinessCollectionBase ParentCollection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The base version never applies anything: null input gives ArgumentNullException and
        /// every other input gives ArgumentException naming both types, so a subclass must override
        /// this to support it.
        /// </summary>
        public virtual void ApplyValues(BacchusReadOnlyBase roObject)
        {
            if (roObject == null) throw new ArgumentNullException("roObject");
            else throw new ArgumentException(String.Format(BOStrings.GetResourceString("SInvalidTypeToApplyValues"), roObject.GetType().Name, GetType().Name));
        }

        /// <summary>
        /// For example, a type named Colour with ID 7 prints as "Colour/7".
        /// </summary>
        public override string ToString()
        {
            return this.GetType().Name + "/" + this.ID.ToString();
        }

        /// <summary>
        /// The runtime types must match exactly, so a subclass instance never equals a base
        /// instance with the same ID, and two unloaded objects of one type (both ID -1) compare
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !obj.GetType().Equals(this.GetType())) return false;
            return ID.Equals((obj as BacchusReadOnlyBase).ID);
        }

        public static bool operator ==(BacchusReadOnlyBase itemA, BacchusReadOnlyBase itemB)
        {
            // Object.Equals deals with nulls itself (both null gives true, one null gives false)
            // before calling the virtual Equals; using == here would call this operator again.
            return Object.Equals(itemA, itemB);
        }

        public static bool operator !=(BacchusReadOnlyBase itemA, BacchusReadOnlyBase itemB)
        {
            return !(itemA == itemB);
        }

        public override int GetHashCode()
        {
            // Hashes the same type-name/ID string that ToString produces, so objects that are
            // Equal also get equal hash codes.
            return (this.GetType().Name + "/" + this.ID.ToString()).GetHashCode();
        }

        /// <summary>
        /// Always returns true; any real copying happens in CopyValuesTo, which does nothing in the
        /// base class.
        /// </summary>
        internal bool CopyTo(BacchusReadOnlyBase busObj)
        {
            CopyValuesTo(busObj);
            return true;
        }

        protected virtual void CopyValuesTo(BacchusReadOnlyBase busObj)
        {
            return;
        }

        public static bool SessionCallRequired
        {
            get
            {
                // True only when the data portal is remote and the code is running on the client
                // side.
                if (DataPortal.IsRemotePortal && CodeLocations.OnClient) return true;
                return false;
            }
        }

        protected OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo GetMessagingConnectionInfo(string connectionID = null)
        {
            // If no connection ID is passed, the current user's connection is used; the culture
            // always comes from the current user.
            string cid = connectionID ?? this.ConnectionID;
            ServicedConnectionInfo conn = ServerConnectionRetriever.GetConnection(cid);
            OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo ci = new OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo(cid, conn.ConnectionString, conn.Provider, conn.DBType, IdentityUtils.GetCurrentuserCulture());
            ci.Provider = conn.Provider;
            return ci;
        }

        protected virtual void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork, string connectionID = null)
        {
            OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo ci = GetMessagingConnectionInfo(connectionID);
            MessageTriggerServerInterface msgTrigger = MessageTriggerClient.Instance();
            // The thread's current principal is sent along, so the unit of work runs as the
            // calling user.
            msgTrigger.ProcessUnitOfWork(System.Threading.Thread.CurrentPrincipal, ci, unitOfWork);
        }

        protected string ConnectionID
        {
            get
            {
                return IdentityUtils.GetCurrentUserConnectionID();
            }
        }

        /// <summary>
        /// Fetch opens the returned connection itself, and closes it, so this method only creates
        /// it.
        /// </summary>
        protected IDbConnection CreateConnection()
        {
            ServicedConnectionInfo conn;
            conn = ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID());
            return ConnectionFactory.GetConnection(conn.ConnectionString, conn.DBType);
        }

        protected string Provider
        {
            get
            {
                ServicedConnectionInfo conn = ServerConnectionRetriever.GetConnection(IdentityUtils.GetCurrentUserConnectionID());
                // Returns an empty string rather than throwing when the user has no connection
                // entry.
                if (conn == null)
                {
                    return "";
                }
                return conn.Provider;
            }
        }

        /// <summary>
        /// Only DefaultCriteria is supported; null gives ArgumentNullException, and any other type
        /// gives ArgumentException naming that type.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            if (criteria is DefaultCriteria)
            {
                DefaultCriteria c = (DefaultCriteria)criteria;
                this.Fetch(c.ID);
            }
            else if(criteria == null)
            {
                throw new ArgumentNullException("criteria", BOStrings.GetResourceString("SNullCriteriaNotSupported"));
            }
            else
            {
                throw new ArgumentException(String.Format(BOStrings.GetResourceString("SCriteriaNotSupported"), criteria.GetType().Name), "criteria");
            }
        }

        protected virtual void Fetch(int fetchID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    // The helper is chosen by the provider name of the same per-user connection
                    // that CreateConnection used.
                    AdoHelper dataAccess = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader dataReader = new SafeDataReader(dataAccess.ExecuteReader(connection, FetchSProcName, fetchID)))
                    {
                        try
                        {
                            // Only the first row is used; any further rows are ignored.
                            if (dataReader.Read())
                            {
                                Fetch(dataReader, true);
                            }
                            else
                            {
                                SetID(-1);
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
            // Runs after the connection is closed, whether or not a row was found.
            ApplySecurity();
        }

        protected virtual void ApplySecurity()
        {
        }

        /// <summary>
        /// The base ignores textBased. Because it reads ID, an override that loads the ID from the
        /// reader has to do that before calling this base method, or the object will be marked as
        /// not viewable.
        /// </summary>
        protected virtual void Fetch(SafeDataReader reader, bool textBased)
        {
            if (ID > 0)
            {
                ApplySecurity();
            }
            else
            {
                this.mCanView = false;
            }
        }

        //*************************************************************************************
        // Management of default criteria
        //*************************************************************************************
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            public int mID = -1;

            public DefaultCriteria(int id, Type type)
                : base(type)
            {
                mID = id;
            }


            public int ID
            {
                get { return mID; }
            }
        }

        //*************************************************************************************
        // Management of server calls
        //*************************************************************************************

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            // Matches any type whose full name contains "BacchusIdentity" and skips the keep-alive
            // call for it.
            if (this.GetType().ToString().IndexOf("BacchusIdentity") >= 0)
            {
                return;
            }
            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(
                IdentityUtils.GetCurrentUserSessionID(),
                IdentityUtils.GetCurrentUserClientType());
        }

        public Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, DataPortalExceptionEventArgs exceptArgs)
        {
            // A null result from the handler marks the exception as handled; otherwise the
            // returned exception is passed back to the caller.
            Exception ret = PortalExceptionHandler.HandleException(exceptArgs.Error);
            exceptArgs.Handled = ret == null;
            return ret;
        }

        protected virtual string FetchSProcName
        {
            get
            {
                // For example, a DBAlias of "Colour" gives the procedure name "SelectColourByPK".
                return "Select" + DBAlias + "ByPK";
            }
        }

        #region ISelectionVisited Members
        // OblaVo.CommonInterfaces.ISelectionVisited

        public void Accept(OblaVo.CommonInterfaces.ISelectionVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISecurable Members

        // The default value is an empty array of SecurableCommandID entities
        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];

        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        protected bool mCanView = true;

        public bool CanView
        {
            get { return mCanView; }
        }

        /// <summary>
        /// Looks in this object's own command list first, then asks the parent collection, and
        /// returns false if neither one grants the command.
        /// </summary>
        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            foreach (SecurableCommandID i in mExtendedSecurityInfo)
                if (i == cmd) return true;
            if (mParent != null) return mParent.HasSecurableCommand(cmd);
            return false;
        }

        #endregion

        /// <summary>
        /// This is the same value as ID, so it is -1 for an object that has not been loaded.
        /// </summary>
        public int UniqueObjectID
        {
            get
            {
                return this.ID;
            }
        }

        /// <summary>
        /// Defaults to the runtime type name; override it when the database name differs, since
        /// FetchSProcName is built from it.
        /// </summary>
        protected virtual string DBAlias
        {
            get
            {
                return this.GetType().Name;
            }
        }

    }
}
