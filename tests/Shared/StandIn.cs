using System.Configuration;
using OblaVo.Bacchus.Server;

namespace Bacchus.Tests
{
	/// <summary>
	/// Serves the application server's stand-in (stubs/BacchusServer) in the test's process, at the port of
	/// the test's ServiceEndpoint; the stand-in hands out the test's connection "Bacchus".
	/// </summary>
	public static class StandIn
	{
		private static readonly int Port = int.Parse(ConfigurationManager.AppSettings["ServiceEndpoint"].Split(':')[1]);

		public static void Start() => ApplicationServer.Start(Port);
	}
}
