// Example: hooks the unhandled-exception dialog, then throws; the dialog shows the error until closed.
using System;
using OblaVo.ExceptionManagement;

static class Program
{
	static void Main()
	{
		UnhandledExceptionManager.ApplicationName = "ExceptionDialog example";
		UnhandledExceptionManager.AddHandlers();
		throw new InvalidOperationException("Something went wrong in the example.");
	}
}
