/*
 * Event delegate for the work manager's Success event, with success arguments.
 */
namespace Velnozo.Threading
{
	public delegate void SuccessEventHandler(object sender, SuccessEventArgs args);
}
