using System.ServiceModel;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The contract of the "XpoDataService" endpoint: the serializable object layer, the permission
	/// queries, the command channel and the select that brings security information with the rows.
	/// </summary>
	[ServiceContract]
	public interface IXpoDataLayerService : ISerializableObjectLayer, IXpoPermissionsService, IXpoCommandChannel
	{
		[OperationContract]
		ExtendedSelectedData CustomSelectData(params SelectStatement[] selects);
	}
}
