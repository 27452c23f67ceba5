using System.Resources;
using System.Reflection;
using System.Globalization;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Localisable string constants for solution
	/// </summary>
	public class Strings
	{
		//
		// retreive this solution type's (logical) resourcemanager
		//
		public static ResourceManager rm = new ResourceManager(typeof(Strings).FullName,Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
			// The culture is rebuilt from the current user's setting on every call, so lookups
			// follow that user rather than the thread culture.
			CultureInfo currCulture = new CultureInfo(IdentityUtils.GetCurrentuserCulture());

				return rm.GetString(name, currCulture);
 
		}

	}
}
