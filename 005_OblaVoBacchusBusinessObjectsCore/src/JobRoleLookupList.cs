using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	/// <summary>
	/// This is a list of lightweight ROJobRole business objects that are used for 
	/// Primarily for lookup lists to the database. It is not inheritted from ManagedListBase
	/// because unlike ManagedLists, is not displayed in a hierarchical grid.
	/// </summary>
	[Serializable]
	[Subscribe("JobRole")]
	[Register("___ALL_EVENTS___")]
	[ReferenceList(null, SecurableCommandID.NA, FieldDataSubType.Id)]
	public class JobRoleLookupList : BacchusReadOnlyListBase<JobRoleLookupList, ROJobRole>
	{
		/// <summary>
		/// Subscribes on creation so JobRole events keep the list in sync.
		/// </summary>
		private JobRoleLookupList()
		{
			RegisterAndSubscribe();
		}

		/// <summary>
		/// Turns each row of SelectJobRoles into a read-only job role.
		/// </summary>
		protected override ROJobRole PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROJobRole.GetROJobRole(reader, textBased);
		}

		protected override string FetchSprocName
		{
			get { return "SelectJobRoles"; }
		}

		#region Factory Methods

		public static JobRoleLookupList GetROJobRoleList()
		{
			// Fetches with null criteria, so the whole SelectJobRoles result is loaded.
			return DataPortal.Fetch<JobRoleLookupList>(null);
		}
		#endregion

	}
}
