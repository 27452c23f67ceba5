/*
 * Grants a command on an object in three steps. SecurableCommandID.None is always allowed;
 * otherwise the global AuthorisationManager is asked about the command alone, and the per-object
 * cache is checked for objID only when it refuses.
 */
namespace OblaVo.Bacchus.Xpo.Common.Security
{
	using OblaVo.Bacchus.BusinessObjects.XPO.Common;
	using OblaVo.Bacchus.Common.Security;
	using OblaVo.Bacchus.Security.Common;

	public sealed class XpoAuthorisationManager : IXpoAuthorisationManager
	{
		private ISecurityCache mSecurityCache;

		public XpoAuthorisationManager()
		{
			mSecurityCache = new SecurityCache();
		}

		public XpoAuthorisationManager(ISecurityCache securityCache)
		{
			mSecurityCache = securityCache;
		}

		public bool IsAllowed(SecurableCommandID cmdID, int objID)
		{
			if (cmdID == SecurableCommandID.None)
			{
				return true;
			}

			if (AuthorisationManager.Instance.IsAllowed(cmdID))
			{
				return true;
			}

			return mSecurityCache.HasPermission(objID, cmdID);
		}

		public ISecurityCache SecurityCache { get { return mSecurityCache; } }
	}
}
