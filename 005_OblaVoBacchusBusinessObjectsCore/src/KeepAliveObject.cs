using System;
using Csla;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public sealed class KeepAliveObject : BacchusReadOnlyBase<KeepAliveObject>
	{
		/// <summary>
		/// True when the session returns an object, i.e. the fetch completed.
		/// </summary>
		internal static bool DoKeepAlive()
		{
			//This will see the session, this user, who will call the ASS on our behalf
			return Session.Instance().GetObject(
				new DefaultCriteria(-1, typeof (KeepAliveObject)))!=null;
		}

		/// <summary>
		/// Criteria are ignored; the current user's session ID and client type are what the server
		/// acts on.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			//Call the service, using the application. The server will recieve
			//the calling user, and resolve all that stuff. This will end up calling the
			//user directory, for AD based users, if they're not idle.

			ApplicationServerClientProxy.DefaultInstance().
                    KeepSessionAlive(IdentityUtils.GetCurrentUserSessionID(), IdentityUtils.GetCurrentUserClientType());
		}
	}
}
