/*
 * Grants the NS and AU SDDL principals access to the Application event log by appending entries to
 * its CustomSD registry value, as a Windows Installer custom action.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
namespace Garnoro.Install.CustomActions.Core
{
	public class EventLogHelper
	{
		[CustomAction]
		public static ActionResult GrantAspEventLog( Session session )
		{
			Record rec = new Record( 1 );
			
			var regkey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Services\\Eventlog\\Application");

			if (regkey != null)
			{
				var oldvalue = (string)regkey.GetValue("CustomSD", string.Empty);

				// Each entry is appended only when it is absent, so running the action again
				// leaves the value unchanged. A missing value starts as an empty string.
				if (oldvalue.IndexOf("(A;;0x3;;;NS)") == -1)
				{
					oldvalue += "(A;;0x3;;;NS)";
				}
				if (oldvalue.IndexOf("(A;;0x3;;;AU)") == -1)
				{
					oldvalue += "(A;;0x3;;;AU)";
				}
				regkey.SetValue("CustomSD", oldvalue);

				rec.SetString(1, "Granted ASP event log access to the network service and authenticated users.");
				session.Message(InstallMessage.ActionStart, rec);
			}

			rec.SetString(1, "GrantAspEventLog completed successfully.");
			session.Message(InstallMessage.ActionStart, rec);
			return ActionResult.Success;
		}
	}
}
