using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The secure serializable object layer of the data service, reached through the client
	/// endpoint of the given configuration name. Each call opens its own channel and carries the
	/// current thread principal as a message header, so one instance serves every session and user.
	/// </summary>
	public class SecureClientDataLayer : ISecureSerializableObjectLayer
	{
		private readonly ChannelFactory<IXpoDataLayerService> mChannelFactory;

		public SecureClientDataLayer(string endpointConfigurationName)
		{
			mChannelFactory = new ChannelFactory<IXpoDataLayerService>(endpointConfigurationName);
		}

		public bool CanLoadCollectionObjects
		{
			get { return Call(service => service.CanLoadCollectionObjects); }
		}

		public SerializableObjectLayerResult<XPObjectStubCollection[]> LoadObjects(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
		{
			return Call(service => service.LoadObjects(dictionary, queries));
		}

		public SerializableObjectLayerResult<XPObjectStubCollection> LoadCollectionObjects(XPDictionaryStub dictionary, string refPropertyName, XPObjectStub ownerObject)
		{
			return Call(service => service.LoadCollectionObjects(dictionary, refPropertyName, ownerObject));
		}

		public SerializableObjectLayerResult<XPObjectStubCollection[]> GetObjectsByKey(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
		{
			return Call(service => service.GetObjectsByKey(dictionary, queries));
		}

		public SerializableObjectLayerResult<object[][]> SelectData(XPDictionaryStub dictionary, ObjectStubsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria)
		{
			return Call(service => service.SelectData(dictionary, query, properties, groupProperties, groupCriteria));
		}

		public SerializableObjectLayerResult<XPObjectStubCollection> CommitObjects(XPDictionaryStub dictionary, XPObjectStubCollection objectsForDelete, XPObjectStubCollection objectsForSave)
		{
			return Call(service => service.CommitObjects(dictionary, objectsForDelete, objectsForSave));
		}

		public OperationResult<SecurableCommandID[]> GetStaticPermissions()
		{
			return Call(service => service.GetStaticPermissions());
		}

		public OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds)
		{
			return Call(service => service.GetObjectPermissions(securableType, objectIds));
		}

		public OperationResult<object> Do(string command, object args)
		{
			return Call(service => service.Do(command, args));
		}

		/// <summary>
		/// Like DataLayerProxy, the principal goes out as the "Principal" header the service reads;
		/// a failed channel is aborted rather than closed.
		/// </summary>
		private R Call<R>(Func<IXpoDataLayerService, R> call)
		{
			IXpoDataLayerService service = mChannelFactory.CreateChannel();
			var channel = (IClientChannel)service;
			try
			{
				R result;
				using (new OperationContextScope(channel))
				{
					var mh = new MessageHeader<BacchusPrincipal>((BacchusPrincipal)Thread.CurrentPrincipal);
					OperationContext.Current.OutgoingMessageHeaders.Add(mh.GetUntypedHeader("Principal", "ns"));
					result = call(service);
				}
				channel.Close();
				return result;
			}
			catch (Exception)
			{
				channel.Abort();
				throw;
			}
		}
	}
}
