using System;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// Client object layer over the data service's secure serializable object layer: XPO's client
	/// does the loads and saves, and the permission queries and commands come back unwrapped from
	/// their OperationResult.
	/// </summary>
	public class SecureSerializableObjectLayerClient : SerializableObjectLayerClient, ICommandChannel, IXpoClientSessionPermissionsRequest
	{
		private readonly ISecureSerializableObjectLayer mSecureObjectLayer;

		public SecureSerializableObjectLayerClient(ISecureSerializableObjectLayer objectLayer, XPDictionary dictionary)
			: base(objectLayer, dictionary)
		{
			mSecureObjectLayer = objectLayer;
		}

		public SecurableCommandID[] GetStaticPermissions()
		{
			return GetResult(mSecureObjectLayer.GetStaticPermissions());
		}

		public DynamicSecurityInfo[] GetObjectPermissions(SecurableObjectType securableType, int[] objectIds)
		{
			return GetResult(mSecureObjectLayer.GetObjectPermissions(securableType, objectIds));
		}

		public object Do(string command, object args)
		{
			return GetResult(mSecureObjectLayer.Do(command, args));
		}

		/// <summary>
		/// An error the service reports in the result is thrown here.
		/// </summary>
		private static R GetResult<R>(OperationResult<R> result)
		{
			if (result.ErrorCode != null)
				throw new InvalidOperationException(result.Error);
			return result.Result;
		}
	}
}
