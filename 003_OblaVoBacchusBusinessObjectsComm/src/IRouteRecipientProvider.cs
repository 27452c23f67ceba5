/*
 * Supplies SprocName and a dictionary of named parameter values to go with it.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IRouteRecipientProvider 
	{
		Dictionary<string, object> Parameters{get;}
		string SprocName{get;}
	}
}
