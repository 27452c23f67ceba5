using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Dispatch.Interface
{
	/// <summary>
	/// A dispatcher plug-in, listed in dispatchers.xml and created by name through MessageDispatcherLoader.
	/// Settings is the dispatcher's own settings object (MessageDispatchAdminInterface's
	/// GetDispatcherSettings/ApplyDispatcherSettings).
	/// </summary>
	public interface IMessageDispatcher
	{
		object Settings { get; set; }
		void DispatchMessage(ConnectionInfo connInfo, Message message);
	}
}
