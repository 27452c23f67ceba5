using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents.Filters;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Metadata;
using Velnozo.SQL;
using Xunit;
using Entities = OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Tests
{
	/// <summary>The field types of the saved document search, as the host program's lookup provider gives them.</summary>
	internal class DocumentFields : ILookupValues
	{
		/// <summary>
		/// Only paths ending in "PersonID" are references (always to Person). Everything else,
		/// attachment FileData included, is plain text.
		/// </summary>
		public DataType GetDataType(string path)
		{
			return path.EndsWith("PersonID") ? DataType.ReferenceText : DataType.Text;
		}
		public FieldMetadata GetFieldMetadata(string path) { return new FieldMetadata { DataType = GetDataType(path) }; }
		public string GetReferenceTypeName(string path) { return "Person"; }
		public string GetCalculatedFieldName() { return "Name"; }
		public string GetCalculatedPath(string path, int itemId) { return string.Empty; }
		public Dictionary<int, DateTimeRange> GetPeriodValues() { return new Dictionary<int, DateTimeRange>(); }
		public IList<ILookupValueHelper> LookupHelpers { get { return new List<ILookupValueHelper>(); } }
		public void RegisterHelper(ILookupValueHelper helper) { }
	}

	public class DocumentSecurityTests
	{
		/// <summary>
		/// Values written to Permission.RoleType for static and dynamic grants.
		/// </summary>
		private const int Static = 3, Dynamic = 1;
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own in-memory store
		/// with the same seed data.
		/// </summary>
		private readonly IDataLayer db = new SimpleDataLayer(new InMemoryDataStore());
		private readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public DocumentSecurityTests()
		{
			using (var uow = new UnitOfWork(db))
			{
				// Person IDs are copied into ids only after the first commit, because the grants
				// and deputies below refer to people by ID.
				var p = "Ann Bob Cat Dan Eve Fay".Split(' ').ToDictionary(n => n, n => new Person(uow) { FullName = n });
				var quality = new Department(uow) { Name = "Quality" };
				// Labs sits under Quality and Work instruction under Procedure. Dan sees QP-01
				// only because the static grant matches through these parents.
				var labs = new Department(uow) { Name = "Labs", Parent = quality };
				var sales = new Department(uow) { Name = "Sales" };
				var procedure = new DocumentType(uow) { Name = "Procedure" };
				var instruction = new DocumentType(uow) { Name = "Work instruction", Parent = procedure };
				var form = new DocumentType(uow) { Name = "Form" };
				// QP-01 and QP-03 have status 2 and SP-02 status 1. The author grant needs
				// StatusID 2, so Ann, author of SP-02, does not see it.
				var r1 = Add(uow, "QP-01", "Quality manual", instruction, labs, 2, p["Ann"], p["Bob"]);
				var r2 = Add(uow, "SP-02", "Sales guide", procedure, sales, 1, p["Bob"], p["Ann"]);
				var r3 = Add(uow, "QP-03", "Lab safety", form, quality, 2, p["Cat"], null);
				// Cat holds a copy of SP-02. Eve, standing in for Cat, sees SP-02 through this
				// row.
				new CopyHolder(uow) { Revision = r2, Person = p["Cat"] };
				r3.CurrentApprovalCycle = new ApprovalCycle(uow) { Revision = r3 };
				// Dan is notified in QP-03's current cycle, which makes him its approver.
				new ApprovalItem(uow) { ApprovalCycle = r3.CurrentApprovalCycle, NotifiedPerson = p["Dan"] };
				new RevisionAttachmentItem(uow) { Revision = r3, DisplayFileName = "rules.txt", FileData = Encoding.UTF8.GetBytes("Wear gloves in the lab") };
				// CR1 is raised by Cat against Ann's revision; CR2 is raised by Ann. Ann sees
				// both: one as revision owner, one as raiser.
				new ChangeRequest(uow) { Number = "CR1", RaisedAgainstRevision = r1, RaisedByPerson = p["Cat"] };
				new ChangeRequest(uow) { Number = "CR2", RaisedAgainstRevision = r2, RaisedByPerson = p["Ann"] };
				uow.CommitChanges();
				foreach (var person in p) ids[person.Key] = person.Value.ID;

				var readers = new Entities.StaticRole(uow) { Name = "Quality procedure readers" };
				new Entities.PersonStaticRole(uow) { Person = uow.GetObjectByKey<Entities.Person>(ids["Dan"]), StaticRole = readers };
				uow.CommitChanges();
				var view = SecurableCommandID.Module_DocumentsModule;
				// The two match conditions must both hold. QP-03 is in Quality but is a Form, and
				// SP-02 is a Procedure but is in Sales, so neither matches.
				Grant(uow, view, Static, readers.ID, null, "<MatchCondition><PropertyName>DocumentRelatedDepartmentID</PropertyName><MatchValue>" + quality.ID
					+ "</MatchValue><ValueType>int</ValueType></MatchCondition>" + Match("DocumentTypeID", procedure.ID));
				Grant(uow, view, Dynamic, null, DynamicRoleEnum.Owner);
				Grant(uow, view, Dynamic, null, DynamicRoleEnum.Author, Match("StatusID", 2));
				Grant(uow, view, Dynamic, null, DynamicRoleEnum.CopyHolder);
				Grant(uow, view, Dynamic, null, DynamicRoleEnum.Approver);
				// Change-request visibility is granted under DocSearch, not under the documents
				// module command.
				Grant(uow, SecurableCommandID.DocSearch, Dynamic, null, DynamicRoleEnum.RevisionOwner);
				Grant(uow, SecurableCommandID.DocSearch, Dynamic, null, DynamicRoleEnum.ChangeRequestRaiser);
				// Eve stands in for Cat as copy holder now; her standing in for Bob is over.
				Deputise(uow, 1, "Cat", "Eve", 1);
				Deputise(uow, 2, "Bob", "Eve", -1);
				uow.CommitChanges();
			}
		}

		/// <summary>
		/// Each document is tied to one department through DocumentDepartment. Author may be null,
		/// as for QP-03.
		/// </summary>
		private static Revision Add(Session s, string number, string title, DocumentType type, Department dept, int status, Person owner, Person author)
		{
			var document = new Document(s) { Number = number, DocumentType = type };
			new DocumentDepartment(s) { Key = new DocumentDepartmentKey { Document = document, Department = dept } };
			return new Revision(s) { Document = document, Title = title, StatusID = status, OwnerPerson = owner, AuthorPerson = author };
		}

		private static string Match(string property, int value)
		{
			return "<MatchCondition><PropertyName>" + property + "</PropertyName><MatchValue>" + value + "</MatchValue><ValueType>int</ValueType></MatchCondition>";
		}

		/// <summary>
		/// With no matches, StateDef stays null and the grant has no conditions. Several matches
		/// share one MatchConditions element.
		/// </summary>
		private static void Grant(Session s, SecurableCommandID command, int roleType, int? staticRole, DynamicRoleEnum? dynamicRole, string matches = null)
		{
			new Entities.Permission(s) { ObjectFunctionID = (int)command, RoleType = roleType, AppliesToStaticRoleID = staticRole, AppliesToDynamicRoleID = (int?)dynamicRole,
				StateDef = matches == null ? null : "<DynamicStateDefinition><MatchConditions>" + matches + "</MatchConditions></DynamicStateDefinition>" };
		}

		/// <summary>
		/// IDs are set by hand, so each id may be used only once per store. The window opened nine
		/// days ago: a positive endInDays keeps it open, a negative one has lapsed.
		/// </summary>
		private void Deputise(Session s, int id, string deputor, string deputee, int endInDays)
		{
			new Entities.Deputy(s) { ID = id, DeputorID = ids[deputor], DeputeeID = ids[deputee], SecurableCommandID = (int)SecurableCommandID.Module_DocumentsModule_DeputiseCopyHolders,
				StartDate = DateTime.Now.AddDays(-9), EndDate = DateTime.Now.AddDays(endInDays) };
		}

		/// <summary>
		/// Visible revision numbers, sorted and space-separated; an empty string when none are
		/// visible.
		/// </summary>
		private string Revisions(string user)
		{
			var provider = new RevisionSecurityProvider(db, ids[user], new DocumentsConditionalLookup(db));
			using (var session = new Session(db))
				return string.Join(" ", new XPCollection<Revision>(session, provider.Criteria).Select(r => r.Number).OrderBy(n => n));
		}

		[Fact]
		public void StaticRole_MatchesDepartmentAndDocumentTypeTrees()
		{
			// Dan reads QP-01 as a quality procedure (Labs and Work instruction lie under them) and QP-03 as its approver.
			Assert.Equal("QP-01 QP-03", Revisions("Dan"));
		}

		[Fact]
		public void DynamicRoles_OwnerAuthorCopyHolder_AuthorOnlyOnActiveRevisions()
		{
			Assert.Equal("QP-01", Revisions("Ann"));
			Assert.Equal("QP-01 SP-02", Revisions("Bob"));
			Assert.Equal("QP-03 SP-02", Revisions("Cat"));
		}

		[Fact]
		public void Deputy_SeesTheCopiesOfWhomSheStandsInFor()
		{
			Assert.Equal("SP-02", Revisions("Eve"));
		}

		[Fact]
		public void ChangeRequests_VisibleToRevisionOwnerAndRaiser()
		{
			var provider = new ChangeRequestSecurityProvider(db, ids["Ann"], new DocumentsConditionalLookup(db));
			using (var session = new Session(db))
				Assert.Equal(new[] { "CR1", "CR2" }, new XPCollection<ChangeRequest>(session, provider.Criteria).Select(c => c.Number).OrderBy(n => n));
		}

		[Fact]
		public void FaultPaths_NoMatchingRoleSeesNothing_OtherModulePermissionsRefused()
		{
			Assert.Equal("", Revisions("Fay"));
			// A provider built for another command is refused when the security provider is
			// constructed.
			Assert.Throws<InvalidOperationException>(() => new RevisionSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.DocSearch, ids["Ann"]), new DocumentsConditionalLookup(db)));
			Assert.Throws<InvalidOperationException>(() => new ChangeRequestSecurityProvider(db, new XpoPermissionProvider(SecurableCommandID.Module_DocumentsModule, ids["Ann"]), new DocumentsConditionalLookup(db)));
		}

		[Fact]
		public void UserDepartmentCondition_WithTheUsersDepartmentNotInTheList_GrantsNothing()
		{
			// No user is signed in here, so the user's department is none of the departments.
			using (var uow = new UnitOfWork(db))
			{
				var fay = uow.GetObjectByKey<Person>(ids["Fay"]);
				// Fay becomes creator of SP-02 and owner of CR2, so only the own-department
				// condition can keep them from her.
				uow.FindObject<Revision>(new BinaryOperator("Title", "Sales guide")).CreatedByPerson = fay;
				uow.FindObject<ChangeRequest>(new BinaryOperator("Number", "CR2")).OwnerPerson = fay;
				var ownDepartment = "<MatchCondition><PropertyName>DocumentRelatedDepartmentID</PropertyName><MatchDepartmentID>true</MatchDepartmentID></MatchCondition>";
				Grant(uow, SecurableCommandID.Module_DocumentsModule, Dynamic, null, DynamicRoleEnum.Creator, ownDepartment);
				Grant(uow, SecurableCommandID.DocSearch, Dynamic, null, DynamicRoleEnum.ChangeRequestOwner, ownDepartment);
				uow.CommitChanges();
			}

			Assert.Equal("", Revisions("Fay"));
			var provider = new ChangeRequestSecurityProvider(db, ids["Fay"], new DocumentsConditionalLookup(db));
			using (var session = new Session(db))
				Assert.Empty(new XPCollection<ChangeRequest>(session, provider.Criteria));
		}

		private string Search(Condition condition)
		{
			// Set before ToCriteria, which reads field types and reference names from it.
			condition.LookupValues = new DocumentFields();
			var translator = new RevisionSearchTranslator();
			// Hooked only while the criteria is built and run, and unhooked in finally, so a
			// failing query does not leave it hooked for other tests.
			translator.HookTranslator();
			try
			{
				using (var session = new Session(db))
					return string.Join(" ", new XPCollection<Revision>(session, condition.ToCriteria("Documents")).Select(r => r.Number).OrderBy(n => n));
			}
			finally
			{
				translator.UnhookTranslator();
				translator.Dispose();
			}
		}

		[Fact]
		public void Search_TitleOrCopyHolder_AndAttachmentFullText()
		{
			// OR of the two: QP-01 by its title, SP-02 through Cat's copy.
			Assert.Equal("QP-01 SP-02", Search(new SimpleCondition("Document.Revision.Title", Operator.Containing, "manual")
				| new SimpleCondition("Document.Revision.CopyHolder.PersonID", Operator.EqualTo, ids["Cat"])));
			// Full-text search ignores extra spaces and word order, but every word must occur, so
			// "gloves kitchen" finds nothing.
			Assert.Equal("QP-03", Search(new SimpleCondition("Document.Revision.RevisionAttachmentItem.FileData", Operator.Containing, " gloves lab ")));
			Assert.Equal("QP-03", Search(new SimpleCondition("Document.Revision.RevisionAttachmentItem.FileData", Operator.Containing, "gloves  lab")));
			Assert.Equal("", Search(new SimpleCondition("Document.Revision.RevisionAttachmentItem.FileData", Operator.Containing, "gloves kitchen")));
		}
	}
}
