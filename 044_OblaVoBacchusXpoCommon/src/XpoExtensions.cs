/*
 * Extension helpers over XPO sessions, data layers and collections. Some read session internals:
 * object validity comes from a private property through ReflectionHelper, and a nested parent-GUID
 * map is cached per session in its wide-data storage. Others build class-info caches or dictionary
 * stubs from a short-lived Session. The async helpers turn XPO's callback-based loading into Tasks
 * and complete each task from its callback, with either the result or the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Helpers;

namespace OblaVo.Bacchus.Xpo.Common
{
	public static class XpoExtensions
	{
		/// <summary>
		/// Private key instance for the per-session map in wide-data storage, so only this class
		/// can look that entry up.
		/// </summary>
		private static readonly object nestedParentGuidMapKeyObject = new object();

		/// <summary>
		/// Returns the negation of the object's private IsInvalidated property, read by name
		/// through reflection.
		/// </summary>
		public static bool GetSessionValid(this PersistentBase xpoObject)
		{
			return !ReflectionHelper.GetPrivatePropertyValue<bool>(xpoObject, "IsInvalidated");
		}

		public static XPObjectClassInfoStubCache GetClassInfoCache(this Session session)
		{
			return new XPObjectClassInfoStubCache(session);
		}

		/// <summary>
		/// Builds the cache from a Session created over the data layer only for this call; that
		/// session is disposed before the caller receives the cache.
		/// </summary>
		public static XPObjectClassInfoStubCache GetClassInfoCache(this IDataLayer dataLayer)
		{
			using (Session session = new Session(dataLayer))
			{
				return session.GetClassInfoCache();
			}
		}

		/// <summary>
		/// Uses the same short-lived session pattern but returns a new dictionary stub taken from
		/// the class-info cache.
		/// </summary>
		public static XPDictionaryStub GetDictionaryStub(this IDataLayer dataLayer)
		{
			using (Session session = new Session(dataLayer))
			{
				return session.GetClassInfoCache().GetNewDictionaryStub();
			}
		}

		/// <summary>
		/// Creates the map lazily, once per session. The first call stores it in wide-data storage,
		/// and later calls return that same instance. A weak identity map behavior gets a weak map;
		/// any other behavior gets a strong one.
		/// </summary>
		public static NestedParentGuidMap GetNestedParentGuidMap(this Session session)
		{
			object obj;
			if (((IWideDataStorage)session).TryGetWideDataItem(XpoExtensions.nestedParentGuidMapKeyObject, out obj))
				return (NestedParentGuidMap)obj;
			obj = session.GetIdentityMapBehavior() != IdentityMapBehavior.Weak ? (NestedParentGuidMap)new StrongNestedParentGuidMap(session) : new WeakNestedParentGuidMap(session);
			((IWideDataStorage)session).SetWideDataItem(XpoExtensions.nestedParentGuidMapKeyObject, obj);
			return (NestedParentGuidMap)obj;
		}

		/// <summary>
		/// Unlike the parent-GUID map, this one is not cached: each call returns a new map, weak or
		/// strong to match the session's identity map behavior.
		/// </summary>
		public static NestedGuidParentMap GetNestedGuidParentMap(this Session session)
		{
			NestedGuidParentMap nestedGuidParentMap;
			if (session.GetIdentityMapBehavior() != IdentityMapBehavior.Weak)
				nestedGuidParentMap = new StrongNestedGuidParentMap();
			else
				nestedGuidParentMap = new WeakNestedGuidParentMap();
			return nestedGuidParentMap;
		}

		/// <summary>
		/// The task is created unstarted and runs synchronously inside the load callback, so it
		/// completes, yielding the same collection, only when loading finishes. If LoadAsync
		/// returns false, an already-completed task holding the collection is returned instead.
		/// </summary>
		public static Task<XPCollection<TClassType>> LoadObjectsAsync<TClassType>(this XPCollection<TClassType> collection)
		{
			Task<XPCollection<TClassType>> task = new Task<XPCollection<TClassType>>(obj => (XPCollection<TClassType>)obj, collection);
			if (collection.LoadAsync((h, i) => task.RunSynchronously()))
				return task;
			TaskCompletionSource<XPCollection<TClassType>> source = new TaskCompletionSource<XPCollection<TClassType>>();
			source.SetResult(collection);
			return source.Task;
		}

		/// <summary>
		/// Completes the task from the callback. On error it carries the exception; otherwise it
		/// holds the TClassType items of the first returned collection, copied to an array. The
		/// defaults mean no criteria, no sorting, skip 0, top int.MaxValue and no deleted objects.
		/// </summary>
		public static Task<ICollection<TClassType>> GetObjectsAsync<TClassType>(this Session session, CriteriaOperator criteriaOperator = null, SortingCollection sorting = null, int skipSelectedRecords = 0, int topSelectedRecords = int.MaxValue, bool selectDeleted = false, bool force = false)
		{
			TaskCompletionSource<ICollection<TClassType>> results = new TaskCompletionSource<ICollection<TClassType>>();
			AsyncLoadObjectsCallback loadOperation = null;
			loadOperation = (collections, exception) =>
			{
				loadOperation = null;
				if (exception != null)
					results.SetException(exception);
				else
					results.SetResult(collections[0].OfType<TClassType>().ToArray<TClassType>());
			};
			session.GetObjectsAsync(session.GetClassInfo<TClassType>(), criteriaOperator, sorting, skipSelectedRecords, topSelectedRecords, selectDeleted, force, loadOperation);
			return results.Task;
		}

		/// <summary>
		/// Builds "key = id" from the class's key property name. Extra criteria are joined to it in
		/// a GroupOperator, which defaults to And. Example: key ID, id 5 and criteria Active = true
		/// give ID = 5 And Active = true.
		/// </summary>
		public static Task<TClassType> FindObjectByKeyAsync<TClassType>(this Session session, object id, CriteriaOperator criteria = null)
		{
			string name = session.GetClassInfo<TClassType>().KeyProperty.Name;
			CriteriaOperator binaryOperator = new BinaryOperator(name, id);
			criteria = criteria != null ? new GroupOperator(new CriteriaOperator[] { binaryOperator, criteria }) : binaryOperator;
			return session.FindObjectAsync<TClassType>(criteria);
		}

		private static Task<TClassType> FindObjectAsync<TClassType>(this Session session, CriteriaOperator criteriaOperator)
		{
			TaskCompletionSource<TClassType> results = new TaskCompletionSource<TClassType>();
			AsyncFindObjectCallback loadOperation = null;
			loadOperation = (o, exception) =>
			{
				loadOperation = null;
				if (exception != null)
					results.SetException(exception);
				else
				{
					results.SetResult((TClassType)o);
				}
			};
			// Resolves to XPO's instance overload that takes a callback, not to this extension;
			// the found object is cast to TClassType when the callback sets the result.
			session.FindObjectAsync<TClassType>(criteriaOperator, loadOperation);
			return results.Task;
		}
	}
}
