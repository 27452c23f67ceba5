using System;
using System.Configuration;
using System.Security.Principal;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.ServiceClient
{
	/// <summary>
	/// Where the messaging servers are: the appSetting MessageServiceEndPoint (host:port, written by the
	/// installer), reached over .NET Remoting. Without it messaging is off.
	/// </summary>
	internal static class MessagingEndpoint
	{
		public static string Address
		{
			get { return ConfigurationManager.AppSettings["MessageServiceEndPoint"]; }
		}

		public static T Connect<T>(string serverName)
		{
			return (T)Activator.GetObject(typeof(T), "tcp://" + Address + "/" + serverName);
		}
	}

	/// <summary>
	/// Hands saved units of work to the message trigger server, which raises the messages their
	/// changes call for.
	/// </summary>
	public class MessageTriggerClient : MessageTriggerServerInterface
	{
		private static readonly object mLock = new object();
		private static MessageTriggerClient mInstance;
		private readonly MessageTriggerServerInterface mServer;

		private MessageTriggerClient()
		{
			if (Enabled)
				mServer = MessagingEndpoint.Connect<MessageTriggerServerInterface>("MessageTriggerServer");
		}

		public static MessageTriggerClient Instance()
		{
			lock (mLock)
			{
				return mInstance ?? (mInstance = new MessageTriggerClient());
			}
		}

		public static void DisposeInstance()
		{
			lock (mLock)
			{
				mInstance = null;
			}
		}

		public bool Enabled
		{
			get { return !string.IsNullOrEmpty(MessagingEndpoint.Address); }
		}

		public override void ProcessUnitOfWork(IPrincipal principal, ConnectionInfo connectionInfo, object unitOfWork)
		{
			if (mServer != null)
				mServer.ProcessUnitOfWork(principal, connectionInfo, unitOfWork);
		}
	}

	/// <summary>
	/// Posts messages to the message dispatch server and reads its settings.
	/// </summary>
	public class MessageDispatchClient : MessageDispatchServerInterface, IDisposable
	{
		private MessageDispatchServerInterface mServer = MessagingEndpoint.Connect<MessageDispatchServerInterface>("MessageDispatchServer");

		public override object Settings()
		{
			return mServer.Settings();
		}

		public override void PostMessage(ConnectionInfo connectionInfo, Message message)
		{
			mServer.PostMessage(connectionInfo, message);
		}

		public void Dispose()
		{
			mServer = null;
		}
	}
}
