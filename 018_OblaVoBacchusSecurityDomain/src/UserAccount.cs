/*
 * Maps the Person table to a user account with status flags, a department ID, a directory alias,
 * static-role link rows and direct permissions.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Domain
{
	[Persistent("Person")]
	public class UserAccount : XPLiteObject
	{
		public UserAccount(Session session) : base(session) { }

		[Key]
		public int ID { get; set; }

		public bool IsUser { get; set; }

		public bool IsDeleted { get; set; }

		public bool IsLockedOut { get; set; }

		public int DepartmentID { get; set; }

		public string ActiveDirectoryAlias { get; set; }

		/// <summary>
		/// Pairs with UserStaticRoleKey.UserAccount, so these are this user's assignment rows.
		/// </summary>
		[Association("StaticRoleToUser")]
		public XPCollection<UserStaticRole> StaticRoles { get { return GetCollection<UserStaticRole>("StaticRoles"); } }

		[Association]
		public XPCollection<Permission> Permissions { get { return GetCollection<Permission>("Permissions"); } }
	}
}
