/*
 * Persists a static role that can map to an Active Directory group. It holds its user assignments
 * and permissions, plus link rows for both directions of role containment. Each collection's
 * association name must match the paired key field in the link struct.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Domain
{
	public class StaticRole : XPLiteObject
	{
		public StaticRole(Session session) : base(session) { }

		[Key]
		public int ID { get; set; }

		public string MapsToADGroup { get; set; }

		[Association("UserToStaticRole")]
		public XPCollection<UserStaticRole> UserAccounts { get { return GetCollection<UserStaticRole>("UserAccounts"); } }

		[Association]
		public XPCollection<Permission> Permissions { get { return GetCollection<Permission>("Permissions"); } }


		/// <summary>
		/// Pairs with the key's ParentStaticRole field, so these are rows where this role is the
		/// parent.
		/// </summary>
		[Association("StaticRoleToParent")]
		public XPCollection<StaticRoleParentStaticRole> ChildStaticRoles
		{
			get { return GetCollection<StaticRoleParentStaticRole>("ChildStaticRoles"); }
		}

		/// <summary>
		/// Rows where this role is the contained one.
		/// </summary>
		[Association("StaticRoleToChild")]
		public XPCollection<StaticRoleParentStaticRole> ParentStaticRoles
		{
			get { return GetCollection<StaticRoleParentStaticRole>("ParentStaticRoles"); }
		}
	}
}
