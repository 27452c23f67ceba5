/*
 * Declares a remotable contract for reading culture-specific labels, display paths and
 * customisation tables. Each lookup is keyed by either a session ID or, in the NoSession variants,
 * a connection ID, and cached data is cleared per connection string and culture.
 */
using System;
using System.Collections;
using System.Security.Permissions;

namespace OblaVo.Bacchus.BusinessObjects.Security {
	public interface ICustomizationServer{ 
		string GetLabel(string sessionID, string path, string culture, bool isMetadataPath);

		string GetLabelNoSession(string connectionID, string path, string culture, bool isMetadataPath);

		string GetDisplayPath(string sessionID, string path, string culture);

		void ClearCache(string connectionString, string culture);

		Hashtable GetCustomisations(string sessionID, string culture);

		Hashtable GetCustomisationsNoSession (string connectionID, string culture);
        /// <summary>
        /// These match the remoting members of MarshalByRefObject and require Infrastructure
        /// permission from the caller.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure=true)]
		object GetLifetimeService();
        [SecurityPermission(SecurityAction.LinkDemand, Infrastructure=true)]
		System.Runtime.Remoting.ObjRef CreateObjRef(Type requestedType);
	}

}
