/*
 * Creates client sessions. Each one gets its own SecureClientObjectLayer, over a single data layer
 * that all of them share and that is created on first use.
 */
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace OblaVo.Bacchus.Xpo.Common
{
	internal static class XpoSessionHelper
	{
		/// <summary>
		/// A null dictionary is passed on unchanged to SecureClientObjectLayer.
		/// </summary>
		public static XpoClientSession CreateSession(XPDictionary dictionary = null)
		{
			return new XpoClientSession(new SecureClientObjectLayer(DefaultDataLayer, dictionary));
		}
		
		
		/// <summary>
		/// Null until DefaultDataLayer is first read, then reused for every later session.
		/// </summary>
		private static SecureClientDataLayer mDefaultDataLayer = null;
		
		private static SecureClientDataLayer DefaultDataLayer 
		{
			get { return mDefaultDataLayer ?? (mDefaultDataLayer = new SecureClientDataLayer("XpoDataService")); }
		}
	}
}
