/*
 * XPO session for the client side, built over an ISecureClientObjectLayer and exposing that
 * layer's permission queries and command channel. It raises DynamicSecurityChanged when
 * SecureClientObjectLayer.LoadObjects finds security data in a load reply. It raises Disposing
 * before its base disposal runs. Callers outside this assembly get instances from CreateSession,
 * which delegates to XpoSessionHelper.
 */
#region Using directives

using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using OblaVo.Bacchus.Security.Common;

using XpoSessionProvider = DevExpress.Xpo.Helpers.ISessionProvider;
using IObjectLayerProvider = DevExpress.Xpo.Helpers.IObjectLayerProvider;
using XPDictionaryProvider = DevExpress.Xpo.Metadata.Helpers.IXPDictionaryProvider;

using IDataLayerProvider = DevExpress.Xpo.Helpers.IDataLayerProvider;
using ICommandChannel = DevExpress.Xpo.Helpers.ICommandChannel;
using XPDataView = DevExpress.Xpo.DB.SelectStatementResult;
using XPDataViewRow = DevExpress.Xpo.DB.SelectStatementResultRow;
using AsyncLoadObjectsCallback = DevExpress.Xpo.Helpers.AsyncLoadObjectsCallback;
using ObjectIdsQuery = DevExpress.Xpo.ObjectsQuery;
using SortingCollection = DevExpress.Xpo.SortingCollection;

#endregion Using directives

namespace OblaVo.Bacchus.Xpo.Common
{
	public class XpoClientSession : Session, IXpoClientSession
	{
		/// <summary>
		/// Internal, so code in other assemblies must use CreateSession, which supplies the shared
		/// secure data layer.
		/// </summary>
		internal XpoClientSession(ISecureClientObjectLayer layer, params IDisposable[] disposeOnDisconnect)
			: base(layer, disposeOnDisconnect)
		{
		}

		public static XpoClientSession CreateSession(XPDictionary dictionary = null)
		{
			return XpoSessionHelper.CreateSession(dictionary);
		}

		public SecurableCommandID[] GetStaticPermissions()
		{
			// Casts the layer to IXpoClientSessionPermissionsRequest; a layer that does not
			// implement it makes this throw InvalidCastException.
			return ((IXpoClientSessionPermissionsRequest) ObjectLayer).GetStaticPermissions();
		}

		public DynamicSecurityInfo[] GetObjectPermissions(SecurableObjectType securableType, int[] objectIds)
		{
			return ObjectLayer.GetObjectPermissions(securableType, objectIds); ;
		}

		/// <summary>
		/// Called from SecureClientObjectLayer.LoadObjects on the loading thread; with no
		/// subscribers the security data is dropped.
		/// </summary>
		internal void OnDynamicSecurityChanged(IEnumerable<IDynamicSecurityInfo> securityInfo)
		{
			if (DynamicSecurityChanged != null)
				DynamicSecurityChanged.Invoke(this, new DynamicSecurityCalculatedEventArgs(securityInfo));
		}

		public event EventHandler<DynamicSecurityCalculatedEventArgs> DynamicSecurityChanged;

		public object Do(string command, object args)
		{
			return ObjectLayer.Do(command, args);
		}

		public ISecurityCache SecurityCache { get; set; }

		/// <summary>
		/// Disposing is raised before base disposal, so handlers still see a live session; it is
		/// raised for both values of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			OnDisposing();
			base.Dispose(disposing);
		}

		public event EventHandler Disposing;

		/// <summary>
		/// Hides Session.ObjectLayer with the secure type; the cast throws if the session was built
		/// over a different kind of layer.
		/// </summary>
		public new ISecureClientObjectLayer ObjectLayer
		{
			get { return (ISecureClientObjectLayer)(object)base.ObjectLayer; }
		}

		private void OnDisposing()
		{
			if (Disposing != null)
				Disposing.Invoke(this, EventArgs.Empty);
		}
	}


	public sealed class DynamicSecurityCalculatedEventArgs : EventArgs
	{
		public DynamicSecurityCalculatedEventArgs(IEnumerable<IDynamicSecurityInfo> securityInfo)
		{
			SecurityInfo = securityInfo;
		}

		public IEnumerable<IDynamicSecurityInfo> SecurityInfo { get; private set; }
	}
}
