using System.Globalization;
using System.Resources;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	/// <summary>
	/// Provides access to the resource library for obtaining user readable strings.
	/// </summary>
	public class Strings
	{
		public static ResourceManager rm = new
			ResourceManager("OblaVo.Bacchus.BusinessObjects.Training.Strings",
            System.Reflection.Assembly.GetExecutingAssembly());

		public static string GetResourceString(string name)
		{
			CultureInfo ci = new CultureInfo(IdentityUtils.GetCurrentuserCulture());
			return rm.GetString(name, ci);
		}
	}
}
