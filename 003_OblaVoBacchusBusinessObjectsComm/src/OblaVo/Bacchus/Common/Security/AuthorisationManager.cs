using OblaVo.Utilities;
using OblaVo.Bacchus.Security.Common;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Security;
using System.Security.Principal;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
namespace OblaVo.Bacchus.Common.Security
{
	/// <summary>
	/// Implements an authorisation manager responsible for determining commands that
	/// cna be executed by the user.
	/// </summary>
	public sealed class AuthorisationManager : IAuthorisationManager
	{
        private SecurableCommandID[] mStaticSecurity;
        private bool mIncidentsIsLicenced;

		private bool mHaveCheckedLicense = false;
		/// <summary>
		/// Default AuthorisationManager - private default constructor and no other constructors
		/// enforces the singleton pattern.
		/// </summary>
		private AuthorisationManager()
		{}
		
		public bool IsIncidentsLicenced
		{
			get
			{
				if (!mHaveCheckedLicense)
				{
                    
					// The licence is read once per process and cached, so a licence change is not
					// seen until restart.
					mIncidentsIsLicenced = LicenceDisplayInfo.GetLicenceDisplayInfo().IsFeatureEnabled(BooleanKeyType.IncidentsModule);
					mHaveCheckedLicense = true;
				}

				return mIncidentsIsLicenced;
			}
		}

		public bool IsLicensed(int moduleID)
        {
            // Only Incidents, Dister and Funder depend on the incidents licence; every other
            // module ID is always reported as licensed.
            return !(moduleID == (int)CommonTypes.ModuleID.Incidents
                || moduleID == (int)CommonTypes.ModuleID.Dister
                || moduleID == (int)CommonTypes.ModuleID.Funder) || IsIncidentsLicenced;
        }

	    /// <summary>
	    /// This method determines whether the currently logged user can execute
	    /// the Command corresponding to the provided SecurableCommandID.
	    /// </summary>
	    /// <param name="cmdID">The SecurableCommandID.SecurableCommandIDEnum corresponding to the
	    /// command to query on.</param>
	    /// <returns></returns>
	    public bool IsAllowed(SecurableCommandID cmdID)
	    {
	        //Get the currently logged BacchusIdentity object. noone will ever be able to login
	        //into the system without having one otherwise they do not enter the system

	        if (!(Thread.CurrentPrincipal.Identity is BacchusIdentity))
	            return false; // This should never happen as we don't ever log in with another identity

	        // The check above guarantees the identity is a BacchusIdentity, so this cast cannot
	        // yield null.
	        BacchusIdentity currentUser = Thread.CurrentPrincipal.Identity as BacchusIdentity;

	        //if the command requested is zero-permission (a.k.a. "Allow") then do not bother
	        //and return true.
	        if (cmdID == SecurableCommandID.Allow)
	            return true;

	        //if the mStaticSecurity variable (the command list from the currently logged
	        //user has not yet been created then create it now.
	        if (mStaticSecurity == null)
	            Refresh();


	        // This is a linear scan; the list is loaded once and reused until Refresh is called
	        // again, so permission changes need an explicit Refresh.
	        foreach (SecurableCommandID id in mStaticSecurity)
	        {
	            if (id == cmdID) // Check if this command is in the list.
	                return true;
	        }
	        // Check that the current user has a id record against cmdID - wud be more efficient as a sorted list

	        //at this point, the command has not been found in the list. Returning false
	        return false;
	    }

	    /// <summary>
	    /// Allow passes at once; otherwise the user's own permissions are checked first, then any
	    /// command the object itself grants.
	    /// </summary>
	    public bool IsAllowed(SecurableCommandID cmdID, ISecurable objToQuery)
	    {
	        if (cmdID == SecurableCommandID.Allow)
	            return true;
	        if (IsAllowed(cmdID))
	            return true;
	        if (objToQuery != null && objToQuery.HasSecurableCommand(cmdID))
	            return true;
	        return false;
	    }

		/// <summary>
		/// Updates the list of commands the currently logged user has access to.
		/// This list is used by the IsAllowed to determine whether the user can execute a command.
		/// </summary>
		public void Refresh()
		{
            // The cast throws InvalidCastException if the current identity is not a
            // BacchusIdentity, unlike IsAllowed, which returns false.
            BacchusIdentity currentUserToken = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            mStaticSecurity = OblaVo.Bacchus.BusinessObjects.Common.SecurityInfoCollection.GetNISPermissions().ToArray(typeof(SecurableCommandID)) as SecurableCommandID[];
		}

		/// <summary>
		/// The single shared instance, so every caller sees the same cached permissions and licence
		/// flag.
		/// </summary>
		public static readonly AuthorisationManager Instance = new AuthorisationManager();
	}
}
