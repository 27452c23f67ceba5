/*
 * Looks up localized strings in the same embedded resource set as BOCommonStrings, using the
 * current user's culture on every call.
 */
using System.Reflection;
using System.Resources;
using System.Globalization;
using OblaVo.CSLAUtils;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Class for accessing resource strings.
	/// </summary>
	public class BOStrings
	{
		public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.Common.Strings", Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
			// A CultureInfo is built on each lookup from the user's culture name;
			// ResourceManager.GetString returns null when the name has no entry in that culture or
			// its fallbacks.
			CultureInfo cultureInfo = new CultureInfo(IdentityUtils.GetCurrentuserCulture());
			return rm.GetString(name, cultureInfo);
		}
	}
}
