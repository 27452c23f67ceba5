/*
 * Parameterless hook that ProcessorBase invokes after each non-null item a processor dequeues.
 */
namespace Velnozo.Threading
{
	public delegate void OnQueueLengthChangeMethod();
}
