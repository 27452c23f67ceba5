/*
 * Base class for audit loggers and a factory for the configured one. The static constructor
 * chooses the logger type name and assembly file once, taking them from application settings when
 * both are present. CreateLogger loads that file from the executing assembly's folder and
 * instantiates the type by name. Subclasses implement the entry lifecycle of beginning, committing
 * and rolling back an entry, and as MarshalByRefObject instances they can be used by reference
 * across application domains.
 */
using System;
using System.Reflection;
using System.Configuration;

namespace OblaVo.Bacchus.Traceability
{
	public abstract class AuditLog : MarshalByRefObject
	{
		private static string mRegisterdLogger;
        private static string mRegisterdAssembly;
		
		static AuditLog()
		{
			mRegisterdLogger = "OblaVo.Bacchus.Traceability.DBAuditLog";
            mRegisterdAssembly = "Traceability.dll";

            string assemblyName = System.Configuration.ConfigurationManager.AppSettings["AuditLoggerAssembly"];
            string loggerName = System.Configuration.ConfigurationManager.AppSettings["AuditLoggerType"];
            // Both settings must be non-empty; if only one is set, the built-in defaults are kept
            // for both, so a configured type name never pairs with the default assembly file.
            if (assemblyName != null && assemblyName.Length > 0 &&
                loggerName != null && loggerName.Length > 0)
            {
                mRegisterdAssembly = assemblyName;
                mRegisterdLogger = loggerName;
            }
		}
		public static string RegisteredLogger
		{
			get
			{
				return mRegisterdLogger;
			}
		}

		public abstract AuditLogEntry BeginEntry();
		public abstract AuditLogEntry CommitEntry(AuditLogEntry entry);
		public abstract void RollbackEntry(AuditLogEntry entry);

        

		/// <summary>
		/// Creates the current auditlog object
		/// </summary>
		public static AuditLog CreateLogger(params object[] args)
		{
            // CodeBase is a file URI; its local path gives the folder of the logger assembly.
            string codeBase = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            // Strips any remaining "file:\" prefix from the folder path before the file name is
            // appended.
            codeBase = codeBase.Replace(@"file:\", "");
            string qualifiedAssemblyName = System.IO.Path.Combine(codeBase, mRegisterdAssembly);
			Assembly asm = Assembly.LoadFrom(qualifiedAssemblyName);

			// Type lookup ignores case and args go to the matching constructor; CreateInstance
			// returns null when the type is not found, and the cast below throws
			// InvalidCastException if the type does not derive from AuditLog.
			object o = 
				asm.CreateInstance
				(RegisteredLogger, 
				true,
				System.Reflection.BindingFlags.Default,  null,
				args,  null,  null);

			if (o != null)
			{
				return (AuditLog)o;
			}
			return null;
		}
	}
}
