/*
 * Static wrapper over the general cache client that keeps entries of different modules apart by
 * prefixing every key with the module name.
 */
using System;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class ServerCache
	{
		#region Constructor

		private ServerCache(){}
		#endregion

		public static bool Contains(ModuleKey moduleCache, string key)
		{
			// The key is the module enum's name, a backslash, then the caller's key; Add and
			// GetVal build it the same way, so all three must stay in step.
			string fullKey = moduleCache.ToString();
			fullKey += "\\" + key;
			return GeneralCacheClient.GetInstance().Contains(fullKey);
		}

		public static void Add(ModuleKey moduleCache, string key, object val)
		{
			string fullKey = moduleCache.ToString();
			fullKey += "\\" + key;
			GeneralCacheClient.GetInstance().Add(fullKey, val);
		}

		public static object GetVal(ModuleKey moduleCache, string key)
		{
			string fullKey = moduleCache.ToString();
			fullKey += "\\" + key;
			return GeneralCacheClient.GetInstance().GetVal(fullKey);
		}
	}
}
