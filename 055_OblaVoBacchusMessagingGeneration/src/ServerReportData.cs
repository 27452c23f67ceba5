/*
 * Adapts ReportData for server-side message generation by carrying a ConnectionInfo. Report labels
 * are resolved by asking the application server's customization service with the connection's ID
 * and culture, without a session. Both constructors pass null as the base's last argument.
 */
using System;
using System.ComponentModel;

using OblaVo.Bacchus.Common.Reporting;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Messaging.ServerInterface;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.Messaging.Generation
{

	public class ServerReportData : ReportData
	{
		private ConnectionInfo mConnectionInfo;

		public ServerReportData(ConnectionInfo connectionInfo, Type type)
			: base(type, null)
		{
			mConnectionInfo = connectionInfo;
		}

		public ServerReportData(ConnectionInfo connectionInfo, ITypedList data, bool all)
			: base(data, all, null)
		{
			mConnectionInfo = connectionInfo;
		}

		protected override string DoGetLabel(string path)
		{
			return ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer().GetLabelNoSession(mConnectionInfo.ConnectionID, path, mConnectionInfo.Culture, false);
		}

	}


}
