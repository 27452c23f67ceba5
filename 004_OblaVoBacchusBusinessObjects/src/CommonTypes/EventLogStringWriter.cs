/*
 * Writes text to the Windows event log under the source configured for the exception management
 * publisher. It reads the exceptionManagement configuration section and writes only when exactly
 * one publisher is listed. It creates the event source first if it does not yet exist.
 */
using System.Configuration;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using System.Diagnostics;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public class EventLogStringWriter
    {
        private const string CExceptionManagementConfigSection = "exceptionManagement";
        private const string CApplicationNameAttribute = "applicationName";
        private const string CLogNameAttribute = "logName";


        public static void WriteEntry(string eventLogEntry, EventLogEntryType entryType = EventLogEntryType.Error)
        {
            if (ConfigurationManager.GetSection(CExceptionManagementConfigSection) != null)
            {
                ExceptionManagementSettings ems = (ExceptionManagementSettings)ConfigurationManager.GetSection(CExceptionManagementConfigSection);
                // With no section, or with zero or several publishers, the call writes nothing and
                // raises no error.
                if (ems.Publishers.Count == 1)
                {
                    PublisherSettings ps = (PublisherSettings)ems.Publishers[0];
                    string applicationName = ps.OtherAttributes[CApplicationNameAttribute];
                    string eventLogName = ps.OtherAttributes[CLogNameAttribute];
                    VerifyValidSource(applicationName, eventLogName);
                    EventLog.WriteEntry(applicationName, eventLogEntry, entryType);
                }
            }
        }

        private static void VerifyValidSource(string applicationName, string logName)
        {
            // Creating the source registers it against the configured log name, so later writes
            // under this application name go to that log.
            if (EventLog.SourceExists(applicationName) == false)
            {
                EventLog.CreateEventSource(applicationName, logName);
            }
        }
    }
}
