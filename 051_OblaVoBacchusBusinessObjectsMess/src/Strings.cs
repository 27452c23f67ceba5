using System.Resources;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    public class Strings
    {        
        /// <summary>
        /// Returns null when the resource name is absent.
        /// </summary>
        public static string GetResourceString (string name)
        {
            return rm.GetString( name );
        }

        // The member that holds the Resource Manager instance for the class.
        public static ResourceManager rm =
            new ResourceManager("OblaVo.Bacchus.BusinessObjects.Messaging.Strings",
                Assembly.GetExecutingAssembly());
    }
}
