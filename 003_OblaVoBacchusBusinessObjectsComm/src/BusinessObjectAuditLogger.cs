/*
 * Wraps one audit-log entry around a business-object save. The constructor asks the application
 * server whether audit logging is installed for a connection and where its log lives. Callers then
 * run BeginTransaction, PopulateLogEntry and either CommitTransaction or RollbackTransaction, in
 * that order. When logging is not installed no entry is created, so only the rollback path and the
 * getters are safe to use.
 */
using System;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Traceability;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class BusinessObjectAuditLogger
	{
		/// <summary>
		/// These are excluded from serialization and CSLA undo, so a copied or restored logger has
		/// no open log or entry.
		/// </summary>
		[NonSerialized, CSLA.NotUndoableAttribute]
		private AuditLog			mAuditLog;

		[NonSerialized, CSLA.NotUndoableAttribute]
		private AuditLogEntry		mAuditLogEntry;
		private		string			mConnectionID;
		private		bool			mInstalled;
		private		string			mAuditLogDbType;
		private		string			mAuditLogConnectionString;

		protected const string		CIPAddress				=	"IP_ADDRESS";


		public BusinessObjectAuditLogger(string connectionID)
		{
			mConnectionID					=	connectionID;
			// The settings are fetched once, when the logger is built; later changes on the server
			// are not seen by this instance.
			ApplicationServerClientProxy.DefaultInstance().GetAuditLogSettings(mConnectionID, out mInstalled, out mAuditLogConnectionString, out mAuditLogDbType);
		}


		public bool Installed
		{
			get
			{
				return mInstalled;
			}
		}


		public string AuditLogConnectionString
		{
			get
			{
				return mAuditLogConnectionString;
			}
		}


		public string AuditLogDbType
		{
			get
			{
				return mAuditLogDbType;
			}
		}


		public AuditLogEntry LogEntry
		{
			get
			{
				return mAuditLogEntry;
			}
		}


		/// <summary>
		/// A new logger and entry are created on every call, replacing any entry that was opened
		/// earlier.
		/// </summary>
		public void BeginTransaction()
		{
			if (Installed)
			{
				mAuditLog				=	AuditLog.CreateLogger(mAuditLogConnectionString, mAuditLogDbType);
				mAuditLogEntry			=	mAuditLog.BeginEntry();
			}
		}


		/// <summary>
		/// This needs BeginTransaction to have run first; with logging installed and no entry open,
		/// mAuditLog is null and the call throws.
		/// </summary>
		public void CommitTransaction()
		{
			if (Installed)
			{
				mAuditLog.CommitEntry(LogEntry);
			}
		}


		/// <summary>
		/// The guard makes rollback a no-op when logging is off or nothing was begun, so it can be
		/// called from any error path.
		/// </summary>
		public void RollbackTransaction()
		{
			if (mAuditLog != null && LogEntry != null)
			{
				mAuditLog.RollbackEntry(LogEntry);
			}
		}

		/// <summary>
		/// This writes into LogEntry, so it needs an open entry from BeginTransaction; SessionID
		/// must be in GUID format or the Guid constructor throws a FormatException.
		/// </summary>
		public void PopulateLogEntry(string SessionID, int recordID, ModuleKey module, string recordFriendlyName, SecurableObjectType recordClassType, BacchusBusinessBase oldState, BacchusBusinessBase currentState, OblaVo.Bacchus.Traceability.XmlChangeSetGenerator xmlGenerator)
		{
			LogEntry.SessionID		=	new Guid(SessionID);
			LogEntry.RecordID		=	recordID;
			LogEntry.ModuleID		=	(int)module;
			LogEntry.UserName		=	IdentityUtils.GetCurrentUserName();
			LogEntry.NameOfUser		=	IdentityUtils.GetCurrentUserFullName();
			LogEntry.RecordFriendlyName = recordFriendlyName;
			LogEntry.UserID			=	IdentityUtils.GetCurrentUserID();
			LogEntry.RecordClassType =	(int)recordClassType;

			// The client's IP address is read from the CSLA client context when the caller put it
			// there; otherwise an empty string is stored.
			if (CSLA.ApplicationContext.ClientContext.Contains(CIPAddress))
			{
				LogEntry.IPAddress =	CSLA.ApplicationContext.ClientContext[CIPAddress].ToString();
			}
			else
			{
				LogEntry.IPAddress =	String.Empty;
			}

			// An old state whose ID is -1 has never been saved, so the entry is logged as a
			// creation.
			if (oldState != null && oldState.ID == -1)
			{
				LogEntry.ActionType = ActionType.ObjectCreated;

				if (xmlGenerator != null)
				{
					LogEntry.Details = xmlGenerator.GenerateChangeSet(oldState, currentState);
				}
			}
			else if (recordID == -1)
			{
				// A record ID of -1 marks a deletion; the real ID is taken from oldState, which
				// must therefore not be null here.
				LogEntry.ActionType = ActionType.ObjectDeleted;
				LogEntry.RecordID = oldState.ID;
			}
			else
			{
				LogEntry.ActionType = ActionType.ObjectModified;

				if (xmlGenerator != null)
				{
					LogEntry.Details = xmlGenerator.GenerateChangeSet(oldState, currentState);
					// Subtypes are OR-ed into the value already on the entry, so flags from
					// earlier calls on the same entry are kept.
					LogEntry.ActionSubTypes |= xmlGenerator.ActionSubTypes;
				}
			}
		}
	}
}
