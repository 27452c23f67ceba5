using System;
using System.Collections.ObjectModel;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	/// <summary>
	/// Events arguments passed to all InsertSelf/UpdateSelf callbacks
	/// </summary>
	public class UpdateEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public UpdateEventArgs() {}
	
		#region Helpers
		
		/// <summary>
		/// Add an even to be published
		/// </summary>
		/// <param name="channelName"></param>
		/// <param name="eventName"></param>
		public void AddEvent(string channelName, string eventName)
		{
			AddEvent(channelName, eventName, null);
		}
		/// <summary>
		/// Add an even to be published
		/// </summary>
		/// <param name="channelName"></param>
		/// <param name="eventName"></param>
		/// <param name="eventValue"></param>
		public void AddEvent(string channelName, string eventName, object eventValue)
		{
			// Events are only queued here, and a duplicate channel and event pair is added again
			// rather than merged.
			mUpdateEvents.Add(new ChannelEventInfo(channelName, eventName, eventValue));
		}
		#endregion

		#region Attributes
		/// <summary>
		/// All flags default to true, so a bare instance asks for defaults, rule checks,
		/// concurrency checks and event publishing.
		/// </summary>
		internal bool				mAssignServerDefaults = true;
		internal bool				mCheckRules			  = true;
		internal bool				mCheckConcurrency	  = true;
		internal bool				mPublishEvents		  = true;
		/// <summary>
		/// Shared by reference with child update arguments, so events queued by children land in
		/// the same collection.
		/// </summary>
		internal Collection<ChannelEventInfo> mUpdateEvents	  = new Collection<ChannelEventInfo>();
		/// <summary>
		/// Stays null unless a list update sets it, so callbacks must tolerate a missing parent.
		/// </summary>
		internal IBacchusGenericBusinessBase	mParentObject	  = null;
		internal IBacchusGenericBusinessBase	mParentServerObject  = null;
		internal IBacchusGenericBusinessBase	mServerObject		 = null;
		#endregion

		#region Properties
		/// <summary>
		/// If true then the server bus object will be populated with all default values for insert/update operations.
		/// If false, then the server can get the object directly from disk, modify some simple variables,
		/// and return without having to upload a bunch of defaults. In this case, the server will be responsible for 
		/// mAssigning all defaults it needs to.
		/// </summary>
		public bool AssignServerDefaults
		{
			get {return mAssignServerDefaults;}
			set {mAssignServerDefaults = value;}
		}
		/// <summary>
		/// Indicates whether the server should check for business rule integrity before proceeeding
		/// Optimizes performance if the client has already done this check prior to updating
		/// </summary>
		public bool CheckRules
		{
			get {return mCheckRules;}
			set {mCheckRules = value;}
		}
		/// <summary>
		/// Indicates whether to check for concurrency issues
		/// </summary>
		public bool CheckConcurrency
		{
			get {return mCheckConcurrency;}
			set {mCheckConcurrency = value;}
		}
		/// <summary>
		/// The parent object for the current InsertSelf/UpdateSelf, as a base Bacchus object
		/// </summary>
		public IBacchusGenericBusinessBase Parent
		{
			get { return mParentObject; }
			set { mParentObject = value; }
		}
		/// <summary>
		/// The parent object for the current InsertSelf/UpdateSelf, as a base Bacchus object
		/// </summary>
		public IBacchusGenericBusinessBase ParentServerObject
		{
			// Read-only from outside; only list updates in this assembly set it, from the caller's
			// server object.
			get {return mParentServerObject;}
		}
		/// <summary>
		/// Whether to publish change events on server collection releated to this updates
		/// </summary>
		public bool PublishEvents
		{
			get{return mPublishEvents;}
			set{mPublishEvents = value;}
		}
		/// <summary>
		/// The server object that was retrieved during the InsertSelf/UpdateSelf operation
		/// This can be safely cast to the appropriate type
		/// </summary>
		public IBacchusGenericBusinessBase ServerObject
		{
			get { return mServerObject; }
			set { mServerObject = value; }
		}
		#endregion
	}
}
