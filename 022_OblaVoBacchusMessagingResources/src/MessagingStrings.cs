/*
 * Looks up strings by name in this assembly's "Strings" resources through one shared static
 * ResourceManager.
 */
using System.Text;
using System.Reflection;
using System.Resources;


namespace OblaVo.Bacchus.Messaging.Resources
{
    public class MessagingStrings
    {
        public static string GetResourceString(string name)
        {
            // Returns null when no resource has this name.
            return rm.GetString(name);
        }

        public static ResourceManager rm =
            new ResourceManager(
            "OblaVo.Bacchus.Messaging.Resources.Strings",
                                Assembly.GetExecutingAssembly()
                );
    }
}
