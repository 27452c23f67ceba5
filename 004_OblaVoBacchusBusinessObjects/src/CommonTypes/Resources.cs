/*
 * Shares one ResourceManager over this assembly's embedded CommonTypes resources;
 * GetResourceString returns null when the name is missing.
 */
using System.Resources;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class Resources
	{
		public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.CommonTypes.Resources",
																Assembly.GetExecutingAssembly());
		public static string GetResourceString(string name)
		{
			return rm.GetString(name);
		}
	}
}
