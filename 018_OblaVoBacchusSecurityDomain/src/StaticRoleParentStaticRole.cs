/*
 * Maps the xContainedStaticRole table. Its composite key of parent and contained role makes each
 * row one containment edge between two static roles.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.Security.Domain
{
	/// <summary>
	/// These association names must match StaticRole's collection attributes.
	/// </summary>
	public struct StaticRoleParentStaticRoleKey   
	{
		[Association("StaticRoleToParent")]
		[Persistent("ParentStaticRoleID")]
		public StaticRole ParentStaticRole;

		[Persistent("ContainedStaticRoleID"), Association("StaticRoleToChild")]
		public StaticRole StaticRole;

	}

	[Persistent("xContainedStaticRole")]
	public class StaticRoleParentStaticRole : XPLiteObject
	{
		[Persistent, Key]
		public StaticRoleParentStaticRoleKey Key;
		public StaticRoleParentStaticRole(Session session) : base(session) { }
	}
}
