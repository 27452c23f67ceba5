using System;
using System.Linq;
using System.ServiceModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Tests
{
	/// <summary>
	/// Test double of the application server's XPO data service (the endpoint the client sessions
	/// call): it answers selects and object loads from an in-memory data layer.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
	public class XpoDataServiceDouble : IXpoDataLayerService
	{
		/// <summary>
		/// Start replaces this on every call, so the single hosted instance always serves the data
		/// layer of the test that called Start last.
		/// </summary>
		public static IDataLayer Layer;
		private static ServiceHost host;

		public static void Start(IDataLayer layer)
		{
			Layer = layer;
			// The host is opened only once per process. Later calls just swap Layer, which the
			// running instance reads on each request.
			if (host != null) return;
			// ServiceHost takes a ready-made instance only when InstanceContextMode is Single, as
			// the attribute above sets.
			host = new ServiceHost(new XpoDataServiceDouble());
			host.AddServiceEndpoint(typeof(IXpoDataLayerService), new BasicHttpBinding(), "http://127.0.0.1:48112/LorbeLia/XpoDataService.svc");
			host.Open();
		}

		public SerializableObjectLayerResult<object[][]> SelectData(XPDictionaryStub dictionary, ObjectStubsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria)
		{
			// Each request gets a fresh session over the current Layer, so no objects are cached
			// from one request to the next.
			using (var session = new Session(Layer))
			{
				// The class is looked up by name in this session's dictionary. The client's
				// dictionary stub is only handed back in the result.
				var classInfo = session.Dictionary.GetClassInfo(null, query.ClassInfo.ClassName);
				var rows = session.ObjectLayer.SelectData(session, new ObjectsQuery(classInfo, query.Criteria, query.Sorting, query.SkipSelectedRecords, query.TopSelectedRecords, null, false), properties, groupProperties, groupCriteria);
				return new SerializableObjectLayerResult<object[][]>(dictionary, rows.ToArray());
			}
		}

		/// <summary>
		/// Stays false to match LoadCollectionObjects, which always throws.
		/// </summary>
		public bool CanLoadCollectionObjects { get { return false; } }
		public SerializableObjectLayerResult<XPObjectStubCollection[]> LoadObjects(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
		{
			using (var session = new Session(Layer))
				return new SerializableObjectLayerResult<XPObjectStubCollection[]>(dictionary, queries.Select(q => Stubs(session, q)).ToArray());
		}

		/// <summary>
		/// Answered exactly as LoadObjects: the query's criteria, sorting, skip and top decide what
		/// comes back.
		/// </summary>
		public SerializableObjectLayerResult<XPObjectStubCollection[]> GetObjectsByKey(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
		{
			return LoadObjects(dictionary, queries);
		}

		/// <summary>The objects a query finds, each as its class name and row; a reference goes as its key.</summary>
		private static XPObjectStubCollection Stubs(Session session, ObjectStubsQuery query)
		{
			var classInfo = session.Dictionary.GetClassInfo(null, query.ClassInfo.ClassName);
			var objects = session.GetObjects(classInfo, query.Criteria, query.Sorting, query.SkipSelectedRecords, query.TopSelectedRecords, false, false).Cast<PersistentBase>();
			// A struct member is flattened into one column per sub-member, keyed by mapping field.
			// Two columns with the same mapping field would make ToDictionary throw.
			return new XPObjectStubCollection(objects.Select(o => new XPObjectStub(o.ClassInfo.FullName, o.ClassInfo.PersistentProperties.Cast<XPMemberInfo>()
				.SelectMany(m => m.IsStruct ? m.SubMembers.Cast<XPMemberInfo>().Select(sub => new { sub.MappingField, Value = sub.GetValue(m.GetValue(o)) }) : new[] { new { m.MappingField, Value = m.GetValue(o) } })
				.ToDictionary(c => c.MappingField, c => Store(c.Value)))));
		}

		/// <summary>
		/// A referenced object goes as its key value. Null and plain values pass through unchanged.
		/// </summary>
		private static object Store(object value)
		{
			var reference = value as PersistentBase;
			return reference == null ? value : reference.ClassInfo.KeyProperty.GetValue(reference);
		}

		/// <summary>
		/// Writes, permissions and commands are not served here. Each throws NotSupportedException,
		/// so a test that reaches one fails.
		/// </summary>
		public SerializableObjectLayerResult<XPObjectStubCollection> LoadCollectionObjects(XPDictionaryStub dictionary, string refPropertyName, XPObjectStub ownerObject) { throw new NotSupportedException(); }
		public SerializableObjectLayerResult<XPObjectStubCollection> CommitObjects(XPDictionaryStub dictionary, XPObjectStubCollection objectsForDelete, XPObjectStubCollection objectsForSave) { throw new NotSupportedException(); }
		public OperationResult<SecurableCommandID[]> GetStaticPermissions() { throw new NotSupportedException(); }
		public OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds) { throw new NotSupportedException(); }
		public OperationResult<object> Do(string command, object args) { throw new NotSupportedException(); }
		public ExtendedSelectedData CustomSelectData(params SelectStatement[] selects) { throw new NotSupportedException(); }
	}
}
