/*
 * Client object layer contract that joins XPO's object-layer, dictionary, data-layer and
 * command-channel interfaces with the permission-request contract. It adds two events whose
 * arguments carry load-query data, one before loading and one after.
 */
using System;
using System.ServiceModel;
using DevExpress.Xpo.DB;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	public interface ISecureClientObjectLayer : IObjectLayer, IObjectLayerProvider, DevExpress.Xpo.Metadata.Helpers.IXPDictionaryProvider, IObjectLayerEx, IDataLayerProvider, IXpoClientSessionPermissionsRequest, ICommandChannel
	{
		event EventHandler<BeforeLoadQueryEventArgs> BeforeLoad;
		event EventHandler<AfterLoadQueryEventArgs> AfterLoad;
	}
}
