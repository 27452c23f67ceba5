using System;
using System.Linq;
using System.ServiceModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace Garnoro.BusinessObjects.OccurrencesCommon.Tests
{
	/// <summary>
	/// Test double of the application server's XPO data service (the endpoint client sessions call):
	/// it answers object loads from an in-memory data layer.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
	public class XpoDataServiceDouble : IXpoDataLayerService
	{
		/// <summary>
		/// This is static and replaced on each Start, so the single host always answers from the
		/// layer of the latest test.
		/// </summary>
		public static IDataLayer Layer;
		private static ServiceHost host;

		public static void Start(IDataLayer layer)
		{
			Layer = layer;
			// The host opens once per process. Opening a second host on the same address would
			// fail.
			if (host != null) return;
			// Passing an instance requires InstanceContextMode.Single, which the attribute sets.
			host = new ServiceHost(new XpoDataServiceDouble());
			// The fixed port means only one test process can host the service at a time.
			host.AddServiceEndpoint(typeof(IXpoDataLayerService), new BasicHttpBinding(), "http://127.0.0.1:48248/LorbeLia/XpoDataService.svc");
			host.Open();
		}

		public SerializableObjectLayerResult<XPObjectStubCollection[]> LoadObjects(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
		{
			using (var session = new Session(Layer))
				return new SerializableObjectLayerResult<XPObjectStubCollection[]>(dictionary, queries.Select(q =>
				{
					// The class is resolved by name in this session's own dictionary, not from the
					// stub dictionary the caller sent.
					var classInfo = session.Dictionary.GetClassInfo(null, q.ClassInfo.ClassName);
					// The two false flags leave out deleted objects and do not force a reload.
					var objects = session.GetObjects(classInfo, q.Criteria, q.Sorting, q.SkipSelectedRecords, q.TopSelectedRecords, false, false).Cast<PersistentBase>();
					// Each stub holds one value per mapping field, read from the loaded object.
					return new XPObjectStubCollection(objects.Select(o => new XPObjectStub(o.ClassInfo.FullName,
						o.ClassInfo.PersistentProperties.Cast<XPMemberInfo>().ToDictionary(m => m.MappingField, m => m.GetValue(o)))));
				}).ToArray());
		}

		/// <summary>
		/// Key loads are answered the same way as criteria loads.
		/// </summary>
		public SerializableObjectLayerResult<XPObjectStubCollection[]> GetObjectsByKey(XPDictionaryStub dictionary, ObjectStubsQuery[] queries) { return LoadObjects(dictionary, queries); }

		/// <summary>
		/// This reports false, which matches LoadCollectionObjects throwing.
		/// </summary>
		public bool CanLoadCollectionObjects { get { return false; } }
		/// <summary>
		/// The double serves loads only. Selects, commits, permissions and commands all throw.
		/// </summary>
		public SerializableObjectLayerResult<object[][]> SelectData(XPDictionaryStub dictionary, ObjectStubsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria) { throw new NotSupportedException(); }
		public SerializableObjectLayerResult<XPObjectStubCollection> LoadCollectionObjects(XPDictionaryStub dictionary, string refPropertyName, XPObjectStub ownerObject) { throw new NotSupportedException(); }
		public SerializableObjectLayerResult<XPObjectStubCollection> CommitObjects(XPDictionaryStub dictionary, XPObjectStubCollection objectsForDelete, XPObjectStubCollection objectsForSave) { throw new NotSupportedException(); }
		public OperationResult<SecurableCommandID[]> GetStaticPermissions() { throw new NotSupportedException(); }
		public OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds) { throw new NotSupportedException(); }
		public OperationResult<object> Do(string command, object args) { throw new NotSupportedException(); }
		public ExtendedSelectedData CustomSelectData(params SelectStatement[] selects) { throw new NotSupportedException(); }
	}
}
