using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The serializable object layer of the data service, with its permission queries and command
	/// channel, each answering with an OperationResult.
	/// </summary>
	public interface ISecureSerializableObjectLayer : ISerializableObjectLayer, IXpoObjectLayerPermissionsRequest, IXpoCommandChannel
	{
	}
}
