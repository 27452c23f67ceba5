/*
 * Delegate for a payload and its result; RequestProcessor passes a caught exception as the result.
 */
namespace Velnozo.Threading
{
	public delegate void ControllerCallBackMethod(Payload p, object result);
}
