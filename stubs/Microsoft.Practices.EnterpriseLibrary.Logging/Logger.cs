// Stands in for Enterprise Library's Logging Application Block (Microsoft.Practices.EnterpriseLibrary.Logging),
// which no registry here serves: Logger.Write hands the entry to System.Diagnostics.Trace under its category.
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
	public static class Logger
	{
		public static void Write(object message, string category)
		{
			Trace.WriteLine(message, category);
		}
	}
}
