using System.ServiceModel;

namespace IxteLin.Contracts.Service
{
	/// <summary>
	/// Analysis Engine API service contract (no operations yet).
	/// </summary>
	[ServiceContract(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public interface IAnalysis
	{
	}
}
