/*
 * Client session contract that joins XPO's session, object-layer, dictionary and data-layer
 * providers with permission requests and the client command channel. It adds a settable security
 * cache and an event for dynamic security changes.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface IXpoClientSession : ISessionProvider, IObjectLayerProvider, DevExpress.Xpo.Metadata.Helpers.IXPDictionaryProvider, DevExpress.Xpo.Helpers.IDataLayerProvider, IXpoClientSessionPermissionsRequest, IXpoClientCommandChannel
	{
		event EventHandler<DynamicSecurityCalculatedEventArgs> DynamicSecurityChanged;
		ISecurityCache SecurityCache { get; set; }
	}
}
