using System.Resources;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Provides access to the resource library for obtaining user readable strings.
    /// </summary>
    public class Strings
    {

        static public ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.People.Strings", 
            System.Reflection.Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
            // Builds the culture from the current user's culture name on every call, so each
            // lookup follows that user rather than the thread culture.
            System.Globalization.CultureInfo uiCulture = new System.Globalization.CultureInfo(IdentityUtils.GetCurrentuserCulture());
            return rm.GetString(name, uiCulture);
        }
    }
}
