/*
 * Loader whose entries are restricted to types implementing IMessageDispatcher, returning created
 * instances through that interface.
 */
using System;
using OblaVo.Bacchus.Messaging.Dispatch.Interface;
using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	public class MessageDispatcherLoader : MessageDispatcherLoaderBase
	{
		public MessageDispatcherLoader(string sourceDirectory)
			:
			base(sourceDirectory)
		{
		}

        protected override bool ValidateLoadType(Type T)
		{
			// GetInterface matches on the simple interface name, so any interface named
			// IMessageDispatcher qualifies.
			return (T.GetInterface("IMessageDispatcher") != null);
		}

        public IMessageDispatcher CreateDispatcher(string dispatcherName)
		{
			return (base.DoCreateDispatcher(dispatcherName) as IMessageDispatcher);
		}
	}
}
