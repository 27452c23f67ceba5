using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using Xunit;

namespace OblaVo.Bacchus.Xpo.Common.Tests
{
	public class Item : BaseObject
	{
		public Item(Session session) : base(session) { }

		private string mName;
		public string Name
		{
			get { return mName; }
			set { SetPropertyValue("Name", ref mName, value); }
		}

		/// <summary>
		/// This exposes IsClientSide so the tests can tell which side created the session.
		/// </summary>
		public bool ClientSide { get { return IsClientSide; } }
	}

	public class XpoServerSessionTests
	{
		private static IDataLayer InMemoryLayer()
		{
			return XpoDefault.GetDataLayer("XpoProvider=InMemoryDataStore", AutoCreateOption.None);
		}

		[Fact]
		public void ObjectsAreSavedAndReadBackOverTheConnectionStringsLayer()
		{
			var layer = InMemoryLayer();
			Item saved;
			using (var session = new XpoServerSession(layer))
			{
				saved = new Item(session) { Name = "first" };
				new Item(session) { Name = "second" };
				// The key stays 0 until the commit assigns it.
				Assert.Equal(0, saved.ID);
				session.CommitChanges();
				Assert.True(saved.ID > 0);
				Assert.False(saved.ClientSide);
				Assert.True(saved.GetSessionValid());
			}
			// Disposing the session leaves its objects without a valid session.
			Assert.False(saved.GetSessionValid());

			using (var session = new XpoServerSession(layer))
			{
				Assert.Equal("first", session.GetObjectByKey<Item>(saved.ID).Name);
				Assert.Equal(2, session.GetObjects(session.GetClassInfo<Item>(), null, null, 0, 0, false, false).Count);
			}
		}

		[Fact]
		public void PrepareSelectDataExposed_EvaluatesThePropertiesThroughTheObjectLayerWrapper()
		{
			var layer = InMemoryLayer();
			using (var session = new XpoServerSession(layer))
			{
				new Item(session) { Name = "a" };
				new Item(session) { Name = "b" };
				session.CommitChanges();
			}
			// The wrapper sits over the same layer, so the rows committed above are visible.
			using (var session = new XpoServerSession(new ObjectLayerWrapper(layer)))
			{
				// Each property is evaluated per row. "b" was saved second and got ID 2, so "ID *
				// 10" gives 20.
				var properties = new CriteriaOperatorCollection { new OperandProperty("Name"), CriteriaOperator.Parse("ID * 10") };
				CriteriaOperator criteria = CriteriaOperator.Parse("Name = 'b'");
				CriteriaOperatorCollection groupProperties = null;
				CriteriaOperator groupCriteria = null;
				SortingCollection sorting = null;
				var rows = session.PrepareSelectDataExposed(session.GetClassInfo<Item>(), ref properties, ref criteria,
					ref groupProperties, ref groupCriteria, ref sorting, false, null);
				Assert.Equal(new object[] { "b", 20 }, rows.Single());
			}
		}

		[Fact]
		public void CreateSession_AsksTheApplicationServerForTheConnection()
		{
			// ServiceEndpoint names 127.0.0.1, where no application server listens.
			Assert.Throws<RemotingException>(() => XpoServerSession.CreateSession("Bacchus"));
		}
	}

	public class XpoClientSessionTests
	{
		public XpoClientSessionTests()
		{
			// The services read the caller from the principal that every call carries.
			Thread.CurrentPrincipal = (BacchusPrincipal)FormatterServices.GetUninitializedObject(typeof(BacchusPrincipal));
		}

		[Fact]
		public void ClientSessions_EndAtTheConfiguredXpoDataServiceEndpoint()
		{
			using (var session = XpoClientSession.CreateSession())
				Assert.Throws<EndpointNotFoundException>(() => session.GetObjects(session.GetClassInfo<Item>(), null, null, 0, 0, false, false));
			IClientChannel channel;
			using (var session = CustomSession.CreateSession())
			{
				// The channel is taken out before disposal so its state can be checked afterwards.
				channel = (IClientChannel)((DataLayerProxy)((CustomDataLayer)session.DataLayer).ConnectionProvider).Channel;
				Assert.Throws<EndpointNotFoundException>(() => session.GetObjects(session.GetClassInfo<Item>(), null, null, 0, 0, false, false));
			}
			// A custom session's own channel closes with it.
			Assert.Equal(CommunicationState.Closed, channel.State);
		}

		[Fact]
		public void SecureClientObjectLayer_TakesTheDynamicSecurityOutOfTheResults()
		{
			var service = new FakeSecureObjectLayer();
			var layer = new SecureClientObjectLayer(service, null);
			XPObjectStubCollection[] afterLoad = null;
			// The service returns two collections, the items and the dynamic security. AfterLoad
			// sees one, so the security is removed before the event fires.
			layer.AfterLoad += (s, e) => afterLoad = e.ResultCollectionStubs;
			using (var session = new Session(layer))
			{
				var items = session.GetObjects(session.GetClassInfo<Item>(), null, null, 0, 0, false, false).Cast<Item>().ToList();
				Assert.Equal("remote", items.Single().Name);
				Assert.Equal(7, items.Single().ID);
				Assert.Single(afterLoad);
			}
			Assert.Equal(new[] { SecurableCommandID.None }, layer.GetStaticPermissions());
			Assert.Equal("done", layer.Do("cmd", null));
			service.Error = true;
			// A failed result surfaces as InvalidOperationException whose message is the result's
			// second string.
			Assert.Equal("denied", Assert.Throws<InvalidOperationException>(() => layer.GetStaticPermissions()).Message);
		}

		/// <summary>The data service's answers, made here.</summary>
		private class FakeSecureObjectLayer : ISecureSerializableObjectLayer
		{
			public bool Error;

			public SerializableObjectLayerResult<XPObjectStubCollection[]> LoadObjects(XPDictionaryStub dictionary, ObjectStubsQuery[] queries)
			{
				var row = new Dictionary<string, object> { { "ID", 7 }, { "Name", "remote" } };
				// The security entry's ID matches the loaded row's ID, 7.
				var security = new XpoDynamicSecurityCollection(new[] { new DynamicSecurityInfo { ID = 7 } });
				return new SerializableObjectLayerResult<XPObjectStubCollection[]>(dictionary,
					new[] { new XPObjectStubCollection(new[] { new XPObjectStub(typeof(Item).FullName, row) }), security });
			}

			public OperationResult<SecurableCommandID[]> GetStaticPermissions()
			{
				return Error ? new OperationResult<SecurableCommandID[]>("Denied", "denied") : new OperationResult<SecurableCommandID[]>(new[] { SecurableCommandID.None });
			}

			public OperationResult<object> Do(string command, object args) { return new OperationResult<object>("done"); }

			public bool CanLoadCollectionObjects { get { return true; } }
			/// <summary>
			/// Every other call throws, so a test that reaches one of them fails.
			/// </summary>
			public SerializableObjectLayerResult<XPObjectStubCollection> LoadCollectionObjects(XPDictionaryStub dictionary, string refPropertyName, XPObjectStub ownerObject) { throw new NotSupportedException(); }
			public SerializableObjectLayerResult<XPObjectStubCollection[]> GetObjectsByKey(XPDictionaryStub dictionary, ObjectStubsQuery[] queries) { throw new NotSupportedException(); }
			public SerializableObjectLayerResult<object[][]> SelectData(XPDictionaryStub dictionary, ObjectStubsQuery query, CriteriaOperatorCollection properties, CriteriaOperatorCollection groupProperties, CriteriaOperator groupCriteria) { throw new NotSupportedException(); }
			public SerializableObjectLayerResult<XPObjectStubCollection> CommitObjects(XPDictionaryStub dictionary, XPObjectStubCollection objectsForDelete, XPObjectStubCollection objectsForSave) { throw new NotSupportedException(); }
			public OperationResult<DynamicSecurityInfo[]> GetObjectPermissions(SecurableObjectType securableType, int[] objectIds) { throw new NotSupportedException(); }
		}
	}
}
