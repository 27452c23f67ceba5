using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using Xunit;

namespace Garnoro.BusinessObjects.XPO.Security.Tests
{
	public class XpoPermissionProviderTests
	{
		private readonly IDataLayer db = new SimpleDataLayer(new InMemoryDataStore());
		private readonly int userWithoutRoles;

		public XpoPermissionProviderTests()
		{
			using (var uow = new UnitOfWork(db))
			{
				var ann = new Person(uow) { FullName = "Ann" };
				new Case(uow) { Title = "A", StatusID = 1, OwnerPerson = ann, CreatedByPerson = ann };
				var admins = new StaticRole(uow) { Name = "Admins" };
				// Commit so admins.ID is assigned before the permission names it.
				uow.CommitChanges();
				// This grant belongs to Admins, and Ann is not a member.
				new Permission(uow) { ObjectFunctionID = (int)SecurableCommandID.View_Incidents, RoleType = 3, AppliesToStaticRoleID = admins.ID };
				uow.CommitChanges();
				userWithoutRoles = ann.ID;
			}
		}

		[Fact]
		public void CommandOnlyLoading_UserWithoutStaticRoles_GetsNoOtherRolesGrants()
		{
			// With the third argument true, a user with no static roles must not pick up the
			// Admins grant, and the criteria match no case.
			var permissions = new XpoPermissionProvider(SecurableCommandID.View_Incidents, userWithoutRoles, true);
			var provider = new CaseSecurityProvider(db, permissions, new CaseLookup(db));

			Assert.Empty(permissions.StaticPermissions);
			using (var session = new Session(db))
				Assert.Empty(new XPCollection<Case>(session, provider.Criteria).Select(c => c.Title));
		}
	}
}
