/*
 * Writes an ownership reassignment as one audit-log entry, but only when audit logging is reported
 * installed for the given connection. The constructor asks the application server for that flag
 * plus the audit-log connection string and database type. BeginTransaction creates the logger and
 * opens an entry, PopulateLogEntry fills it, and CommitTransaction or RollbackTransaction closes
 * it. Calls must follow that order, because LogEntry stays null until BeginTransaction runs with
 * Installed true.
 */
using System;
using OblaVo.Bacchus.Traceability;
using CSLA.Server;
using CSLA;
using System.Data.SqlClient;
using CSLA.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class OwnershipReassignmentAuditLogger
    {
        /// <summary>
        /// This key is looked up in ApplicationContext.ClientContext to fill the entry's IPAddress.
        /// </summary>
        protected const string                          CIPAddress                      = "IP_ADDRESS";
        
        [NonSerialized()]
        [NotUndoable()]
        private AuditLog                                    mAuditLog;
        
        private string                                      mAuditLogConnectionString;
        private string                                      mAuditLogDbType;
        
        [NonSerialized()]
        [NotUndoable()]
        private AuditLogEntry                               mAuditLogEntry;
        
        private String                                      mConnectionID;
        private bool                                        mInstalled;

        public OwnershipReassignmentAuditLogger(String connectionID)
        {
            this.mConnectionID = connectionID;
            ApplicationServerClientProxy.DefaultInstance().GetAuditLogSettings(this.mConnectionID,
                out mInstalled, out mAuditLogConnectionString, out mAuditLogDbType);
        }

        public bool Installed
        {
            get
            {
                return this.mInstalled;
            }
        }

        public AuditLogEntry LogEntry
        {
            get
            {
                return this.mAuditLogEntry;
            }
        }

        public void BeginTransaction()
        {
            if (this.Installed)
            {
                // Each call builds a new logger from the stored connection string and database
                // type, then opens a fresh entry.
                this.mAuditLog = AuditLog.CreateLogger(new object[] { this.mAuditLogConnectionString, this.mAuditLogDbType });
                this.mAuditLogEntry = mAuditLog.BeginEntry();                                                     
            }
        }
 
        public void CommitTransaction()
        {
            if (this.Installed)
            {
                // Only Installed is checked here, so BeginTransaction must already have opened an
                // entry.
                this.mAuditLog.CommitEntry(this.LogEntry);
            }    
        }

        public void RollbackTransaction()
        {
            // Does nothing when no logger or entry exists, for example when audit logging is not
            // installed.
            if (this.mAuditLog != null && this.LogEntry != null)
            {
                this.mAuditLog.RollbackEntry(this.LogEntry);
            }
        }

        /// <summary>
        /// Assigns to LogEntry without a null check, so a NullReferenceException follows if
        /// BeginTransaction did not open an entry. Session, user and IP data come from the current
        /// identity and client context, and the change set comes from the generated XML.
        /// </summary>
        public void PopulateLogEntry(int recordID, IReassignAction action, String reason, SecurableObjectType recordClassType)
        {
            ReassignmentXmlChangeSetGenerator xmlSetGenerator = new ReassignmentXmlChangeSetGenerator(action, recordID);
            
            this.LogEntry.SessionID         = new Guid(IdentityUtils.GetCurrentUserSessionID());
            this.LogEntry.RecordID          = recordID;
            this.LogEntry.ModuleID          = (Int32)action.ModuleKey;
            this.LogEntry.UserName          = IdentityUtils.GetCurrentUserName();
            this.LogEntry.NameOfUser        = IdentityUtils.GetCurrentUserFullName();
            this.LogEntry.RecordFriendlyName = action.GetRecordRootFriendlyName(recordID);

            this.LogEntry.UserID            = IdentityUtils.GetCurrentUserID();
            this.LogEntry.RecordClassType   = (Int32)recordClassType;

            // When the client context lacks the IP key, an empty string is stored instead.
            if (ApplicationContext.ClientContext.Contains(CIPAddress))
            {
                this.LogEntry.IPAddress      = ApplicationContext.ClientContext[CIPAddress].ToString();
            }
            else
            {
                this.LogEntry.IPAddress      = String.Empty;
            }

            this.LogEntry.ActionType          = ActionType.Reassign;

            if (xmlSetGenerator != null)
            {
                this.LogEntry.Details = xmlSetGenerator.GenerateChangeSet(reason);
                // The OR keeps any sub-types already set on the entry and adds those reported by
                // the generator.
                this.LogEntry.ActionSubTypes |= xmlSetGenerator.ActionSubTypes;
            }
        }
    }
}
