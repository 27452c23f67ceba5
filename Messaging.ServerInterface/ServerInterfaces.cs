using System;
using System.Security.Principal;

namespace OblaVo.Bacchus.Messaging.ServerInterface
{
	/// <summary>
	/// The message trigger server: runs the message triggers over a saved unit of work.
	/// </summary>
	public abstract class MessageTriggerServerInterface : MarshalByRefObject
	{
		public abstract void ProcessUnitOfWork(IPrincipal principal, ConnectionInfo connectionInfo, object unitOfWork);
	}

	/// <summary>
	/// The message dispatch server: takes messages to send and reports its settings
	/// (a MessageDispatchServerSettings).
	/// </summary>
	public abstract class MessageDispatchServerInterface : MarshalByRefObject
	{
		public abstract object Settings();
		public abstract void PostMessage(ConnectionInfo connectionInfo, Message message);
	}
}
