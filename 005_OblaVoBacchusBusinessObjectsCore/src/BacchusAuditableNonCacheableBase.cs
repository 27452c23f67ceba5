/*
 * Adds the same begin/commit/rollback audit logging as the cacheable auditable base, but for
 * objects derived from BacchusBusinessBase. A fresh logger is created per save for the current
 * user's connection, and it is used only if it reports itself installed. Commit fills and writes
 * the audit entry after the base commit, and a failure rolls everything back and rethrows. The
 * logger is private, so subclasses influence auditing only through PopulateAuditLogEntry,
 * CreateXmlChangeSetGenerator, ObjectType and Module.
 */
using System;
using System.Security.Principal;

using Csla;
using Csla.Core;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable] 
    public abstract class BacchusAuditableNonCacheableBase<T> : BacchusBusinessBase<T> where T : BacchusAuditableNonCacheableBase<T>
    {
        [NonSerialized]
        [NotUndoable]
        private BusinessObjectAuditLogger mBusinessObjectAuditLogger;

        /// <summary>
        /// This key name is offered to subclasses and is not used in this class.
        /// </summary>
        protected const string CIPAddress = "IP_ADDRESS";

        protected abstract SecurableObjectType ObjectType { get; }

        protected abstract ModuleKey Module { get; }

        protected override void OnBeginTransaction(UpdateEventArgs args)
        {
            base.OnBeginTransaction(args);

            mBusinessObjectAuditLogger = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());

            if (mBusinessObjectAuditLogger.Installed)
            {
                mBusinessObjectAuditLogger.BeginTransaction();
            }
        }

        protected override void OnCommitTransaction(UpdateEventArgs args)
        {
            base.OnCommitTransaction(args);

            // No null check here, so OnBeginTransaction must run before commit.
            if (mBusinessObjectAuditLogger.Installed)
            {
                try
                {
                    PopulateAuditLogEntry(args, mBusinessObjectAuditLogger.LogEntry);

                    mBusinessObjectAuditLogger.CommitTransaction();
                }
                catch (Exception)
                {
                    // Any failure while writing the audit entry undoes both the base and the audit
                    // transactions, then rethrows the original exception.
                    OnRollbackTransaction(args);

                    throw;
                }
            }
        }

        protected virtual void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            // Unlike the cacheable base, the friendly name comes from this object's own
            // FriendlyName property.
            mBusinessObjectAuditLogger.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), ID, Module, this.FriendlyName, ObjectType, args.ServerObject, this, this.CreateXmlChangeSetGenerator());
        }

        protected virtual XmlChangeSetGenerator CreateXmlChangeSetGenerator()
        {
            return new XmlChangeSetGenerator();
        }

        protected override void OnRollbackTransaction(UpdateEventArgs args)
        {
            base.OnRollbackTransaction(args);

            // Guards against rollback being called before a logger was created.
            if (mBusinessObjectAuditLogger != null)
            {
                mBusinessObjectAuditLogger.RollbackTransaction();
            }
        }
    }
}
