/*
 * Loader for panel types implementing IControlPanel, read from a separate registration file.
 */
using System;
using System.Windows.Forms;
using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	public class MessageDispatcherUILoader : MessageDispatcherLoaderBase
	{
		public MessageDispatcherUILoader(string sourceDirectory)
			:
			base(sourceDirectory)
		{
		}

		protected override string DispatcherFile { get { return "dispatchersui.xml";}}

		protected override bool ValidateLoadType(Type T)
		{
			// Matches any implemented interface whose simple name is IControlPanel.
			return (T.GetInterface("IControlPanel") != null);
		}

		public IControlPanel CreateDispatcherUI(string fullname)
		{
			return (base.DoCreateDispatcher(fullname) as IControlPanel);
		}
	}
}
