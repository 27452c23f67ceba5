using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security;
using OblaVo.Bacchus.Security.Common;
using Xunit;
using Entities = OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Tests
{
	public class IncidentSecurityTests
	{
		private const int Static = 3, Dynamic = 1;
		/// <summary>
		/// A fresh store per test instance, seeded by the constructor below.
		/// </summary>
		private readonly IDataLayer db = new SimpleDataLayer(new InMemoryDataStore());
		private readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public IncidentSecurityTests()
		{
			using (var uow = new UnitOfWork(db))
			{
				// Ann owns N1, which Bob created and raised. Dan owns N2, which Fay created and
				// Eve raised. Gus owns, created and raised N3.
				var p = "Ann Bob Cat Dan Eve Fay Gus Hal Ivy".Split(' ').ToDictionary(n => n, n => new Person(uow) { FullName = n });
				var quality = new Department(uow) { Name = "Quality" };
				var labs = new Department(uow) { Name = "Labs", Parent = quality };
				var audit = new IncidentSourceType(uow) { Name = "Audit" };
				// Internal audit sits under Audit, so N1 matches Hal's Audit condition through its
				// parent, besides matching on Labs.
				var n1 = Add(uow, "N1", new IncidentSourceType(uow) { Name = "Internal audit", Parent = audit }, labs, p["Ann"], p["Bob"], p["Bob"]);
				var n2 = Add(uow, "N2", new IncidentSourceType(uow) { Name = "Complaint" }, new Department(uow) { Name = "Sales" }, p["Dan"], p["Fay"], p["Eve"]);
				var n3 = Add(uow, "N3", audit, quality, p["Gus"], p["Gus"], p["Gus"]);
				var s1 = Stage(uow, "S1", n1, p["Bob"], p["Bob"]);
				Stage(uow, "S2", n1, p["Bob"], p["Bob"]);
				var s3 = Stage(uow, "S3", n2, p["Dan"], p["Dan"]);
				Stage(uow, "S4", n3, p["Gus"], p["Gus"]);
				new IncidentStageAction(uow) { IncidentStage = s1, Details = "A1", OwnerPerson = p["Cat"], CreatedByPerson = p["Bob"] };
				new IncidentStageAction(uow) { IncidentStage = s3, Details = "A3", OwnerPerson = p["Dan"], CreatedByPerson = p["Dan"] };
				uow.CommitChanges();
				foreach (var person in p) ids[person.Key] = person.Value.ID;
				// Ivy's security row on N1 is set up on its own. The fault-path test shows it
				// grants her nothing.
				new IncidentSecurity(uow) { ID = 1, PersonID = ids["Ivy"], Incident = n1 };

				// Hal reads Labs incidents or Audit-sourced ones (stages: Labs and Audit together).
				var readers = new Entities.StaticRole(uow) { Name = "Quality readers" };
				new Entities.PersonStaticRole(uow) { Person = uow.GetObjectByKey<Entities.Person>(ids["Hal"]), StaticRole = readers };
				uow.CommitChanges();
				// The same grants go under both commands: incidents are read under View_Incidents,
				// stages and actions under Capa.
				foreach (var command in new[] { SecurableCommandID.View_Incidents, SecurableCommandID.Capa })
				{
					Grant(uow, command, Static, readers.ID, null, Match("RaisedAgainstDepartmentID", labs.ID) + Match("IncidentSourceTypeID", audit.ID));
					// Grants every dynamic role whose enum value lies from CapaRaiser to
					// CapaStageActionCreator inclusive, so it depends on the enum's order.
					for (var role = DynamicRoleEnum.CapaRaiser; role <= DynamicRoleEnum.CapaStageActionCreator; role++)
						Grant(uow, command, Dynamic, null, role);
				}
				// Eve stands in for Gus as incident owner now; her standing in for Ann is over.
				Deputise(uow, 1, "Gus", "Eve", 1);
				Deputise(uow, 2, "Ann", "Eve", -1);
				uow.CommitChanges();
			}
		}

		private static Incident Add(Session s, string number, IncidentSourceType source, Department department, Person owner, Person creator, Person raiser)
		{
			return new Incident(s) { Number = number, IncidentSourceType = source, RaisedAgainstDepartment = department, OwnerPerson = owner, CreatedByPerson = creator, RaisingPerson = raiser };
		}

		private static IncidentStage Stage(Session s, string summary, Incident incident, Person owner, Person creator)
		{
			return new IncidentStage(s) { Summary = summary, Incident = incident, OwnerPerson = owner, CreatedByPerson = creator };
		}

		private static string Match(string property, int value)
		{
			return "<MatchCondition><PropertyName>" + property + "</PropertyName><MatchValue>" + value + "</MatchValue><ValueType>int</ValueType></MatchCondition>";
		}

		private static void Grant(Session s, SecurableCommandID command, int roleType, int? staticRole, DynamicRoleEnum? dynamicRole, string matches = null)
		{
			new Entities.Permission(s) { ObjectFunctionID = (int)command, RoleType = roleType, AppliesToStaticRoleID = staticRole, AppliesToDynamicRoleID = (int?)dynamicRole,
				StateDef = matches == null ? null : "<DynamicStateDefinition><MatchConditions>" + matches + "</MatchConditions></DynamicStateDefinition>" };
		}

		private void Deputise(Session s, int id, string deputor, string deputee, int endInDays)
		{
			// Under Own_Incident the deputy reaches Gus's incident N3 but not his stage S4.
			new Entities.Deputy(s) { ID = id, DeputorID = ids[deputor], DeputeeID = ids[deputee], SecurableCommandID = (int)SecurableCommandID.Own_Incident,
				StartDate = DateTime.Now.AddDays(-9), EndDate = DateTime.Now.AddDays(endInDays) };
		}

		/// <summary>
		/// Names of the visible objects, sorted and space-separated; an empty string when none are
		/// visible.
		/// </summary>
		private string Visible<T>(IXpoSecurityProvider<T> provider, Func<T, string> name) where T : OblaVo.Bacchus.Xpo.Common.IXpoBase
		{
			using (var session = new Session(db))
				return string.Join(" ", new XPCollection<T>(session, provider.Criteria).Cast<T>().Select(name).OrderBy(n => n));
		}

		private string Incidents(string user)
		{
			return Visible(new IncidentSecurityProvider(db, ids[user], new IncidentConditionalLookup(db)), i => i.Number);
		}

		private string Stages(string user)
		{
			return Visible(new IncidentStageSecurityProvider(db, ids[user], new IncidentConditionalLookup(db)), s => s.Summary);
		}

		private string Actions(string user)
		{
			return Visible(new IncidentStageActionSecurityProvider(db, ids[user], new IncidentConditionalLookup(db)), a => a.Details);
		}

		[Fact]
		public void Entities_IncidentHoldsStagesActionsAndSecurityRows_StageClosingFreesTheIncident()
		{
			using (var session = new Session(db))
			{
				var n1 = session.FindObject<Incident>(new DevExpress.Data.Filtering.BinaryOperator("Number", "N1"));
				Assert.Equal(new[] { ids["Ivy"] }, n1.IncidentSecurities.Select(s => s.PersonID));
				Assert.Equal(2, n1.StagesCount);
				var s1 = n1.IncidentStages.Single(s => s.Summary == "S1");
				Assert.Equal(1, s1.ActionsCount);
				Assert.Equal("Cat", s1.IncidentStageActions[0].OwnerPersonName);
				Assert.Equal("N1", s1.IncidentStageActions[0].IncidentNumber);
				// N1 cannot close while any of its two stages is open. Closing both, with closer
				// and date, frees it.
				Assert.False(n1.CanClose);
				foreach (var stage in n1.IncidentStages)
				{
					stage.ClosedByPerson = n1.OwnerPerson;
					stage.ClosedDate = DateTime.Today;
				}
				Assert.True(n1.CanClose);
			}
		}

		[Fact]
		public void Entities_WithoutAuditStatusOrIncident_ReadTheirAliasesAsEmpty()
		{
			using (var session = new Session(db))
			{
				var n2 = session.FindObject<Incident>(new DevExpress.Data.Filtering.BinaryOperator("Number", "N2"));
				// With no audit behind it, AuditStatus reads as 0. Likewise a stage with no
				// incident has no target date.
				Assert.Equal(0, n2.AuditStatus);
				Assert.Equal(0, new Audit(session) { Title = "Site audit" }.AuditStatus);
				Assert.Null(new IncidentStage(session) { Summary = "Loose" }.IncidentTargetDate);
			}
		}

		[Fact]
		public void Incidents_VisibleToOwnerCreatorRaiserAndStageOrActionPeople()
		{
			Assert.Equal("N1", Incidents("Ann"));
			Assert.Equal("N1", Incidents("Bob"));
			Assert.Equal("N1", Incidents("Cat"));
			Assert.Equal("N2", Incidents("Fay"));
		}

		[Fact]
		public void Stages_IncidentOwnerAndCreatorSeeEveryStage_StageAndActionPeopleTheirs()
		{
			Assert.Equal("S1 S2", Stages("Ann"));
			Assert.Equal("S1 S2", Stages("Bob"));
			Assert.Equal("S1", Stages("Cat"));
			Assert.Equal("S3", Stages("Fay"));
		}

		[Fact]
		public void Actions_VisibleThroughIncidentStageAndAction()
		{
			Assert.Equal("A1", Actions("Ann"));
			Assert.Equal("A1", Actions("Bob"));
			Assert.Equal("A3", Actions("Eve"));
			Assert.Equal("A3", Actions("Fay"));
		}

		[Fact]
		public void Deputy_SeesTheIncidentsOfTheActiveDeputorOnlyUnderTheOwnIncidentCommand()
		{
			Assert.Equal("N2 N3", Incidents("Eve"));
			Assert.Equal("S3", Stages("Eve"));
		}

		[Fact]
		public void StaticRole_MatchesSourceTypeAndDepartmentTrees_StagesNeedBoth()
		{
			Assert.Equal("N1 N3", Incidents("Hal"));
			Assert.Equal("S1 S2", Stages("Hal"));
			Assert.Equal("A1", Actions("Hal"));
		}

		[Fact]
		public void FaultPaths_NoGrantSeesNothing_OtherModulePermissionsRefused()
		{
			Assert.Equal("", Incidents("Ivy"));
			Assert.Equal("", Stages("Ivy"));
			var lookup = new IncidentConditionalLookup(db);
			Assert.Throws<InvalidOperationException>(() => new IncidentSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.Capa, ids["Ann"]), lookup));
			Assert.Throws<InvalidOperationException>(() => new IncidentStageSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.View_Incidents, ids["Ann"]), lookup));
			Assert.Throws<InvalidOperationException>(() => new IncidentStageActionSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.View_Incidents, ids["Ann"]), lookup));
		}
	}
}
