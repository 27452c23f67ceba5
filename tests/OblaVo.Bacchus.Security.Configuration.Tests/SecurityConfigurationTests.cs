using System.Data;
using System.Linq;
using AutoMapper;
using CSLA.Data;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Security.Domain;
using Xunit;
using Poco = OblaVo.Bacchus.Security.Poco;

namespace OblaVo.Bacchus.Security.Configuration.Tests
{
    public class SecurityConfigurationTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts on its own empty
        /// in-memory store.
        /// </summary>
        private readonly InMemoryDataStore store = new InMemoryDataStore();
        /// <summary>
        /// Each unit of work is a fresh session over the shared store, so a second unit reads the
        /// committed rows rather than objects cached by the first.
        /// </summary>
        private UnitOfWork NewUnit() { return new UnitOfWork(new SimpleDataLayer(store)); }

        /// <summary>
        /// This runs before every test, so Map has to tolerate being called more than once.
        /// </summary>
        public SecurityConfigurationTests() { SecurityDomainMappings.Map(); }

        [Fact]
        public void DomainToPocoMapCopiesADocumentsSecurityGraph()
        {
            using (var uow = NewUnit())
            {
                var document = new Document(uow) { ID = 1, CreatedByPersonID = 2, DocumentTypeID = 3 };
                new DocumentNote(uow) { ID = 4, Document = document, CreatedByPersonID = 5 };
                var review = new DocumentReview(uow) { ID = 6, Document = document, ReviewedByPersonID = 7 };
                new DocumentReviewAction(uow) { ID = 8, Review = review, ReviewerPersonID = 9 };
                var revision = new DocumentRevision(uow) { ID = 10, Document = document, OwnerPersonID = 11, AuthorPersonID = 12 };
                new DocumentCopyHolder(uow) { ID = 13, Revision = revision, PersonID = 14 };
                new DocumentChangeRequest(uow) { ID = 15, Revision = revision, RaisedByPersonID = 16 };
                var cycle = new DocumentApprovalCycle(uow) { ID = 17, Revision = revision, InitiatorPersonID = 18 };
                new DocumentApprovalItem(uow) { ID = 19, ApprovalCycle = cycle, NotifiedPersonID = 20 };
                new DocumentDepartment(uow) { Key = new DocumentDepartmentKey { Document = document, DepartmentID = 21 } };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var poco = SecurityDomainMappings.Mapper.Map<Poco.Document>(uow.GetObjectByKey<Document>(1));

                Assert.Equal(new[] { 1, 2, 3 }, new[] { poco.ID, poco.CreatedByPersonID, poco.DocumentTypeID });
                Assert.Equal(5, poco.Notes.Single().CreatedByPersonID);
                Assert.Equal(9, poco.Reviews.Single(r => r.ReviewedByPersonID == 7).ReviewActions.Single().ReviewerPersonID);
                var revision = poco.Revisions.Single();
                // The map keeps references: the revision's back-reference is the same Poco
                // document instance, not a second copy.
                Assert.Same(poco, revision.Document);
                Assert.Equal(new[] { 10, 11, 12 }, new[] { revision.ID, revision.OwnerPersonID, revision.AuthorPersonID });
                Assert.Same(revision, revision.CopyHolders.Single(c => c.PersonID == 14).Revision);
                Assert.Equal(16, revision.ChangeRequests.Single().RaisedByPersonID);
                Assert.Equal(20, revision.ApprovalCycles.Single(c => c.InitiatorPersonID == 18).ApprovalItems.Single().NotifiedPersonID);
                // No DocumentAction was created, so Actions maps to an empty collection rather
                // than null.
                Assert.Empty(revision.Actions);
                var department = poco.DocumentDepartments.Single();
                // DocumentID is read through the composite key's Document, which is document 1.
                Assert.Equal(new[] { 1, 21 }, new[] { department.DocumentID, department.DepartmentID });
            }
        }

        [Fact]
        public void RolesReachTheirUsersAndParentsThroughTheLinkRecordsKeys()
        {
            using (var uow = NewUnit())
            {
                var user = new UserAccount(uow) { ID = 5, ActiveDirectoryAlias = "dom\\ann" };
                var parent = new StaticRole(uow) { ID = 1 };
                var role = new StaticRole(uow) { ID = 2, MapsToADGroup = "Safety" };
                new StaticRoleParentStaticRole(uow) { Key = new StaticRoleParentStaticRoleKey { ParentStaticRole = parent, StaticRole = role } };
                new UserStaticRole(uow) { Key = new UserStaticRoleKey { UserAccount = user, StaticRole = role } };
                new Permission(uow) { CommandID = SecurableCommandID.AccessIncidentModule, StaticRole = role };
                new Permission(uow) { CommandID = SecurableCommandID.AdministerIncidentModule, UserAccount = user };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var user = SecurityDomainMappings.Mapper.Map<Poco.UserAccount>(uow.GetObjectByKey<UserAccount>(5));

                Assert.Equal(SecurableCommandID.AdministerIncidentModule, user.Permissions.Single().CommandID);
                var role = user.StaticRoles.Single().StaticRole;
                Assert.Equal("Safety", role.MapsToADGroup);
                Assert.Same(user, user.StaticRoles.Single().User);
                Assert.Same(user, role.Users.Single().User);
                Assert.Equal(SecurableCommandID.AccessIncidentModule, role.Permissions.Single().CommandID);
                // In the Poco link, StaticRole names the parent (ID 1), while in the domain key
                // the same link calls the parent ParentStaticRole.
                Assert.Equal(1, role.ParentStaticRoles.Single().StaticRole.ID);
            }
        }

        [Fact]
        public void DomainMapsFillEveryPocoMember_AndARecordWithoutAMapIsRefused()
        {
            // This fails if any Poco member is left without a source, so a new Poco property needs
            // a map entry.
            SecurityDomainMappings.Mapper.ConfigurationProvider.AssertConfigurationIsValid();
            using (var uow = NewUnit())
            {
                var row = new DocumentSecurity(uow) { Key = new DocumentSecurityKey { PersonID = 1, DocumentID = 2 } };
                // DocumentSecurity has no map to Poco.Document, and AutoMapper refuses it rather
                // than returning an empty document.
                var e = Assert.Throws<AutoMapperMappingException>(() => SecurityDomainMappings.Mapper.Map<Poco.Document>(row));
                Assert.Contains("Missing type map configuration", e.Message);
            }
        }

        [Fact]
        public void InvalidationReadsMissingIdsAsNull_AndEqualsByIdOrByContent()
        {
            var table = new DataTable();
            foreach (var column in new[] { "ID", "PermissionSet", "InvalidationType", "InvalidatedPersonId", "InvalidatedRecordId" })
                table.Columns.Add(column, typeof(int));
            // The two rows differ only in Id (3 and 4) and in the person column, which holds 0 in
            // one and DBNull in the other.
            table.Rows.Add(3, 6, 2, 0, 42);
            table.Rows.Add(4, 6, 2, null, 42);
            SecurityInvalidation first, second;
            using (var reader = new SafeDataReader(table.CreateDataReader()))
            {
                reader.Read();
                first = SecurityInvalidation.FromReader(reader);
                reader.Read();
                second = SecurityInvalidation.FromReader(reader);
            }

            Assert.Equal(PermissionSet.Incident | PermissionSet.Document, first.PermissionSet);
            Assert.Equal(PermissionInvalidationType.Record, first.InvalidationType);
            // A stored 0 reads as null, the same as DBNull in the second row.
            Assert.Null(first.InvalidatedPersonId);
            Assert.Null(second.InvalidatedPersonId);
            Assert.Equal(42, first.InvalidatedRecordId);
            // Ids 3 and 4 differ, yet the objects are equal because their contents match.
            Assert.Equal(first, second);
            // Distinct uses GetHashCode, so objects that are equal by content must hash alike even
            // when their Ids differ.
            Assert.Single(new[] { first, second }.Distinct());
            second.InvalidatedRecordId = 43;
            Assert.NotEqual(first, second);
            second.Id = 3;
            // A shared Id makes them equal again even though the record ids are 42 and 43. The
            // hash code therefore cannot rest on the Id alone or on the whole content.
            Assert.Equal(first, second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
        }
    }
}
