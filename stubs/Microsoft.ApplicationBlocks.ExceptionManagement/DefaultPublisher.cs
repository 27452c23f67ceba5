// Stands in for Microsoft.ApplicationBlocks.ExceptionManagement.DefaultPublisher (Exception Management Application
// Block): writes the exception and its additional information to the event log, under the source and log named by
// the publisher's applicationName and logName attributes. (On Mono, MONO_EVENTLOG_TYPE=local:DIR keeps that log as
// plain text files in DIR.)
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	public class DefaultPublisher : IExceptionPublisher
	{
		private string logName = "Application";
		private string applicationName = "ExceptionManagerPublishedException";

		public void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings)
		{
			if (configSettings != null)
			{
				if (configSettings["applicationName"] != null) applicationName = configSettings["applicationName"];
				if (configSettings["logName"] != null) logName = configSettings["logName"];
			}
			StringBuilder text = new StringBuilder();
			if (additionalInfo != null)
			{
				foreach (string key in additionalInfo)
				{
					text.AppendFormat("{0}: {1}{2}", key, additionalInfo.Get(key), Environment.NewLine);
				}
			}
			text.Append(exception == null ? "No Exception object has been provided." : exception.ToString());

			if (!EventLog.SourceExists(applicationName))
			{
				EventLog.CreateEventSource(applicationName, logName);
			}
			EventLog.WriteEntry(applicationName, text.ToString(), EventLogEntryType.Error);
		}
	}
}
