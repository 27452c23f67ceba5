/*
 * Defines one public string constant naming the XPO service configuration.
 */
namespace OblaVo.Bacchus.Xpo.Common
{
	public static class Constants
	{
		public const string XpoServiceConfigName = "XpoDataService";
	}
}
