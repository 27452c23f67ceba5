/*
 * Looks up localized strings in the assembly's embedded resource set named by the base name below,
 * using the current user's culture on every call.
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
	public class BOCommonStrings
	{
		public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.Common.Strings", Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
			// A CultureInfo is built from the user's culture name on each lookup, so a change of
			// culture takes effect at once; an unrecognised name makes the constructor throw an
			// ArgumentException.
			CultureInfo cultureInfo = new CultureInfo(IdentityUtils.GetCurrentuserCulture());
			return rm.GetString(name, cultureInfo);
		}
	}
}
