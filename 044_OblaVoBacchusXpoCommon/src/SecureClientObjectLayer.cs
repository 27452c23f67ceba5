/*
 * Client-side XPO object layer that wraps a SecureSerializableObjectLayerClient and passes most
 * calls straight to it. Object loads and collection loads are handled here instead. The session's
 * objects are turned into stubs that share a fresh class-info cache, BeforeLoad is raised, and the
 * stubs go to the inner serializable layer read from the wrapped client's private objectLayer
 * field. The returned stubs are then turned back into session objects with XPO's NestedStubLoader.
 * In LoadObjects, a dynamic-security collection in the reply is taken out and handed to the
 * XpoClientSession, and AfterLoad is raised before objects are built. An XPO helper type and a
 * private field are reached by reflection.
 */
#region Using directives

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DevExpress.Xpo;
using OblaVo.Bacchus.Extensions;
using OblaVo.Bacchus.Security.Common;

using IObjectLayerProvider = DevExpress.Xpo.Helpers.IObjectLayerProvider;
using ISessionProvider = DevExpress.Xpo.Helpers.ISessionProvider;
using NestedStubLoader = DevExpress.Xpo.Helpers.NestedStubLoader;
using NestedParentGuidMap = DevExpress.Xpo.Helpers.NestedParentGuidMap;
using ObjectDictionary = DevExpress.Xpo.Helpers.ObjectDictionary<object>;
using PurgeResult = DevExpress.Xpo.Helpers.PurgeResult;
using AsyncLoadObjectsCallback = DevExpress.Xpo.Helpers.AsyncLoadObjectsCallback;
using ObjectsByKeyQuery = DevExpress.Xpo.ObjectsByKeyQuery;
using ObjectsQuery = DevExpress.Xpo.ObjectsQuery;
using SerializableObjectLayerResult = DevExpress.Xpo.SerializableObjectLayerResult<DevExpress.Xpo.XPObjectStubCollection[]>;
using Session = DevExpress.Xpo.Session;
using UpdateSchemaResult = DevExpress.Xpo.DB.UpdateSchemaResult;
using XPClassInfo = DevExpress.Xpo.Metadata.XPClassInfo;
using XPDictionary = DevExpress.Xpo.Metadata.XPDictionary;
using XPMemberInfo = DevExpress.Xpo.Metadata.XPMemberInfo;
using XPObjectClassInfoStubCache = DevExpress.Xpo.XPObjectClassInfoStubCache;
using XPObjectStubCollection = DevExpress.Xpo.XPObjectStubCollection;
using XPObjectType = DevExpress.Xpo.XPObjectType;
using XPDictionaryProvider = DevExpress.Xpo.Metadata.Helpers.IXPDictionaryProvider;

using Stub = DevExpress.Xpo.XPObjectStub;
using DBIDataStore = DevExpress.Xpo.DB.IDataStore;
using MemberPathCollection = DevExpress.Xpo.Metadata.Helpers.MemberPathCollection;

#endregion Using directives

namespace OblaVo.Bacchus.Xpo.Common
{
	public class SecureClientObjectLayer : ISecureClientObjectLayer
	{
		#region Static Members
		/// <summary>
		/// Resolved once in the static constructor and invoked with a null target, so the method is
		/// called as a static.
		/// </summary>
		private static readonly MethodInfo mCreateParentStubObjectJustWithIdentities;
		#endregion Static Members
		
		#region Constructors
		/// <summary>
		/// The helper type is looked up by its full name in the assembly that defines XPObjectStub,
		/// because it cannot be referenced directly. If that lookup returns null, the GetMethod
		/// call throws inside the static constructor, and every later use of this class fails with
		/// a TypeInitializationException.
		/// </summary>
		static SecureClientObjectLayer()
		{
			// Obtain static methods from private classes.

			Assembly xpoAssembly = typeof(Stub).Assembly;
			var nestedStubWorksHelperType = xpoAssembly.GetType("DevExpress.Xpo.Helpers.NestedStubWorksHelper");
			mCreateParentStubObjectJustWithIdentities =
				nestedStubWorksHelperType.GetMethod("CreateParentStubObjectJustWithIdentities");
		}

		/// <summary>
		/// Every member not handled here forwards to this wrapper, which is built from the caller's
		/// secure serializable layer and a dictionary that may be null.
		/// </summary>
		public SecureClientObjectLayer(ISecureSerializableObjectLayer dataLayer, XPDictionary dictionary)
		{
			mObjectLayer = new SecureSerializableObjectLayerClient(dataLayer, dictionary);
		}
		#endregion Constructors

		#region Events
		/// <summary>
		/// Raised synchronously inside LoadObjects and LoadCollectionObjects, just before the
		/// request is sent, with the very stubs that are then sent.
		/// </summary>
		public event EventHandler<BeforeLoadQueryEventArgs> BeforeLoad;
		/// <summary>
		/// Raised only by LoadObjects, after the class cache is updated and the security collection
		/// is removed, but before the stubs become objects.
		/// </summary>
		public event EventHandler<AfterLoadQueryEventArgs> AfterLoad;
		#endregion Events

		#region Properties
		
		public bool CanLoadCollectionObjects
		{
			get { return mObjectLayer.CanLoadCollectionObjects; }
		}

		/// <summary>
		/// Reads the wrapped client's private field objectLayer by name on every call, so loads can
		/// be sent as stubs directly instead of through the wrapper's session-based methods.
		/// </summary>
		private ISerializableObjectLayer GetSerializableObjectLayer()
		{
			return
				ReflectionHelper.GetPrivateFieldValue<ISerializableObjectLayer>(mObjectLayer, "objectLayer");
		}

		#endregion Properties
		
		#region Methods
		
		public void CommitChanges(Session session, ICollection fullListForDelete, ICollection completeListForSave)
		{
			mObjectLayer.CommitChanges(session, fullListForDelete, completeListForSave);
		}

		public object CommitChangesAsync(Session session, ICollection fullListForDelete, ICollection completeListForSave, DevExpress.Xpo.AsyncCommitCallback callback)
		{
			return mObjectLayer.CommitChangesAsync(session, fullListForDelete, completeListForSave, callback);
		}

		public void CreateObjectType(XPObjectType objectType)
		{
			mObjectLayer.CreateObjectType(objectType);
		}

		public Dictionary<XPClassInfo, XPObjectType> GetObjectLayerWideObjectTypes()
		{
			return mObjectLayer.GetObjectLayerWideObjectTypes();
		}

		public ICollection[] GetObjectsByKey(Session session, ObjectsByKeyQuery[] queries)
		{
			return mObjectLayer.GetObjectsByKey(session, queries);
		}

		public DevExpress.Xpo.Helpers.IObjectMap GetStaticCache(XPClassInfo info)
		{
			return mObjectLayer.GetStaticCache(info);
		}

		public bool IsStaticType(XPClassInfo type)
		{
			return mObjectLayer.IsStaticType(type);
		}
		
		
		/// <summary>
		/// Loads the objects of one reference property. The owner is reduced to a stub that carries
		/// only identities, and the property travels by name. The single returned stub collection
		/// is wrapped in a one-element array for NestedStubLoader, and element [0] is then copied
		/// into an object array. No read-only flags are passed, and AfterLoad is not raised here.
		/// </summary>
		public object[] LoadCollectionObjects(Session session, XPMemberInfo refProperty, object ownerObject)
		{
			var ciCache = new XPObjectClassInfoStubCache(session);
			XPDictionaryStub dictionaryStub = ciCache.GetNewDictionaryStub();
			Stub ownerStub = CreateParentStubObjectJustWithIdentities(session, XpoExtensions.GetNestedParentGuidMap(session), ciCache, ownerObject);
			// Handlers get no query stubs here; they see the reference property instead.
			OnBeforeLoad(session, dictionaryStub, null, refProperty);
			var result = GetSerializableObjectLayer().LoadCollectionObjects(dictionaryStub, refProperty.Name, ownerStub);
			// Merges the class infos returned by the server into the cache that NestedStubLoader
			// uses on the next line.
			ciCache.UpdateClasses(result.Dictionary);
			return
				ListHelper.FromCollection(new NestedStubLoader(session, XpoExtensions.GetNestedParentGuidMap(session), ciCache).GetNestedObjects(new XPObjectStubCollection[] { result.Result }, null)[0]).ToArray();;
		}

		/// <summary>
		/// Invoke binds the arguments by position, so this order must match the helper's parameter
		/// list exactly.
		/// </summary>
		private static Stub CreateParentStubObjectJustWithIdentities(Session session,
			NestedParentGuidMap parentGuidMap, XPObjectClassInfoStubCache ciCache, object ownerObject)
		{
			return (Stub) 
				mCreateParentStubObjectJustWithIdentities.Invoke(null, 
				new object[] {session, parentGuidMap, ciCache, ownerObject });

		}
		
		
		
		
		
		/// <summary>
		/// Sends all queries in one round trip. Each query becomes an ObjectStubsQuery that shares
		/// the same class-info cache and dictionary stub. Its Force flag is kept at the same index
		/// in readOnlyArray, which GetNestedObjects receives at the end.
		/// </summary>
		public ICollection[] LoadObjects(Session session, ObjectsQuery[] queries)
		{
			var ciCache = new XPObjectClassInfoStubCache(session);
			XPDictionaryStub dictionaryStub = ciCache.GetNewDictionaryStub();

			var queryStubs = new ObjectStubsQuery[queries.Length];
			var readOnlyArray = new bool[queries.Length];
			for (int i = 0; i < queries.Length; i++)
			{
				queryStubs[i] = new ObjectStubsQuery(queries[i], session, XpoExtensions.GetNestedParentGuidMap(session), ciCache);
				readOnlyArray[i] = queries[i].Force;
			}
			OnBeforeLoad(session, dictionaryStub, queryStubs, null);

			var result = GetSerializableObjectLayer().LoadObjects(dictionaryStub, queryStubs);

			// SingleOrDefault yields null when the reply has no security collection and throws if
			// it has more than one.
			var dynamicSecurity =
				result.Result.OfType<XpoDynamicSecurityCollection>().SingleOrDefault();
			if (dynamicSecurity != null && dynamicSecurity.DynamicSecurity != null)
			{
				// Sessions that are not XpoClientSession ignore the security data.
				var clientSession = session as XpoClientSession;
				if (clientSession != null)
					clientSession.OnDynamicSecurityChanged(dynamicSecurity.DynamicSecurity);
			}

			ciCache.UpdateClasses(result.Dictionary);

			// The security collection is removed by reference so that only object results reach
			// AfterLoad and NestedStubLoader. Example: three queries with a reply of four
			// collections, one of them security, leave three. When there is none, the array is
			// used as returned.
			var results = dynamicSecurity == null ? result.Result : result.Result.Where(r => r != dynamicSecurity).ToArray();
			// Handlers receive the dictionary stub returned by the server, not the one that was
			// sent.
			OnAfterLoad(session, result.Dictionary, results);
			return
				new NestedStubLoader(session, XpoExtensions.GetNestedParentGuidMap(session), ciCache).GetNestedObjects(results, readOnlyArray);
		}

		private static string GetStubDictionaryClassInfos(XPDictionaryStub dicStub) =>
			dicStub == null || dicStub.ClassInfoList == null ? string.Empty :
				string.Join(";", dicStub.ClassInfoList.Select(s => s.ClassName));

		private static string GetDictionaryClassInfos(XPDictionary dic) =>
			dic == null || dic.Classes == null ? string.Empty :
				string.Join(";", dic.Classes.Cast<XPClassInfo>().Select(s => s.ClassType.FullName));

		/// <summary>
		/// Async loads go through the wrapper unchanged, so they raise neither event and skip the
		/// security handling done in LoadObjects.
		/// </summary>
		public object LoadObjectsAsync(Session session, ObjectsQuery[] queries, AsyncLoadObjectsCallback callback)
		{
			return mObjectLayer.LoadObjectsAsync(session, queries, callback);
		}

		public PurgeResult Purge()
		{
			return mObjectLayer.Purge();
		}

		public void RegisterStaticTypes(params XPClassInfo[] types)
		{
			mObjectLayer.RegisterStaticTypes(types);
		}

		public List<object[]> SelectData(Session session, ObjectsQuery query, DevExpress.Data.Filtering.CriteriaOperatorCollection properties, DevExpress.Data.Filtering.CriteriaOperatorCollection groupProperties, DevExpress.Data.Filtering.CriteriaOperator groupCriteria)
		{
			return mObjectLayer.SelectData(session, query, properties, groupProperties, groupCriteria);
		}

		public object SelectDataAsync(Session session, ObjectsQuery query, DevExpress.Data.Filtering.CriteriaOperatorCollection properties, DevExpress.Data.Filtering.CriteriaOperatorCollection groupProperties, DevExpress.Data.Filtering.CriteriaOperator groupCriteria, DevExpress.Xpo.AsyncSelectDataCallback callback)
		{
			return mObjectLayer.SelectDataAsync(session, query, properties, groupProperties, groupCriteria, callback);
		}

		public void SetObjectLayerWideObjectTypes(Dictionary<XPClassInfo, XPObjectType> loadedTypes)
		{
			mObjectLayer.SetObjectLayerWideObjectTypes(loadedTypes);
		}

		public ObjectDictionary LoadDelayedProperties(Session session, IList objects, XPMemberInfo property)
		{
			return mObjectLayer.LoadDelayedProperties(session, objects, property);
		}

		public object[] LoadDelayedProperties(Session session, object theObject, MemberPathCollection props)
		{
			return mObjectLayer.LoadDelayedProperties(session, theObject, props);
		}

		public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types)
		{
			return mObjectLayer.UpdateSchema(dontCreateIfFirstTableNotExist, types);
		}
		
		public SecurableCommandID[] GetStaticPermissions()
		{
			return mObjectLayer.GetStaticPermissions();
		}

		public DynamicSecurityInfo[] GetObjectPermissions(SecurableObjectType securableType, int[] objectIds)
		{
			return mObjectLayer.GetObjectPermissions(securableType, objectIds);
		}
		
		#endregion Methods
		
		#region -> IObjectLayerProvider <-
		/// <summary>
		/// Returns this object, so XPO asking for the object layer reaches the load methods above
		/// rather than the wrapped client.
		/// </summary>
		public DevExpress.Xpo.IObjectLayer ObjectLayer
		{
			get { return this; }
		}
		#endregion -> IObjectLayerProvider <-
		#region -> XPDictionaryProvider <-
		public XPDictionary Dictionary
		{
			get { return mObjectLayer.Dictionary; }
		}
		#endregion -> XPDictionaryProvider <-
		#region -> IDataLayerProvider <-
		public DevExpress.Xpo.IDataLayer DataLayer
		{
			get { return mObjectLayer.DataLayer; }
		}
		#endregion -> IDataLayerProvider <-
		#region -> IObjectLayerEx <-
		public DevExpress.Xpo.DB.AutoCreateOption AutoCreateOption
		{
			get { return mObjectLayer.AutoCreateOption; }
		}
		public System.Data.IDbConnection Connection
		{
			get { return mObjectLayer.Connection; }
		}

		/// <summary>
		/// Subscriptions are stored on the wrapped client, which is the one that raises the event.
		/// </summary>
		public event DevExpress.Xpo.SchemaInitEventHandler SchemaInit
		{
			add
			{
				mObjectLayer.SchemaInit += value;
			}
			remove
			{
				mObjectLayer.SchemaInit -= value;
			}
		}

		#endregion -> IObjectLayerEx <-

		public object Do(string command, object args)
		{
			return mObjectLayer.Do(command, args);
		}


		/// <summary>
		/// Assigned only in the constructor; all forwarding members and the reflective field read
		/// depend on it.
		/// </summary>
		private readonly SecureSerializableObjectLayerClient mObjectLayer;
		
		#region Event-Invocators
		/// <summary>
		/// Handlers run on the loading thread before the request leaves and can inspect the same
		/// stub objects that are then passed to the server layer.
		/// </summary>
		private void OnBeforeLoad(Session session, XPDictionaryStub dictionaryStub, ObjectStubsQuery[] queries,
			XPMemberInfo memberInfo)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (BeforeLoad != null)
				BeforeLoad.Invoke(
					this, new BeforeLoadQueryEventArgs(session, dictionaryStub, queries, memberInfo));
		}

		private void OnAfterLoad(Session session, XPDictionaryStub dictionaryStub, XPObjectStubCollection[] results)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (AfterLoad != null)
				AfterLoad.Invoke(
					this, new AfterLoadQueryEventArgs(session, dictionaryStub, results));
		}
		#endregion Event-Invocators
	}

	/// <summary>
	/// Carries one load request to BeforeLoad handlers. QueryStubs is null for collection loads,
	/// and MemberInfo is null for LoadObjects.
	/// </summary>
	public sealed class BeforeLoadQueryEventArgs : EventArgs
	{
		public BeforeLoadQueryEventArgs(Session session, XPDictionaryStub dictionaryStub, ObjectStubsQuery[] queries,
			XPMemberInfo memberInfo)
		{
			DictionaryStubs = dictionaryStub;
			QueryStubs = queries;
			MemberInfo = memberInfo;
			Session = session;
		}

		public XPDictionaryStub DictionaryStubs { get; private set; }
		public ObjectStubsQuery[] QueryStubs { get; private set; }
		public XPMemberInfo MemberInfo { get; private set; }
		public Session Session { get; private set; }
	}

	/// <summary>
	/// Carries a load reply to AfterLoad handlers; ResultCollectionStubs no longer contains the
	/// dynamic-security collection.
	/// </summary>
	public sealed class AfterLoadQueryEventArgs : EventArgs
	{
		public AfterLoadQueryEventArgs(Session session, XPDictionaryStub dictionaryStub, XPObjectStubCollection[] results)
		{
			DictionaryStubs = dictionaryStub;
			ResultCollectionStubs = results;
			Session = session;
		}

		public XPDictionaryStub DictionaryStubs { get; private set; }
		public XPObjectStubCollection[] ResultCollectionStubs { get; private set; }
		public Session Session { get; private set; }
	}
}
