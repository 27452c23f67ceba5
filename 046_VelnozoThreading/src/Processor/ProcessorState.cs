/*
 * Lists the lifecycle states that the processors' DoWork loops check.
 */
namespace Velnozo.Threading.Processor
{
	public enum ProcessorState
	{
		UnStarted,
		Started,
		Stopped
	}
}
