/*
 * Declares the remotable admin contract for listing dispatchers, reading and applying their
 * settings and the server settings set, and subscribing to activity notifications, plus a wrapper
 * object that carries those notifications across a remoting boundary as an event.
 */
using System;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	public delegate void MessageActivityHandler(string senderName, string text);

	public abstract class MessageDispatchAdminInterface : MarshalByRefObject
	{
		#region Dispatcher Management Methods

		public abstract void ApplyDispatcherSettings(string dispatcherName, object settings);
		public abstract string[]  AvailableDispatchers();
		public abstract object GetDispatcherSettings(string dispatcherName);

		#endregion
		#region Dispatch Management Methods

		public abstract void ApplySettingsSet(MessageDispatchServerSettings newSettings);
		public abstract MessageDispatchServerSettings GetCurrentSettingsSet();
		
		#endregion
		#region Event Management Methods

		public abstract void AttachActivityHandler(MessageActivityHandler handler);
		public abstract void DetachActivityHandler(MessageActivityHandler handler);
		
		#endregion
	}

	public class MessageActivityEventWrapper : MarshalByRefObject
	{
		public event MessageActivityHandler MessageActivity;
		
		/// <summary>
		/// OneWay makes remoting callers return without waiting for the handlers to finish, so
		/// handler exceptions never reach the caller.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void OnMessageActivity(string senderName, string text)
		{
			if (MessageActivity != null)
				MessageActivity(senderName, text);
		}

		/// <summary>
		/// Returning null gives the wrapper an unlimited remoting lease, so it stays reachable for
		/// as long as it is attached.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
