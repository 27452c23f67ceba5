using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.LightweightRead;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Lists;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.LookupLoaders;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.Xpo.Common.Security;
using Xunit;
using BacchusPrincipal = OblaVo.Bacchus.BusinessObjects.Common.BacchusPrincipal;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Tests
{
	/// <summary>A fuller entity on the Revision table, which RevisionRead reads by key alone.</summary>
	[Persistent("Revision")]
	public class RevisionRow : BaseObject
	{
		public RevisionRow(Session session) : base(session) { }

		public string Title { get; set; }
	}

	public class EntityTests
	{
		/// <summary>
		/// Each test gets a new instance and so a new in-memory layer, which means keys start at 1
		/// in every test.
		/// </summary>
		private readonly IDataLayer layer = XpoDefault.GetDataLayer("XpoProvider=InMemoryDataStore", AutoCreateOption.DatabaseAndSchema);

		[Fact]
		public void CommonEntities_AreCommittedAndReadBackWithTheirReferences()
		{
			using (var uow = new UnitOfWork(layer))
			{
				var quality = new Department(uow) { Name = "Quality" };
				var labs = new Department(uow) { Name = "Labs", Parent = quality };
				var customer = new Customer(uow) { Name = "Acme", Country = new Country(uow) { Name = "Norway" } };
				// PriorityLicenceType 0 reads back as "Primary" and 2 as "Secondary".
				var ann = new Person(uow) { FullName = "Ann Smith", Department = labs, Title = new Title(uow) { Name = "Dr" }, Customer = customer, PriorityLicenceType = 0 };
				new Person(uow) { FullName = "Bob Jones", PriorityLicenceType = 2 };
				new PersonStaticRole(uow) { Person = ann, StaticRole = new StaticRole(uow) { Name = "Admins" } };
				uow.CommitChanges();
			}

			using (var session = new Session(layer))
			{
				// The criteria filter on Name, which must match the value set through FullName.
				var ann = new XPCollection<Person>(session, CriteriaOperator.Parse("Name = 'Ann Smith'")).Single();
				Assert.Equal("Quality", ann.Department.Parent.Name);
				// Children is the reverse of Parent, read from the committed rows.
				Assert.Equal("Labs", ann.Department.Parent.Children.Single().Name);
				Assert.Equal("Dr", ann.Title.Name);
				Assert.Equal("Norway", ann.Customer.Country.Name);
				Assert.Equal("Admins", ann.PersonStaticRoles.Single().StaticRole.Name);
				Assert.Equal("Primary", ann.LicenceType);
				Assert.Equal("Secondary", session.Query<Person>().Single(p => p.FullName == "Bob Jones").LicenceType);
			}
		}

		[Fact]
		public void Permission_CopyToSession_CopiesTheRowWithItsKey()
		{
			using (var uow = new UnitOfWork(layer))
			{
				// This is the first row in a new store, so its ID is 1, and the copy keeps that
				// key.
				new Permission(uow) { ObjectFunctionID = 303, RoleType = 1, AppliesToStaticRoleID = 4, StateDef = "<state/>" };
				uow.CommitChanges();
			}
			var memory = new UnitOfWork(new SimpleDataLayer(new InMemoryDataStore()));
			using (var session = new Session(layer))
				new XPCollection<Permission>(session).Single().CopyToSession(memory);
			memory.CommitChanges();

			var copy = new Session(memory.DataLayer).Query<Permission>().Single();
			Assert.Equal(new object[] { 1, 303, 1, 4, "<state/>" }, new object[] { copy.ID, copy.ObjectFunctionID, copy.RoleType, copy.AppliesToStaticRoleID, copy.StateDef });
		}

		[Fact]
		public void LightweightRead_FindsTheRowsOfTheFullEntitysTable()
		{
			int id;
			using (var uow = new UnitOfWork(layer))
			{
				var revision = new RevisionRow(uow) { Title = "Rev A" };
				uow.CommitChanges();
				// The key is read after the commit.
				id = revision.ID;
			}
			using (var session = new Session(layer))
			{
				Assert.Equal(id, session.GetObjectByKey<RevisionRead>(id).ID);
				// A key with no row gives null, not an exception.
				Assert.Null(session.GetObjectByKey<RevisionRead>(id + 1));
			}
		}

		[Fact]
		public void ReportCollection_NamesTheSourceAndFieldsForTheReportDesigner()
		{
			using (var session = new Session(layer))
			{
				// The source name is the type name split at capitals.
				Assert.Equal("Static Group List Item", new ReportCollection(session, typeof(StaticGroupListItem)).GetDataSourceDisplayName());

				var people = new ReportCollection(session, typeof(Person));
				Assert.Equal("Calculated Path", people.GetFieldDisplayName(new[] { "Department", "CalculatedPath" }));
				// ID gets no display name: an empty string.
				Assert.Equal(string.Empty, people.GetFieldDisplayName(new[] { "ID" }));
				people.CustomiseFieldListItem += (s, e) => e.DisplayName = "EmployeeNumber";
				// The handler's name is itself split at capitals, so EmployeeNumber becomes
				// "Employee Number".
				Assert.Equal("Employee Number", people.GetFieldDisplayName(new[] { "Number" }));

				var links = new ReportCollection(session, typeof(PersonGroup));
				// On PersonGroup, the Person path gives an empty name while the Group path gives
				// "Name".
				Assert.Equal(string.Empty, links.GetFieldDisplayName(new[] { "Person", "FullName" }));
				Assert.Equal("Name", links.GetFieldDisplayName(new[] { "Group", "Name" }));
			}
		}

		[Fact]
		public void BacchusXPServerCollectionSource_ListsTheFixedFilterSortedWithItsPrefetchPaths()
		{
			using (var uow = new UnitOfWork(layer))
			{
				new Person(uow) { FullName = "Zed" };
				new Person(uow) { FullName = "Amy" };
				new Person(uow) { FullName = "Old", IsArchived = true };
				uow.CommitChanges();
			}
			using (var session = new Session(layer))
			{
				// The fixed criteria drop archived people, and DefaultSorting orders the rest by
				// FullName regardless of insert order.
				var source = new BacchusXPServerCollectionSource(session, typeof(Person), CriteriaOperator.Parse("IsArchived = False")) { DefaultSorting = "FullName" };
				source.PreFetch.Add("PersonStaticRoles");
				// Rows are read through IListSource.GetList, the route that bound controls take.
				var rows = ((System.ComponentModel.IListSource)source).GetList().Cast<Person>();
				Assert.Equal(new[] { "Amy", "Zed" }, rows.Select(p => p.FullName));
			}
		}
	}

	public class SecurityTests
	{
		[Fact]
		public void XpoAuthorisationManager_AnswersFromTheStoredPermissionsOfEachObject()
		{
			var layer = new SimpleDataLayer(new InMemoryDataStore());
			using (var uow = new UnitOfWork(layer))
			{
				new Permission(uow) { ObjectFunctionID = (int)SecurableCommandID.UpdateDocuments, AppliesToPersonID = 10 };
				new Permission(uow) { ObjectFunctionID = (int)SecurableCommandID.PrintDocumentData, AppliesToPersonID = 10 };
				new Permission(uow) { ObjectFunctionID = (int)SecurableCommandID.PrintDocumentData, AppliesToPersonID = 11 };
				uow.CommitChanges();
			}
			var cache = new SecurityCache();
			using (var session = new Session(layer))
				foreach (var rows in session.Query<Permission>().ToList().GroupBy(p => p.AppliesToPersonID.Value))
					cache.AddSecurity(rows.Key, rows.Select(p => (SecurableCommandID)p.ObjectFunctionID).ToArray());

			// No one is logged in, so the global rights allow nothing and each object's own list answers.
			var manager = new XpoAuthorisationManager(cache);
			Assert.True(manager.IsAllowed(SecurableCommandID.UpdateDocuments, 10));
			Assert.False(manager.IsAllowed(SecurableCommandID.UpdateDocuments, 11));
			Assert.False(manager.IsAllowed(SecurableCommandID.UpdateDocuments, 12));
			// None is allowed even for an object with no stored list.
			Assert.True(manager.IsAllowed(SecurableCommandID.None, 12));
		}

		[Fact]
		public void SecurityCache_ReplacesAnObjectsListAndKnowsNothingOfOthers()
		{
			var cache = new SecurityCache();
			cache.AddSecurity(1, new[] { SecurableCommandID.UpdateDocuments });
			// A second AddSecurity for the same object replaces its list rather than merging.
			cache.AddSecurity(1, new[] { SecurableCommandID.PrintDocumentData });

			Assert.Equal(new[] { SecurableCommandID.PrintDocumentData }, cache.GetSecurity(1));
			Assert.False(cache.HasPermission(1, SecurableCommandID.UpdateDocuments));
			// An unknown object gives null from GetSecurity and false from HasPermission.
			Assert.Null(cache.GetSecurity(2));
			Assert.False(cache.HasPermission(2, SecurableCommandID.PrintDocumentData));
		}
	}

	/// <summary>The client sessions' lists, read through the XPO data service (XpoDataServiceDouble).</summary>
	public class ClientSessionTests
	{
		private readonly IDataLayer layer = new SimpleDataLayer(new InMemoryDataStore());

		public ClientSessionTests()
		{
			// The data service reads the caller from the principal that every call carries.
			Thread.CurrentPrincipal = (BacchusPrincipal)FormatterServices.GetUninitializedObject(typeof(BacchusPrincipal));
			// The service starts on this instance's own layer, so each test sees an empty store.
			XpoDataServiceDouble.Start(layer);
		}

		[Fact]
		public void PossibleMessageRecipientsList_GivesTheModulesRolesForTheStateThenGroupsThenActivePeople()
		{
			using (var uow = new UnitOfWork(layer))
			{
				new DynamicRecipient(uow) { Name = "Owner", ModuleID = 3, ApplyTo = 6, IsManagerRecipient = true };
				new DynamicRecipient(uow) { Name = "Author", ModuleID = 3, ApplyTo = 1 };
				new DynamicRecipient(uow) { Name = "Reviewer", ModuleID = 4, ApplyTo = 7 };
				new Group(uow) { Name = "Auditors" };
				new Person(uow) { FullName = "Zed", EMail1 = "zed@example.test", Department = new Department(uow) { Name = "Labs" } };
				new Person(uow) { FullName = "Amy" };
				new Person(uow) { FullName = "Gone", IsArchived = true };
				uow.CommitChanges();
			}

			// For module 3 in the trigger context, the role with ApplyTo 6 is offered but the one
			// with ApplyTo 1 is not, and module 4's role never is. Groups follow roles, then
			// active people sorted by name; archived people are left out.
			var recipients = PossibleMessageRecipientsList.GetList(3, XpoMessageDataState.TriggerContext).ToList();

			Assert.Equal(new[] { "Owner", "Auditors", "Amy", "Zed" }, recipients.Select(r => r.DisplayName));
			Assert.True(recipients[0].IsManagerRecipient);
			// Each recipient fills exactly one of the three IDs and has -1 in the others.
			Assert.Equal(new[] { 1, -1, -1 }, new[] { recipients[0].DynamicRoleID, recipients[0].GroupID, recipients[0].PersonID });
			Assert.Equal(new[] { -1, 1, -1 }, new[] { recipients[1].DynamicRoleID, recipients[1].GroupID, recipients[1].PersonID });
			// For a person, Data holds the department name.
			Assert.Equal(new object[] { 1, "Labs", "zed@example.test" }, new object[] { recipients[3].PersonID, recipients[3].Data, recipients[3].EMail1 });
		}

		[Fact]
		public void PersonLookupLoader_ReadsPeopleByNameAndKeepsThemUntilRefreshed()
		{
			using (var uow = new UnitOfWork(layer))
			{
				new Person(uow) { FullName = "Zed", Department = new Department(uow) { Name = "Labs", CalculatedPath = "Site\\Labs" } };
				new Person(uow) { FullName = "Gone", IsArchived = true };
				uow.CommitChanges();
			}
			var loader = new PersonLookupLoader();

			// refresh: true reads from the store, and the loader keeps the result.
			var active = loader.GetPeople(refresh: true);
			Assert.Equal("Zed Site\\Labs", string.Join(";", active.Select(p => p.Name + " " + p.DepartmentDescription)));
			// includeArchived adds archived people, and names come sorted.
			Assert.Equal(new[] { "Gone", "Zed" }, loader.GetPeople(includeArchived: true).Select(p => p.Name));

			using (var uow = new UnitOfWork(layer))
			{
				new Person(uow) { FullName = "Amy" };
				uow.CommitChanges();
			}
			// Without refresh the kept list is returned, so the person added later is not seen
			// until a refresh.
			Assert.Single(loader.GetPeople());
			Assert.Equal(new[] { "Amy", "Zed" }, loader.GetPeopleAsync(refresh: true).Result.Select(p => p.Name));
		}

		[Fact]
		public void StaticGroupListItem_Users_ComeFromTheLinkRowsOnServerAndClient()
		{
			int groupId;
			using (var uow = new UnitOfWork(layer))
			{
				var group = new StaticGroupListItem(uow) { Name = "Auditors" };
				var people = new[] { new PersonId(uow), new PersonId(uow), new PersonId(uow) };
				new StaticGroupListItem(uow) { Name = "Others" };
				// The link rows are created only after the group and people are committed and have
				// their keys.
				uow.CommitChanges();
				foreach (var person in people.Take(2))
					new StaticGroupListItemPersonId(uow) { Key = new StaticGroupListItemPersonIdKey { GroupListItem = group, PersonId = person } };
				uow.CommitChanges();
				groupId = group.ID;
			}

			using (var server = new Session(layer))
				Assert.Equal(new[] { 1, 2 }, server.GetObjectByKey<StaticGroupListItem>(groupId).Users.Select(u => u.PersonId.ID).OrderBy(id => id));
			using (var client = XpoClientSession.CreateSession())
			{
				var group = client.GetObjectByKey<StaticGroupListItem>(groupId);
				Assert.Equal(new[] { 1, 2 }, group.Users.Select(u => u.PersonId.ID).OrderBy(id => id));
				// Users returns the same collection on every read.
				Assert.Same(group.Users, group.Users);
				// A group with no link rows gives an empty Users collection, not null.
				Assert.Empty(client.GetObjectByKey<StaticGroupListItem>(groupId + 1).Users);
			}
		}
	}
}
