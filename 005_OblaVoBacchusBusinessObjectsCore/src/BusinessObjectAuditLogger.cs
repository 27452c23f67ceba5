/*
 * Records one audit-log entry per business-object save. The constructor asks the application
 * server whether auditing is installed and, if so, for the log database's connection string and
 * type. Callers use BeginTransaction to open an entry, then PopulateLogEntry to fill it, then
 * CommitTransaction or RollbackTransaction to finish it. PopulateLogEntry uses reflection on the
 * old and current object states to decide between Create, Delete and Edit. An object whose type is
 * named OccurrenceProxy is first unwrapped to its Occurrence property.
 */
using System;
using OblaVo.Bacchus.Traceability;
using System.Transactions;
using System.Reflection;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class BusinessObjectAuditLogger
    {
        /// <summary>
        /// Created by BeginTransaction and never serialized or included in CSLA undo.
        /// RollbackTransaction checks it for null, so it marks whether an entry was begun.
        /// </summary>
        [NonSerialized, NotUndoable]
        private AuditLog mAuditLog;

        /// <summary>
        /// The open entry. It is null until BeginTransaction runs with auditing installed, so
        /// PopulateLogEntry must not be called before that.
        /// </summary>
        [NonSerialized, NotUndoable]
        private AuditLogEntry mAuditLogEntry;
        private string mConnectionID;
        /// <summary>
        /// These three are all filled once, through out parameters, by the constructor's call to
        /// the application server.
        /// </summary>
        bool mInstalled;
        string mAuditLogDbType;
        string mAuditLogConnectionString;

        protected const string CIPAddress = "IP_ADDRESS";
        const string CIDPropName = "ID";
        const string CIsNewPropName = "IsNew";
        const string CIsDeletedPropName = "IsDeleted";

        const string COccurrenceProxyTypeName = "OccurrenceProxy";
        const string COccurrenceProxyOccurrencePropName = "Occurrence";


        /// <summary>
        /// The connection ID selects which connection's audit settings the server returns. It is
        /// kept only for that call.
        /// </summary>
        public BusinessObjectAuditLogger(string connectionID)
        {
            mConnectionID = connectionID;
           ApplicationServerClientProxy.DefaultInstance().GetAuditLogSettings(mConnectionID, out mInstalled, out mAuditLogConnectionString, out mAuditLogDbType);
        }

        public bool Installed
        {
            get { return mInstalled; }
        }

        public AuditLogEntry LogEntry
        {
            get { return mAuditLogEntry; }
        }

        /// <summary>
        /// The suppressing TransactionScope makes the log writes run outside any ambient
        /// transaction around the save. When auditing is not installed this does nothing and
        /// LogEntry stays null.
        /// </summary>
        public void BeginTransaction()
        {
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (this.Installed)
                {
                    mAuditLog = AuditLog.CreateLogger(mAuditLogConnectionString, mAuditLogDbType);
                    mAuditLogEntry = mAuditLog.BeginEntry();
                }
            }
        }


        /// <summary>
        /// Commits only when auditing is installed. It relies on BeginTransaction having set
        /// mAuditLog.
        /// </summary>
        public void CommitTransaction()
        {
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (this.Installed)
                {
                    mAuditLog.CommitEntry(this.LogEntry);
                }
            }
        }

        /// <summary>
        /// Checks mAuditLog instead of Installed, so it does nothing when BeginTransaction never
        /// created a logger.
        /// </summary>
        public void RollbackTransaction()
        {
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                if (mAuditLog != null)
                    mAuditLog.RollbackEntry(this.LogEntry);
            }
        }


        /// <summary>
        /// SessionID must be a Guid string, because new Guid throws FormatException otherwise. The
        /// action is chosen in order. A negative ID on oldState means Create. If not,
        /// IsDeletedRecord decides Delete. Anything else is Edit. xmlGenerator may be null, and
        /// then Details is not set.
        /// </summary>
        public void PopulateLogEntry(string SessionID, int recordID, ModuleKey module, string recordFriendlyName, SecurableObjectType recordClassType,
                                     object oldState, object currentState, XmlChangeSetGenerator xmlGenerator)
        {

            LogEntry.SessionID = new Guid(SessionID);
            LogEntry.RecordID = recordID;
            LogEntry.ModuleID = (int) module;
            LogEntry.UserName = IdentityUtils.GetCurrentUserName();
            LogEntry.NameOfUser = IdentityUtils.GetCurrentUserFullName();

            LogEntry.RecordFriendlyName = recordFriendlyName;
            LogEntry.UserID = IdentityUtils.GetCurrentUserID();
            LogEntry.RecordClassType = (int) recordClassType;
            // The client IP comes from the CSLA client context under the IP_ADDRESS key. It falls
            // back to an empty string when the key is absent.
            if (ApplicationContext.ClientContext.Contains(CIPAddress))
            {
                LogEntry.IPAddress = ApplicationContext.ClientContext[CIPAddress].ToString();
            }
            else
            {
                LogEntry.IPAddress = string.Empty;
            }


            if (IsNewRecord(oldState))
            {
                LogEntry.ActionType = ActionType.Create;

                if (xmlGenerator != null)
                {
                    LogEntry.Details = xmlGenerator.GenerateChangeSet(oldState, currentState);
                }
            }
            else if (IsDeletedRecord(oldState, currentState))
            {
                LogEntry.ActionType = ActionType.Delete;
                // For deletes the RecordID passed in is replaced by the ID read from oldState.
                // That value is -1 if no ID can be read.
                LogEntry.RecordID = GetID(oldState);
            }
            else
            {
                LogEntry.ActionType = ActionType.Edit;

                if (xmlGenerator != null)
                {
                    LogEntry.Details = xmlGenerator.GenerateChangeSet(oldState, currentState);
                    // The bits are OR-ed in, so sub-types already on the entry are kept.
                    LogEntry.ActionSubTypes |= xmlGenerator.ActionSubTypes;
                }
            }
        }

        /// <summary>
        /// Reads the int ID property by reflection. A proxy is unwrapped first. It returns -1 for a
        /// null object, a null Occurrence, or a type without an ID property. An ID that is not an
        /// int throws on the unboxing cast.
        /// </summary>
        private int GetID(object obj)
        {
            if (obj != null)
            {
                if (obj.GetType().Name == COccurrenceProxyTypeName)
                {
                    obj = obj.GetType().GetProperty(COccurrenceProxyOccurrencePropName).GetValue(obj, null);
                }
                
                if (obj != null)
                {
                    PropertyInfo info = obj.GetType().GetProperty(CIDPropName);
                    if (info != null)
                    {
                        return (int)info.GetValue(obj, null);
                    }
                }
            }
            return -1;

        }

        /// <summary>
        /// A record counts as new when its ID is negative. For example, ID -1 gives true and ID 42
        /// gives false. Null input, a null Occurrence, or no ID property all give false.
        /// </summary>
        private bool IsNewRecord(object obj)
        {
            if (obj != null)
            {
                if (obj.GetType().Name == COccurrenceProxyTypeName)
                {
                    obj = obj.GetType().GetProperty(COccurrenceProxyOccurrencePropName).GetValue(obj, null);
                }

                if (obj != null)
                {
                    PropertyInfo info = obj.GetType().GetProperty(CIDPropName);

                    if (info != null)
                    {
                        object value = info.GetValue(obj, null);
                        return ((int)value < 0);
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when oldState was not new and currentState is either deleted or new.
        /// For example, old IsNew false with current IsDeleted true gives Delete. The current state
        /// is unwrapped only when oldState is a proxy. Any missing IsNew property or null state
        /// gives false.
        /// </summary>
        private bool IsDeletedRecord(object oldState, object currentState)
        {

            bool oldIsNew = false;
            bool newIsNew = false;
            bool newIsDeleted = false;
            object value = null;

            if (oldState != null)
            {
                if (oldState.GetType().Name == COccurrenceProxyTypeName)
                {
                    oldState = oldState.GetType().GetProperty(COccurrenceProxyOccurrencePropName).GetValue(oldState, null);
                    currentState = currentState.GetType().GetProperty(COccurrenceProxyOccurrencePropName).GetValue(currentState, null);
                }
                if (oldState != null)
                {
                    PropertyInfo info = oldState.GetType().GetProperty(CIsNewPropName);
                    if (info != null)
                    {
                        value = info.GetValue(oldState, null);
                        oldIsNew = (bool)value;

                        if (currentState != null)
                        {
                            info = currentState.GetType().GetProperty(CIsNewPropName);
                            if (info != null)
                            {
                                value = info.GetValue(currentState, null);
                                newIsNew = (bool)value;


                                PropertyInfo isDeletedInfo = currentState.GetType().GetProperty(CIsDeletedPropName);
                                value = isDeletedInfo.GetValue(currentState, null);
                                newIsDeleted = (bool)value;


                                // The IsDeleted lookup above has no null check, so any type that
                                // has IsNew must also expose IsDeleted.
                                return ((oldIsNew == false) && (newIsDeleted == true || newIsNew == true));
                            }

                        }
                    }
                }
            }
            return false;
        }


    }
}
