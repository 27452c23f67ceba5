using System;
using System.Linq;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// The commands a restricted licence type allows. A Secondary session keeps only the secondary
	/// allowances, a User, Users or ConcurrentUsers session only the business allowances; other
	/// licence types keep every command. The allowance lists of the product are not in the repo,
	/// so both are empty here: a restricted licence type is allowed no command.
	/// </summary>
	public static class LicenceRestrictions
	{
		public static readonly SecurableCommandID[] SecondaryLicencePermissions = new SecurableCommandID[0];

		public static readonly SecurableCommandID[] BusinessLicencePermissions = new SecurableCommandID[0];

		public static SecurableCommandID[] FilterSecurableCommands(SecurableCommandID[] commands, CountableKeyType keyType)
		{
			switch (keyType)
			{
				case CountableKeyType.Secondary:
					return commands.Intersect(SecondaryLicencePermissions).ToArray();
				case CountableKeyType.User:
				case CountableKeyType.Users:
				case CountableKeyType.ConcurrentUsers:
					return commands.Intersect(BusinessLicencePermissions).ToArray();
				default:
					return commands;
			}
		}
	}
}
