/*
 * Writes each formatted message as one line through Trace.WriteLine.
 */
using System.Diagnostics;

namespace Velnozo.SQL.Loggers
{
	public class TraceLogger : Logger
	{
		protected override void AddMessage(string message)
		{
			Trace.WriteLine(message);
		}
	}
}
