using System;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// A feature key of a licence pack: allowed or not. Only LicencePack sets IsAllowed, from a
	/// verified licence file.
	/// </summary>
	public class BooleanKey {
		public BooleanKeyType Type { get; set; }

		public bool IsAllowed { get; internal set; }

		/// <summary>
		/// The feature's name as shown to users.
		/// </summary>
		public string DisplayName {
			get { return this.Type.ToString(); }
		}
	}
}
