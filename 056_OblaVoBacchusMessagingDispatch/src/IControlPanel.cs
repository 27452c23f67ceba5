/*
 * Contract for a named Windows Forms panel that is initialised with a dispatch admin interface,
 * applies its changes, and is later uninitialised.
 */
using System.Windows.Forms;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	public interface IControlPanel
	{
		void ApplyChanges();
		void Initialise(MessageDispatchAdminInterface adminInterface);
		void UnInitialise();
		Control UIControl { get;}
		string DisplayName { get;}
	}
}
