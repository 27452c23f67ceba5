/*
 * Declares a string-keyed object cache reachable through remoting, offering contains, add, replace
 * and fetch, plus remoting lifetime members gated by Infrastructure permission.
 */
using System;
using System.Security.Permissions;
namespace OblaVo.Bacchus.BusinessObjects.Security {
	/// <summary>
	/// General remotable cache interface.
	/// </summary>
	public interface IGeneralCacheServer{

		bool Contains(string key);
		
		void Add(string key, object val);
		
		void Replace(string key, object val);
		
		object GetVal(string key);
		[SecurityPermission(SecurityAction.LinkDemand, Infrastructure=true)]
		object GetLifetimeService();
		[SecurityPermission(SecurityAction.LinkDemand, Infrastructure=true)]
		System.Runtime.Remoting.ObjRef CreateObjRef(Type requestedType);
	}
}
