/*
 * Event delegate for errors, used by the work manager's Error event.
 */
namespace Velnozo.Threading
{
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs args);
}
