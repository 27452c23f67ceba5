/*
 * Looks up localized strings in this assembly's TrainingCommon.Strings resources, using the
 * current user's culture.
 */
using System.Data;
using System.Globalization;
using System.Resources;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	public class Strings
	{
		public static ResourceManager rm = new
			ResourceManager("OblaVo.Bacchus.BusinessObjects.TrainingCommon.Strings",
            System.Reflection.Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
			// A new CultureInfo is built on each call, so a change in the user's culture applies
			// from the next lookup.
			CultureInfo ci = new CultureInfo(IdentityUtils.GetCurrentuserCulture());
			return rm.GetString(name, ci);
		}
	}
}
