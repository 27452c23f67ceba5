/*
 * Logger whose AddMessage does nothing, so logged messages are discarded.
 */
namespace Velnozo.SQL.Loggers
{
	public class DebugLogger : Logger
	{
		protected override void AddMessage(string message)
		{
		}
	}
}
