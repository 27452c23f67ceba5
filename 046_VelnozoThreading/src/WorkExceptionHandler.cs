/*
 * Event delegate that passes a sender and work-exception event arguments.
 */
namespace Velnozo.Threading
{
	public delegate void WorkExceptionHandler(object sender, WorkExceptionEventArgs args);
}
