using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
using Xunit;

namespace Garnoro.BusinessObjects.XPO.Security.Tests
{
	/// <summary>A tree lookup list, like the departments and source types the modules match on.</summary>
	public class Area : BaseObject, IXpoHierarchicalNode
	{
		/// <summary>
		/// The tree is exposed through IXpoHierarchicalNode so the lookup can walk Parent and
		/// Children.
		/// </summary>
		public Area(Session session) : base(session) { }

		public string Name { get; set; }

		[Association("AreaParentChild")]
		public Area Parent { get; set; }

		[Association("AreaParentChild")]
		public XPCollection<Area> Children { get { return GetCollection<Area>("Children"); } }

		IXpoHierarchicalNode IXpoHierarchicalNode.Parent { get { return Parent; } }
		IEnumerable<IXpoHierarchicalNode> IXpoHierarchicalNode.Children { get { return Children; } }
	}

	/// <summary>A secured record shaped like an incident: owner, creator, status and area.</summary>
	public class Case : BaseObject
	{
		public Case(Session session) : base(session) { }

		public string Title { get; set; }
		public int StatusID { get; set; }
		public Area Area { get; set; }
		public Person OwnerPerson { get; set; }
		public Person CreatedByPerson { get; set; }
	}

	public class CaseLookup : XpoConditionalLookupBase
	{
		public CaseLookup(IDataLayer dataLayer) : base(dataLayer) { }

		protected override IEnumerable<IHierarchicalNode> CreateHierarchicalCollections(string listName)
		{
			// Only the "Areas" list is mapped. Any other name yields null.
			return listName == "Areas" ? MapHierarchicalCollection<Area>() : null;
		}
	}

	public class CaseTranslator : XpoConditionalTranslatorBase<CaseLookup>
	{
		public CaseTranslator(string stateDefinition, CaseLookup lookup) : base(stateDefinition, lookup) { }

		/// <summary>
		/// Matched conditions are ANDed. Null means the state definition adds no condition, as with
		/// Fay's unreadable one.
		/// </summary>
		protected override CriteriaOperator GetCriteria()
		{
			var criteria = new GroupOperator();
			int? status = GetMatchConditionID("StatusID");
			if (status.HasValue)
				criteria.Operands.Add(new BinaryOperator("StatusID", status.Value));
			int? areaId = GetMatchConditionID("AreaID");
			// A missing or unknown AreaID leaves area null, so no area condition is added.
			var area = LookupHelper.GetHierarchicalCollection("Areas").FirstOrDefault(a => a.ID == areaId);
			if (area != null)
				criteria.Operands.Add(new InOperator("Area.ID", area.GetIds()));
			return criteria.Operands.Count > 0 ? criteria : null;
		}
	}

	public sealed class CaseSecurityProvider : XpoSecurityProviderBase<Case, CaseTranslator, CaseLookup>
	{
		public CaseSecurityProvider(IDataLayer db, IPermissionProvider permissions, CaseLookup lookup) : base(db, permissions, lookup, true) { }

		protected override IEnumerable<IDynamicRoleBase<Case, CaseTranslator>> GetDynamicRoles()
		{
			// The owner role also matches deputised owners. The creator role matches the current
			// user only.
			return new List<IDynamicRoleBase<Case, CaseTranslator>> { new OwnerRole(), new CreatorRole() };
		}

		private sealed class OwnerRole : XpoDynamicDeputyRoleBase<Case, CaseTranslator>
		{
			public OwnerRole() : base(DynamicRoleEnum.OwnerRole, SecurableCommandID.Own_Incident) { }

			public override Expression<Func<Case, bool>> GetCriteriaExpression(Session session)
			{
				// For Cat this is Cat herself and Ann, whose deputyship is active. Bob's has
				// ended, so Cat sees A and C but not B.
				return c => DeputisedUserIds.Contains(c.OwnerPerson.ID);
			}
		}

		private sealed class CreatorRole : XpoDynamicRoleBase<Case, CaseTranslator>
		{
			public CreatorRole() : base(DynamicRoleEnum.CreatorRole) { }

			public override Expression<Func<Case, bool>> GetCriteriaExpression(Session session)
			{
				// Bob created both A and B, but the creator grant is narrowed to StatusID 2, so he
				// sees only B. Ann owns A and created C, so she sees AC.
				return c => c.CreatedByPerson.ID == CurrentUserID;
			}
		}
	}

	public class RowSecurityTests
	{
		/// <summary>
		/// These are the RoleType values stored on Permission rows.
		/// </summary>
		private const int Static = 3, Dynamic = 1;
		private readonly IDataLayer db = new SimpleDataLayer(new InMemoryDataStore());
		private readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public RowSecurityTests()
		{
			using (var uow = new UnitOfWork(db))
			{
				var people = "Ann Bob Cat Dan Eve Fay".Split(' ').ToDictionary(n => n, n => new Person(uow) { FullName = n });
				var quality = new Area(uow) { Name = "Quality" };
				var labs = new Area(uow) { Name = "Labs", Parent = quality };
				new Case(uow) { Title = "A", StatusID = 1, Area = labs, OwnerPerson = people["Ann"], CreatedByPerson = people["Bob"] };
				new Case(uow) { Title = "B", StatusID = 2, Area = new Area(uow) { Name = "Sales" }, OwnerPerson = people["Bob"], CreatedByPerson = people["Bob"] };
				new Case(uow) { Title = "C", StatusID = 2, Area = quality, OwnerPerson = people["Cat"], CreatedByPerson = people["Ann"] };
				var auditors = new StaticRole(uow) { Name = "Auditors" };
				var readers = new StaticRole(uow) { Name = "Quality readers" };
				var admins = new StaticRole(uow) { Name = "Admins" };
				var broken = new StaticRole(uow) { Name = "Broken" };
				new PersonStaticRole(uow) { Person = people["Dan"], StaticRole = auditors };
				new PersonStaticRole(uow) { Person = people["Eve"], StaticRole = admins };
				new PersonStaticRole(uow) { Person = people["Fay"], StaticRole = broken };
				// Commit first so IDs are assigned before they go into ids and the role member
				// key.
				uow.CommitChanges();
				foreach (var p in people) ids[p.Key] = p.Value.ID;

				// Auditors sit inside Quality readers, whose permission is limited to the Quality area tree.
				new XpoStaticRoleMember(uow) { Key = new StaticRoleMemberKey { ParentStaticRoleID = readers.ID, ContainedStaticRoleID = auditors.ID } };
				// Dan is in Auditors only, yet sees A (Labs) and C (Quality) through this grant on
				// the parent role.
				Grant(uow, Static, staticRole: readers.ID, stateDef: State("AreaID", quality.ID));
				// An admin grant with no state definition leaves Eve unfiltered: ABC, with null
				// criteria.
				Grant(uow, Static, staticRole: admins.ID);
				// This XML is unterminated. Fay still sees all three cases.
				Grant(uow, Static, staticRole: broken.ID, stateDef: "<DynamicStateDefinition><MatchConditions>");
				Grant(uow, Dynamic, dynamicRole: DynamicRoleEnum.OwnerRole);
				Grant(uow, Dynamic, dynamicRole: DynamicRoleEnum.CreatorRole, stateDef: State("StatusID", 2));
				// Cat deputises for Ann as owner now; her deputyship for Bob is over.
				new Deputy(uow) { ID = 1, DeputorID = ids["Ann"], DeputeeID = ids["Cat"], SecurableCommandID = (int)SecurableCommandID.Own_Incident, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddDays(1) };
				// This window ended a day ago, so it grants nothing.
				new Deputy(uow) { ID = 2, DeputorID = ids["Bob"], DeputeeID = ids["Cat"], SecurableCommandID = (int)SecurableCommandID.Own_Incident, StartDate = DateTime.Now.AddDays(-9), EndDate = DateTime.Now.AddDays(-1) };
				uow.CommitChanges();
			}
		}

		/// <summary>
		/// Every grant is for View_Incidents. A null stateDef grants without conditions.
		/// </summary>
		private static void Grant(Session session, int roleType, int? staticRole = null, DynamicRoleEnum? dynamicRole = null, string stateDef = null)
		{
			new Permission(session) { ObjectFunctionID = (int)SecurableCommandID.View_Incidents, RoleType = roleType, AppliesToStaticRoleID = staticRole, AppliesToDynamicRoleID = (int?)dynamicRole, StateDef = stateDef };
		}

		/// <summary>
		/// Builds one int match condition. For example, State("StatusID", 2) lets the translator
		/// find 2 under StatusID.
		/// </summary>
		private static string State(string property, int value)
		{
			return "<DynamicStateDefinition><MatchConditions><MatchCondition><PropertyName>" + property + "</PropertyName><MatchValue>" + value
				+ "</MatchValue><ValueType>int</ValueType></MatchCondition></MatchConditions></DynamicStateDefinition>";
		}

		private string Visible(string user, SecurableCommandID command = SecurableCommandID.View_Incidents)
		{
			// Each call builds a fresh provider for the user. Sorted titles are concatenated, so
			// "AC" means cases A and C.
			var provider = new CaseSecurityProvider(db, new XpoPermissionProvider(command, ids[user]), new CaseLookup(db));
			using (var session = new Session(db))
				return string.Concat(new XPCollection<Case>(session, provider.Criteria).Select(c => c.Title).OrderBy(t => t));
		}

		[Fact]
		public void StaticRole_GrantsThroughParentRoleAndAreaSubtree_UnconditionalGrantsAll()
		{
			Assert.Equal("AC", Visible("Dan"));
			Assert.Equal("ABC", Visible("Eve"));
		}

		[Fact]
		public void UnconditionalStaticRole_LeavesNoDynamicRoles_AndTheDataLayerCanStillChange()
		{
			var provider = new CaseSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.View_Incidents, ids["Eve"]), new CaseLookup(db));
			var other = new SimpleDataLayer(new InMemoryDataStore());
			// Swapping the layer must not rebuild anything; for Eve the criteria stay null,
			// meaning no row filter.
			provider.UpdateDataLayer(other);
			Assert.Same(other, provider.DataLayer);
			Assert.Null(provider.Criteria);
		}

		[Fact]
		public void DynamicRoles_OwnerAndCreatorMatchTheUser_StateDefinitionNarrowsTheCreator()
		{
			Assert.Equal("B", Visible("Bob"));
			Assert.Equal("AC", Visible("Ann"));
		}

		[Fact]
		public void Deputy_SeesWhatTheActiveDeputorOwns()
		{
			Assert.Equal("AC", Visible("Cat"));
		}

		[Fact]
		public void FaultPaths_NoPermissionSeesNothing_UnreadableStateDefinitionDropsTheCondition()
		{
			// No Permission row names Capa, so nothing is visible.
			Assert.Equal("", Visible("Bob", SecurableCommandID.Capa));
			Assert.Equal("ABC", Visible("Fay"));
		}
	}
}
