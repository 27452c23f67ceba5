/*
 * Stub collection that carries dynamic-security entries inside a load reply, so they travel with
 * the object results. SecureClientObjectLayer picks it out by its type.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Xpo.Common
{
	[System.Serializable]
	public sealed class XpoDynamicSecurityCollection : XPObjectStubCollection
	{
		public XpoDynamicSecurityCollection()
		{
		}

		public XpoDynamicSecurityCollection(DynamicSecurityInfo[] securityInfo)
		{
			DynamicSecurity = securityInfo;
		}

		public DynamicSecurityInfo[] DynamicSecurity { get; set; }
	}
}
