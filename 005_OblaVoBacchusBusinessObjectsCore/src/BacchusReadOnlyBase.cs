using System;
using System.Security.Principal;
using System.ComponentModel;
using System.Transactions;
using OblaVo.Observer;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Core.Components;
using OblaVo.CommonInterfaces;
using OblaVo.CommonStructures;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core.Folders;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;
using ConnectionInfo = OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo;
using OblaVo.Bacchus.Messaging.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// The base object for any CSLA client/server read-only business object
    /// </summary>
    [Serializable]
    public abstract class BacchusReadOnlyBase<T> : ActiveReadOnlyBase<T>, ISelectionVisited, ISecurable, IBacchusReadOnlyBase, Folders.IFolderRelatedObject where T : BacchusReadOnlyBase<T>
    {
        #region Security Helpers

        private SecurableCommandID[] mExtendedSecurityInfo = new SecurableCommandID[0];
        #endregion

        #region Attributes

        protected bool mCanView = true;
        /// <summary>
        /// -1 marks an object that was not found or not yet loaded.
        /// </summary>
        private int mID = -1;
        /// <summary>
        /// Not serialized, so the parent link is null after crossing the data portal.
        /// </summary>
        [NonSerialized]
        private IBacchusReadOnlyListBase mParent;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor can only be called from inherited object
        /// </summary>
        protected BacchusReadOnlyBase()
        {
        }
        #endregion

        #region Utility Methods

        public virtual int ID => mID;

        protected void SetID(int value)
        {
            mID = value;
        }

        protected override object GetIdValue()
        {
            return ID;
        }

        /// <summary>
        /// Example: a type named Product fetches with SelectProductByPK.
        /// </summary>
        private const String CFetchSprocFormat = "Select{0}ByPK";

        #endregion

        #region IBacchusReadOnlyBase

        public virtual IBacchusReadOnlyListBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }
        #endregion

        #region Apply Values
        /// <summary>
        /// Applies values to current object.
        /// </summary>
        /// <param name="item">The item whose values to apply to current item</param>
        /// <returns>Whether anything in this item changed</returns>
        public virtual bool ApplyValues(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // The base always reports a change; overrides decide what really changed.
            return true;
        }
        #endregion

        #region Data Access
        protected virtual void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork, ServicedConnectionInfo info)
        {
            // Sends the culture's name along with the connection data, so the server sees
            // the caller's culture.
            var connectionInfo = new ConnectionInfo(info.DisplayName, info.ConnectionString, info.Provider, info.DBType, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            MessageTriggerClient.Instance().ProcessUnitOfWork(System.Threading.Thread.CurrentPrincipal, connectionInfo, unitOfWork);
        }

        protected string ConnectionID
        {
            get { return IdentityUtils.GetCurrentUserConnectionID(); }
        }


        protected override void DataPortal_Fetch(object criteria)
        {
            // Optimize so that common criterion types are handled first
			if (criteria is DefaultCriteria)
			{
				DefaultCriteria defaultCriteria = (DefaultCriteria)criteria;
				Fetch(defaultCriteria.ID);
			}
			else if (criteria == null)
			{
				throw new ArgumentNullException("criteria", Strings.SCriteriaNullNotSuppored);
			}
			else
			{
				throw new ArgumentException(String.Format(Strings.SCriteriaNotSupported, criteria.GetType().Name), "criteria");
			}
        }

        protected virtual void Fetch(int fetchID)
        {
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, 
                                                              ConnectionFactory.GetParameter("ID", fetchID, -1, "Sql"), ConnectionID)))
            {
                // If no row comes back the ID is reset to -1 and the row Fetch never runs, so
                // CanView keeps its default.
                if (reader.Read())
                {
                    Fetch(reader, true);
                }
                else
                    SetID(-1);
            }
        }

        protected virtual void Fetch(SafeDataReader reader, bool textBased)
        {
            // Only a positive ID gets security applied; any other ID makes the object not
            // viewable.
            if (ID > 0)
            {
                ApplySecurity();
            }
            else
                mCanView = false;
        }

        protected override void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
            // Excluded so that logging in does not try to renew a session that does not exist yet.
            if (this is IIdentity)
                return; // We DON'T want our internal identity implementation to trigger a KeepSessionAlive() call when authentication takes place.

            ApplicationServerClientProxy.DefaultInstance().KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
        }

        protected override Exception DataPortal_OnDataPortalException(DataPortalEventArgs args, Exception ex)
        {
            return PortalExceptionHandler.HandleException(ex);
        }

        /// <summary>
        /// Gets the db alias to be used server side to get the object's database info
        /// </summary>
        protected virtual string DBAlias
        {
            // By default the alias is the runtime type name, which also drives FetchSprocName.
            get { return GetType().Name; }
        }

        /// <summary>
        /// Gets the statement to retrieve sub objects for retrieval operation
        /// </summary>
        protected virtual string FetchSprocName
        {
            get { return String.Format(CFetchSprocFormat, DBAlias); }
        }

        #endregion Data Access

        #region ISecurable

        public void Accept(ISelectionVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Extended security info because children may not have enough info to determine if they can do stuff
        /// (e.g. can't create child product without knowledge of enterprise in which it is being created)
        /// </summary>
        public SecurableCommandID[] ExtendedSecurityInfo
        {
            get { return mExtendedSecurityInfo; }
            set { mExtendedSecurityInfo = value; }
        }

        public bool CanView
        {
            get { return mCanView; }
        }

        public bool HasSecurableCommand(SecurableCommandID cmd)
        {
            foreach (SecurableCommandID extendedCmd in mExtendedSecurityInfo)
                if (extendedCmd == cmd) return true;

            // Checks the parent list only when this object's own extended info has no match.
            if (mParent != null) return mParent.HasSecurableCommand(cmd);
            return false;
        }

        protected virtual void ApplySecurity()
        {
            mCanView = true;
        }

        #endregion ISecurable Members

        #region Default Criteria
        /// <summary>
        /// Default criteria class. May be overridden in subclass.
        /// </summary>
        [Serializable]
        protected class DefaultCriteria : CriteriaBase
        {
            /// <summary>
            /// Public field as well as a property; -1 is the default when no ID is given.
            /// </summary>
            public int mID = -1;

            public DefaultCriteria(int id, Type type) : base(type)
            {
                this.mID = id;
            }

            public int ID
            {
                get { return mID; }
            }
        }
        #endregion Default Criteria

        /// <summary>
        /// Defaults to the database ID, so unsaved objects share -1.
        /// </summary>
        public virtual int UniqueObjectID => ID;
    }
}
