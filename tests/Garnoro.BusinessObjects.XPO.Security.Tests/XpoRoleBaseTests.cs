using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using Xunit;

namespace Garnoro.BusinessObjects.XPO.Security.Tests
{
	public class XpoRoleBaseTests
	{
		[Fact]
		public void DynamicRole_StateDefinitionWithoutConditions_KeepsTheRolesOwnCriteria()
		{
			IDataLayer db = new SimpleDataLayer(new InMemoryDataStore());
			int bob;
			using (var uow = new UnitOfWork(db))
			{
				var ann = new Person(uow) { FullName = "Ann" };
				var creator = new Person(uow) { FullName = "Bob" };
				new Case(uow) { Title = "A", StatusID = 1, OwnerPerson = ann, CreatedByPerson = creator };
				new Case(uow) { Title = "B", StatusID = 1, OwnerPerson = ann, CreatedByPerson = ann };
				// The ID is present but there are no conditions, so the translator returns null.
				// Only the creator match remains: Bob sees A, not B, which Ann created.
				new Permission(uow) { ObjectFunctionID = (int)SecurableCommandID.View_Incidents, RoleType = 1, AppliesToDynamicRoleID = (int)DynamicRoleEnum.CreatorRole,
					StateDef = "<DynamicStateDefinition><ID>7</ID><MatchConditions /></DynamicStateDefinition>" };
				uow.CommitChanges();
				bob = creator.ID;
			}

			var provider = new CaseSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.View_Incidents, bob), new CaseLookup(db));

			using (var session = new Session(db))
				Assert.Equal(new[] { "A" }, new XPCollection<Case>(session, provider.Criteria).Select(c => c.Title));
		}
	}
}
