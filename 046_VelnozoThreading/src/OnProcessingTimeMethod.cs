/*
 * Declares a delegate that is handed a single payload and returns nothing.
 */
namespace Velnozo.Threading
{
	public delegate void OnProcessingTimeMethod(Payload p);
}
