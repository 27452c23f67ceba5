using System.Resources;
using System.Reflection;
using System.Globalization;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Audits{
	public class Strings
	{
		/// <summary>
		/// One shared manager for this assembly's embedded Strings resources.
		/// </summary>
		public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.Audits.Strings", Assembly.GetExecutingAssembly());
				
		public static string GetResourceString(string name)
		{			
			// Culture comes from the current user on each call, so results follow that user's
			// language.
			CultureInfo _cultureInfo = new CultureInfo(IdentityUtils.GetCurrentuserCulture());
			return rm.GetString(name,_cultureInfo);
		}
	}
}
