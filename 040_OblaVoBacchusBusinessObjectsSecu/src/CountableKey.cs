using System;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// A counted key of a licence pack, e.g. 25 WorkGroupUsers. Only LicencePack sets it, from a
	/// verified licence file.
	/// </summary>
	public class CountableKey {
		public CountableKeyType Type { get; internal set; }

		public int Quantity { get; internal set; }

		/// <summary>
		/// The licence type's name as shown to users; a type without its own text shows its name.
		/// </summary>
		public static string GetDisplayName(CountableKeyType type) {
			switch (type) {
				case CountableKeyType.WorkGroupUsers:
					return LicenceStrings.SWorkGroupUsersLicenceDisplayName;
				case CountableKeyType.Viewers:
					return LicenceStrings.SViewersLicenceDisplayName;
				case CountableKeyType.EnterpriseViewers:
					return LicenceStrings.SEnterpriseViewersLicenceDisplayName;
				case CountableKeyType.Administrator:
					return LicenceStrings.SAdministratorLicenceDisplayName;
				default:
					return type.ToString();
			}
		}
	}
}
