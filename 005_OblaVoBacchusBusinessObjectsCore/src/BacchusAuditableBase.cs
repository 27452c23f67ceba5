/*
 * Adds audit logging to the save transaction of cacheable business objects. OnBeginTransaction
 * creates a fresh audit logger for the current user's connection and begins its transaction if the
 * logger reports itself installed. OnCommitTransaction runs the base commit, fills the log entry
 * and commits the logger; any failure there rolls back and rethrows. Subclasses supply ObjectType
 * and Module and may override how the entry and its change set are produced.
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
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable] 
    public abstract class BacchusAuditableBase<T> : BacchusCachableBase<T> where T : BacchusAuditableBase<T>
    {
        /// <summary>
        /// The logger is neither serialized nor part of undo state, so it exists only for the
        /// duration of a save on the side that runs these hooks.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        protected BusinessObjectAuditLogger mBusinessObjectAuditLogger;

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

            // The logger is dereferenced without a null check, so commit relies on
            // OnBeginTransaction having run first.
            if (mBusinessObjectAuditLogger.Installed)
            {
                try
                {
                    PopulateAuditLogEntry(args, mBusinessObjectAuditLogger.LogEntry);

                    mBusinessObjectAuditLogger.CommitTransaction();
                }
                catch (Exception)
                {
                    // Rollback undoes both the base transaction and the logger's before the
                    // original exception is rethrown with its stack intact.
                    OnRollbackTransaction(args);

                    throw;
                }
            }
        }
        protected virtual void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
        {
            // The entry records the session, object ID, module, friendly name, type, the
            // server-side object and this object, plus a change-set generator.
            mBusinessObjectAuditLogger.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), ID, Module, FriendlyNameHelper.GetFriendlyName(this), ObjectType, args.ServerObject, this, this.CreateXmlChangeSetGenerator());
        }

        protected virtual XmlChangeSetGenerator CreateXmlChangeSetGenerator()
        {
            return new XmlChangeSetGenerator();
        }

        protected override void OnRollbackTransaction(UpdateEventArgs args)
        {
            base.OnRollbackTransaction(args);

            // The null check lets rollback run even when no transaction was begun.
            if (mBusinessObjectAuditLogger != null)
            {
                mBusinessObjectAuditLogger.RollbackTransaction();
            }
        }
    }
}
