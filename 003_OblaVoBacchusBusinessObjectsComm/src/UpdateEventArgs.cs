/*
 * Carries the state of one database update: the transaction, parent and server objects, behaviour
 * flags and queued channel events. Each event is stored as a "channel|event" string in a list, and
 * an optional source is stored under the same string in a hashtable.
 */
using System;
using System.Data;
using System.Collections;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// UpdateEventArgs class is the eventargs class that is used to handle the event that is raised when the database is going to be updated.
	/// </summary>
	public class UpdateEventArgs: EventArgs
	{
    #region members_
		/// <summary>
		/// Set only through the constructor or by code inside this assembly; the public property is
		/// read-only.
		/// </summary>
		internal IDbTransaction mTransaction;
		internal BacchusBusinessBase mParentObject;
		internal BacchusBusinessBase mParentServerObject;
		internal BacchusBusinessBase mServerObject;
		internal Hashtable mUpdateEventSources;
		/// <summary>
		/// All four flags default to true, so callers turn checks and publishing off explicitly.
		/// </summary>
		internal bool mAssignServerDefaults = true;
		internal bool mCheckRules = true;
		internal bool mCheckConcurrency = true;
		internal bool mPublishEvents = true;
		/// <summary>
		/// A collection's Update copies these references into its child args, so child updates add
		/// to the same event list and source table.
		/// </summary>
		internal System.Collections.ArrayList mUpdateEvents = new System.Collections.ArrayList();
    #endregion
    #region constructors
		public UpdateEventArgs()
		{
			mUpdateEventSources = new Hashtable();
		}

		public UpdateEventArgs(IDbTransaction transaction):
		  this()
		{
			mTransaction = transaction;
		}
    #endregion
    #region major_methods

		public void AddEvent(string channelName, string eventName)
		{
			AddEvent(channelName, eventName, null);
		}

		public void AddEvent(string channelName, string eventID, SourceEventInfo eventSource)
		{
			// For example, channel "Orders" and event "Saved" give the key "Orders|Saved". The
			// list accepts duplicates, but adding a second source under the same key makes
			// Hashtable.Add throw.
			mUpdateEvents.Add(channelName + "|" + eventID);
			if (eventSource != null)
			{
				mUpdateEventSources.Add(channelName + "|" + eventID, eventSource);
			}
		}

		public void RemoveEvent(string channelName, string eventID)
		{
			// Removes only the first matching entry; a missing key is a no-op.
			mUpdateEvents.Remove(channelName + "|" + eventID);
			if (mUpdateEventSources.ContainsKey(channelName + "|" + eventID))
			{
				mUpdateEventSources.Remove(channelName + "|" + eventID);
			}
		}

		/// <summary>
		/// Returns null when the event was queued without a source, or was never queued.
		/// </summary>
		public SourceEventInfo GetSource(string channelName, string eventID)
		{
			if (mUpdateEventSources.ContainsKey(channelName + "|" + eventID))
			{
				return (SourceEventInfo) mUpdateEventSources[channelName + "|" + eventID];
			}
			return null;
		}

    #endregion

    #region properties

		public bool AssignServerDefaults
		{
			get {	return mAssignServerDefaults; }
			set { mAssignServerDefaults = value; }
		}

		public bool CheckRules
		{
			get {	return mCheckRules; }
			set { mCheckRules = value; }
		}

		public bool CheckConcurrency
		{
			get {	return mCheckConcurrency; }
			set { mCheckConcurrency = value; }
		}

		public IDbTransaction Transaction
		{
			get { return mTransaction; }
		}

		public BacchusBusinessBase Parent
		{
			get { return mParentObject; }
			set { mParentObject = value; }
		}

		public BacchusBusinessBase ParentServerObject
		{
			get
			{
				return mParentServerObject;
			}
		}

		public bool PublishEvents
		{
			get { return mPublishEvents; }
			set { mPublishEvents = value; }
		}

		public BacchusBusinessBase ServerObject
		{
			get { return mServerObject; }
			set { mServerObject = value; }
		}

    #endregion

	}
}
