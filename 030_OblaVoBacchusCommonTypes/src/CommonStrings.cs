/*
 * Gives access to the assembly's embedded CommonStrings resources through one shared
 * ResourceManager, and holds one resource key name as a constant.
 */
using System;
using System.Resources;
using System.Reflection;

namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// String keys used in the resource file
	/// </summary>
	public sealed class CommonStringsConstants
	{
		public const string S_CouldNotContactServer ="SCouldNotContactServer";
	}
    
	public class CommonStrings
	{
		public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.CommonTypes.CommonStrings", Assembly.GetExecutingAssembly());

		public static String GetResourceString(String name)
		{
			// Looks the name up for the current UI culture; an unknown key yields null.
			return rm.GetString(name);
		}

	}
}
