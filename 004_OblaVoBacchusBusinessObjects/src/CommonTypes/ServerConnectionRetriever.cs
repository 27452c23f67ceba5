/*
 * Caches connection details per ID in the CSLA client context under a key such as
 * "Connection:abc", asking the application server only when no entry exists. A null answer is
 * stored as null, so the next call fetches it again.
 */
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class ServerConnectionRetriever
	{
	    private const string ConnectionKey = "Connection";
		
		public static ServicedConnectionInfo GetConnection(string connectionID)
		{
            string contextKey = string.Format("{0}:{1}", ConnectionKey, connectionID);
            object obj = ApplicationContext.ClientContext[contextKey];
            if (obj == null)
            {
                obj = ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionID);
                ApplicationContext.ClientContext[contextKey] = obj;

            }
		    return (ServicedConnectionInfo) obj;
		}
	}
}
