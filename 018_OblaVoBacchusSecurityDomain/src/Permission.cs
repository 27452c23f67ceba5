/*
 * Maps a persistent permission row that ties one command ID and condition text to a static role, a
 * dynamic role and a user account through separate references.
 */
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Domain
{
	public class Permission : XPLiteObject
	{
		public Permission(Session session) : base(session) { }

		/// <summary>
		/// Key(true) makes XPO generate the ID on save.
		/// </summary>
		[Key(true)]
		public int ID { get; set; }

		/// <summary>
		/// The property name differs from the stored column, so renaming must keep this mapping.
		/// </summary>
		[Persistent("ObjectFunctionID")]
		public SecurableCommandID CommandID { get; set; }

		[Persistent("StateDef")]
		public string Condition { get; set; }

		[Persistent("AppliesToStaticRoleID"), Association]
		public StaticRole StaticRole { get; set; }

		[Persistent("AppliesToDynamicRoleID"), Association]
		public DynamicRole DynamicRole { get; set; }

		[Persistent("AppliesToPersonID"), Association]
		public UserAccount UserAccount { get; set; }
	}
}
