/*
 * Serializable holder pairing a licence type's display name with its quantity as text, filled by
 * LicenceDisplayInfo's fetch for display.
 */
namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	using System;
	
	[Serializable()]
	public class LicenceCounter
	{
		private string mLicenceType = string.Empty;
		private string mLicenceCount = string.Empty;
		
		public LicenceCounter()
		{}
		
		public string Type
		{
			get { return mLicenceType; }
			set { mLicenceType = value; }
		}
		
		public string Count
		{
			get { return mLicenceCount; }
			set { mLicenceCount = value; }
		}
		
	}
}
