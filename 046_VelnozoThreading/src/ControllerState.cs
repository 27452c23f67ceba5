/*
 * Enumerates the three lifecycle states a background work manager reports.
 */
namespace Velnozo.Threading
{
	public enum ControllerState
	{
		UnStarted,
		Started,
		Stopped
	}
}
