// Stands in for the enums and the attribute of Microsoft.Deployment.WindowsInstaller, the Windows Installer host's
// API, that custom actions use: what an action returns, the kinds of message it sends, what the host answers, and
// the attribute that marks an action's entry method.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public enum ActionResult
    {
        Success,
        Failure,
        NotExecuted
    }

    public enum InstallMessage
    {
        Error = 0x01000000,
        Warning = 0x02000000,
        Info = 0x04000000,
        ActionStart = 0x08000000,
        Progress = 0x0A000000
    }

    public enum MessageResult
    {
        None = 0,
        OK = 1
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }
}
