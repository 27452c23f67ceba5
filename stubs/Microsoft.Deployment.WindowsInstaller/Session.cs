// Stands in for Microsoft.Deployment.WindowsInstaller.Session, the Windows Installer host's API: the session
// handed to a custom action. Windows Installer does not run here; this session keeps the installer properties in
// memory and records the messages sent to it, so a program playing the host can set properties, call an action
// and print what the action leaves.
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Session
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly List<string> messages = new List<string>();
        private readonly Database database = new Database();

        /// <summary>The properties that hold a value, as the host keeps them (names are case-sensitive).</summary>
        public IDictionary<string, string> Properties { get { return properties; } }

        /// <summary>The messages sent to the host, e.g. "Info: text", in order.</summary>
        public IList<string> Messages { get { return messages; } }

        public Database Database { get { return database; } }

        /// <summary>As in Windows Installer, an unset property reads as an empty string, and setting null or an
        /// empty string removes the property.</summary>
        public string this[string property]
        {
            get
            {
                string value;
                return properties.TryGetValue(property, out value) ? value : string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    properties.Remove(property);
                else
                    properties[property] = value;
            }
        }

        /// <summary>Records the message. With no one to press a button, the host answers OK to errors and warnings
        /// (shown with an OK button) and None to the messages that are only logged or shown as progress.</summary>
        public MessageResult Message(InstallMessage messageType, Record record)
        {
            messages.Add(messageType + ": " + record);
            return (messageType == InstallMessage.Error || messageType == InstallMessage.Warning) ? MessageResult.OK : MessageResult.None;
        }
    }
}
