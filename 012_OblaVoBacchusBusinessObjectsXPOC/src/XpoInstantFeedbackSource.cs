/*
 * Extends XPO's instant feedback source so that the runtime list is built on a
 * BacchusXPServerCollectionSource. GetList lazily creates and caches either a design-time wrapper
 * or a runtime proxy. The proxy's core raises six events, and their handlers forward to methods on
 * this instance found by name through ReflectionHelper. After the forwarded listServerGet runs,
 * ListServerGet swaps in a new collection source built from the Session property and announces it
 * through CollectionSourceCreated. Refresh and Dispose act on the cached runtime proxy.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;

	using DevExpress.Data.Async.Helpers;
	using DevExpress.Xpo;
	using DevExpress.Xpo.DB;
	using DevExpress.Xpo.Helpers;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Xpo.Metadata.Helpers;
	using DevExpress.Data.Filtering;

	public class XpoInstantFeedbackSource : XPInstantFeedbackSource, ISessionProvider, IObjectLayerProvider, IXPDictionaryProvider, IDataLayerProvider, IListSource
	{
		/// <summary>
		/// Each is filled on the first call of its matching handler and reused afterwards, so each
		/// name is looked up only once per instance.
		/// </summary>
		private MethodInfo _ListServerGet;
		private MethodInfo _ListServerFree;
		private MethodInfo _GetTypeInfo;
		private MethodInfo _GetPropertyDescriptors;
		private MethodInfo _GetWorkerThreadRowInfo;
		private MethodInfo _GetUIThreadRow;

		/// <summary>
		/// Cached result of GetList, the same object as _DTWrapper in design mode or
		/// _AsyncListServer at run time.
		/// </summary>
		private IList _List;
		private AsyncListServer2DatacontrollerProxy _AsyncListServer;
		private XPInstantListDesignTimeWrapper _DTWrapper;
		private bool _IsDisposed;

		/// <summary>
		/// Raised from ListServerGet each time a replacement collection source is created, with
		/// that source in the args.
		/// </summary>
		public event EventHandler<CollectionSourceCreatedEventArgs> CollectionSourceCreated;

		public XpoInstantFeedbackSource()
		{
		}

		public XpoInstantFeedbackSource(IContainer container)
			: base(container)
		{
		}

		public XpoInstantFeedbackSource(Type objectType, string displayableProperties,
			CriteriaOperator fixedCriteria, EventHandler<ResolveSessionEventArgs> resolveSession, EventHandler<ResolveSessionEventArgs> dismissSession)
			: base(objectType, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(string assemblyName, string typeName, string displayableProperties,
			CriteriaOperator fixedCriteria, EventHandler<ResolveSessionEventArgs> resolveSession, EventHandler<ResolveSessionEventArgs> dismissSession)
			: base(assemblyName, typeName, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(XPClassInfo classInfo, string displayableProperties,
			CriteriaOperator fixedCriteria, EventHandler<ResolveSessionEventArgs> resolveSession, EventHandler<ResolveSessionEventArgs> dismissSession)
			: base(classInfo, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(Type objectType, string displayableProperties,
			CriteriaOperator fixedCriteria, Action<ResolveSessionEventArgs> resolveSession, Action<ResolveSessionEventArgs> dismissSession)
			: base(objectType, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(string assemblyName, string typeName, string displayableProperties,
			CriteriaOperator fixedCriteria, Action<ResolveSessionEventArgs> resolveSession, Action<ResolveSessionEventArgs> dismissSession)
			: base(assemblyName, typeName, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(XPClassInfo classInfo, string displayableProperties,
			CriteriaOperator fixedCriteria, Action<ResolveSessionEventArgs> resolveSession, Action<ResolveSessionEventArgs> dismissSession)
			: base(classInfo, displayableProperties, fixedCriteria, resolveSession, dismissSession)
		{
		}

		public XpoInstantFeedbackSource(Type objectType, string displayableProperties,
			CriteriaOperator fixedCriteria)
			: base(objectType, displayableProperties, fixedCriteria)
		{
		}

		public XpoInstantFeedbackSource(string assemblyName, string typeName, string displayableProperties,
			CriteriaOperator fixedCriteria)
			: base(assemblyName, typeName, displayableProperties, fixedCriteria)
		{
		}

		public XpoInstantFeedbackSource(XPClassInfo classInfo, string displayableProperties,
			CriteriaOperator fixedCriteria)
			: base(classInfo, displayableProperties, fixedCriteria)
		{
		}

		public XpoInstantFeedbackSource(Type objectType)
			: base(objectType)
		{
		}

		public XpoInstantFeedbackSource(string assemblyName, string typeName)
			: base(assemblyName, typeName)
		{
		}

		public XpoInstantFeedbackSource(XPClassInfo classInfo)
			: base(classInfo)
		{
		}

		IList IListSource.GetList()
		{
			// A list built once is returned on every later call. Dispose clears it, so after
			// disposal the next check throws.
			if (_List != null)
			{
				return _List;
			}

			if (_IsDisposed)
			{
				throw new ObjectDisposedException(ToString());
			}

			// Design mode gets a wrapper over Site, ObjectType and DisplayableProperties.
			// Otherwise the runtime proxy is also kept in _AsyncListServer, which Refresh and
			// Dispose depend on.
			_List = IsDesignMode ? (IList)(_DTWrapper = CreateDesignTimeWrapper()) : _AsyncListServer = GetRunTimeProxy();

			return _List;
		}

		private XPInstantListDesignTimeWrapper CreateDesignTimeWrapper()
		{
			return new XPInstantListDesignTimeWrapper(Site, ObjectType, DisplayableProperties);
		}

		private AsyncListServer2DatacontrollerProxy GetRunTimeProxy()
		{
			// Each core event goes to a handler below that forwards to a method found by name on
			// this instance. ListServerGet also replaces the collection source.
			var core = CreateRuntimeCore();
			core.ListServerGet += ListServerGet;
			core.ListServerFree += ListServerFree;
			core.GetTypeInfo += GetTypeInfo;
			core.GetPropertyDescriptors += GetPropertyDescriptors;
			core.GetWorkerThreadRowInfo += GetWorkerThreadRowInfo;
			core.GetUIThreadRow += GetUIThreadRow;

			return CreateRuntimeProxy(core);
		}

		private void ListServerGet(object sender, ListServerGetOrFreeEventArgs e)
		{
			if (_ListServerGet == null)
			{
				_ListServerGet = ReflectionHelper.GetMethodInfo(this, "listServerGet", new[] { sender, e });
			}
			_ListServerGet.Invoke(this, new[] { sender, e });

			// The forwarded call runs first because this line reads the XPServerCollectionSource
			// it leaves in e.ListServerSource. Any other type there fails the cast.
			var currentCollectionSource = (XPServerCollectionSource)e.ListServerSource;

			// The replacement reuses only the class info from the original source. Its session is
			// this.Session, and its filter, displayable properties and default sorting come from
			// this component.
			var newCollectionSource = new BacchusXPServerCollectionSource(Session,
				currentCollectionSource.ObjectClassInfo, FixedFilterCriteria)
			{
				DisplayableProperties = DisplayableProperties,
				DefaultSorting = DefaultSorting				
			};

			// The event args and the tag's Src both point at the replacement, so both paths reach
			// the same source.
			e.ListServerSource = ((listServerGetTag)e.Tag).Src = newCollectionSource;

			OnCollectionSourceCreated(newCollectionSource);
		}

		private void ListServerFree(object sender, ListServerGetOrFreeEventArgs e)
		{
			if (_ListServerFree == null)
			{
				_ListServerFree = ReflectionHelper.GetMethodInfo(this, "listServerFree", new[] { sender, e });
			}
			_ListServerFree.Invoke(this, new[] { sender, e });
		}

		private void GetTypeInfo(object sender, GetTypeInfoEventArgs e)
		{
			if (_GetTypeInfo == null)
			{
				_GetTypeInfo = ReflectionHelper.GetMethodInfo(this, "getTypeInfo", new[] { sender, e });
			}
			_GetTypeInfo.Invoke(this, new[] { sender, e });
		}

		private void GetPropertyDescriptors(object sender, GetPropertyDescriptorsEventArgs e)
		{
			if (_GetPropertyDescriptors == null)
			{
				_GetPropertyDescriptors = ReflectionHelper.GetMethodInfo(this, "getPropertyDescriptors", new[] { sender, e });
			}
			_GetPropertyDescriptors.Invoke(this, new[] { sender, e });
		}

		private void GetWorkerThreadRowInfo(object sender, GetWorkerThreadRowInfoEventArgs e)
		{
			if (_GetWorkerThreadRowInfo == null)
			{
				_GetWorkerThreadRowInfo = ReflectionHelper.GetMethodInfo(this, "getWorkerRowInfo", new[] { sender, e });
			}
			_GetWorkerThreadRowInfo.Invoke(this, new[] { sender, e });
		}

		private void GetUIThreadRow(object sender, GetUIThreadRowEventArgs e)
		{
			if (_GetUIThreadRow == null)
			{
				_GetUIThreadRow = ReflectionHelper.GetMethodInfo(this, "getUIRow", new[] { sender, e });
			}
			_GetUIThreadRow.Invoke(this, new[] { sender, e });
		}

		public void Refresh()
		{
			// There is nothing to refresh in design mode, before GetList has built a runtime
			// proxy, or after Dispose, so the call does nothing then.
			if (_AsyncListServer == null)
			{
				return;
			}

			_AsyncListServer.Refresh(new DictionaryEntry[0]);
		}

		protected override void Dispose(bool disposing)
		{
			// Marking the object disposed and clearing _List first makes later GetList calls throw
			// ObjectDisposedException instead of returning the old list.
			_IsDisposed = true;
			_List = null;
			_DTWrapper = null;
			if (_AsyncListServer != null)
			{
				_AsyncListServer.Dispose();
				_AsyncListServer = null;
			}
			base.Dispose(disposing);
		}

		private void OnCollectionSourceCreated(BacchusXPServerCollectionSource collectionSource)
		{
			if (CollectionSourceCreated != null)
			{
				CollectionSourceCreated(this, new CollectionSourceCreatedEventArgs(collectionSource));
			}
		}

		public Session Session { get; set; }

		/// <summary>
		/// Of the provider members, only Session is supplied; reading ObjectLayer or DataLayer
		/// always throws NotSupportedException.
		/// </summary>
		public IObjectLayer ObjectLayer
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public IDataLayer DataLayer
		{
			get
			{
				throw new NotSupportedException();
			}
		}
	}

	public sealed class CollectionSourceCreatedEventArgs : EventArgs
	{
		public CollectionSourceCreatedEventArgs(BacchusXPServerCollectionSource collectionSource)
		{
			CollectionSource = collectionSource;
		}

		public BacchusXPServerCollectionSource CollectionSource { get; private set; }
	}
}
