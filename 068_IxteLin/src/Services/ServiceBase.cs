using IxteLin.Core.ExceptionHandling;

namespace IxteLin.Services
{
	/// <summary>
	/// This should abstract common routines for all web service classes
	/// </summary>
	public class ServiceBase
	{
		/// <summary>
		/// Every service instance runs Global.Init before any operation executes.
		/// </summary>
		internal ServiceBase()
		{
			Global.Init();
		}
	}
}
