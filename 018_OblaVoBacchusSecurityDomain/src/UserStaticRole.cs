/*
 * Maps xPersonStaticRole as a many-to-many link between user accounts and static roles, keyed by
 * the pair so each row is one assignment.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
	public struct UserStaticRoleKey   
	{
		[Association("StaticRoleToUser")]
		[Persistent("PersonID")]
		public UserAccount UserAccount;

		/// <summary>
		/// Pairs with StaticRole.UserAccounts.
		/// </summary>
		[Persistent("StaticRoleID"), Association("UserToStaticRole")]
		public StaticRole StaticRole;

	}
	
	[Persistent("xPersonStaticRole")]
	public class UserStaticRole : XPLiteObject
	{
		[Key, Persistent]
		public UserStaticRoleKey Key;
		public UserStaticRole(Session session) : base(session) { }
	}
}
