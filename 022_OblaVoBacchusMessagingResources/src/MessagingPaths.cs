using System;
using System.Reflection;
using System.Resources;
using System.IO;


namespace OblaVo.Bacchus.Messaging.Resources
{
    public class MessagingPaths
    {
        /// <summary>
        /// Creates all paths if they don't yet exist.
        /// </summary>
        public static void ForceAllPaths()
        {
            // CreateDirectory also builds any missing parent folders and does nothing when the
            // folder already exists, so this can be called repeatedly.
            Directory.CreateDirectory(AppDataPath);
            Directory.CreateDirectory(InstallPath);
        }

        /// <summary>
        /// Returns the path for application data.
        /// </summary>
        public static string AppDataPath
        {
            get
            {
                // The trailing separator lets callers append a file name directly.
                return (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                       + @"\OblaVo\Q-Pulse5 Server\Messaging\").Replace('\\', Path.DirectorySeparatorChar);
            }
        }

        /// <summary>
        /// Returns the path to where the exe or underlying service was installed.
        /// </summary>
        public static string InstallPath
        {
            get
            {
                string path = Assembly.GetExecutingAssembly().CodeBase;
                path = path.Replace("file:///", ""); // This removes file:/// if present.

                // GetDirectoryName drops the file name and turns the URI's forward slashes into
                // the platform separator.
                string dir = Path.GetDirectoryName(path);
                return dir + Path.DirectorySeparatorChar;
            }
        }
    }
}
