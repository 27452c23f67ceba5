using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Security.Domain;
using OblaVo.Bacchus.Security.Domain.Classifications;
using Xunit;

namespace OblaVo.Bacchus.Security.Domain.Tests
{
    public class SecurityDomainTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test writes to an empty store.
        /// </summary>
        private readonly InMemoryDataStore store = new InMemoryDataStore();
        private UnitOfWork NewUnit() { return new UnitOfWork(new SimpleDataLayer(store)); }

        [Fact]
        public void RolesUsersAndPermissionsReadBackThroughTheirAssociations()
        {
            using (var uow = NewUnit())
            {
                var user = new UserAccount(uow) { ID = 5, IsUser = true, ActiveDirectoryAlias = "dom\\ann" };
                var role = new StaticRole(uow) { ID = 2, MapsToADGroup = "Safety" };
                new UserStaticRole(uow) { Key = new UserStaticRoleKey { UserAccount = user, StaticRole = role } };
                var dynamicRole = new DynamicRole(uow) { ID = 9, SecurableObjectType = SecurableObjectType.Incident, Condition = "[OwnerPersonID] = 5" };
                new Permission(uow) { CommandID = SecurableCommandID.AccessIncidentModule, StaticRole = role };
                // This Condition is stored but not read back in this test.
                new Permission(uow) { CommandID = SecurableCommandID.AdministerIncidentModule, UserAccount = user, Condition = "x" };
                new Permission(uow) { CommandID = SecurableCommandID.AuditLogViewer_Access, DynamicRole = dynamicRole };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var user = uow.Query<UserAccount>().Single(u => u.ActiveDirectoryAlias == "dom\\ann");
                var link = user.StaticRoles.Single();
                Assert.Equal(2, link.Key.StaticRole.ID);
                // A unit returns one instance per key, so walking the association back from the
                // role lands on the very same user object.
                Assert.Same(user, link.Key.StaticRole.UserAccounts.Single().Key.UserAccount);
                Assert.Equal(SecurableCommandID.AccessIncidentModule, link.Key.StaticRole.Permissions.Single().CommandID);
                Assert.Equal(SecurableCommandID.AdministerIncidentModule, user.Permissions.Single().CommandID);
                var dynamicRole = uow.GetObjectByKey<DynamicRole>(9);
                Assert.Equal("[OwnerPersonID] = 5", dynamicRole.Condition);
                Assert.Equal(SecurableCommandID.AuditLogViewer_Access, dynamicRole.Permissions.Single().CommandID);
                // A permission granted through a dynamic role has no static role.
                Assert.Null(dynamicRole.Permissions.Single().StaticRole);
            }
        }

        [Fact]
        public void ContainedRoleListsItsParentAndTheParentItsChild()
        {
            using (var uow = NewUnit())
            {
                var parent = new StaticRole(uow) { ID = 1 };
                var child = new StaticRole(uow) { ID = 2 };
                // In the key, ParentStaticRole is the parent and StaticRole is the child.
                new StaticRoleParentStaticRole(uow) { Key = new StaticRoleParentStaticRoleKey { ParentStaticRole = parent, StaticRole = child } };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var parent = uow.GetObjectByKey<StaticRole>(1);
                var child = uow.GetObjectByKey<StaticRole>(2);
                Assert.Same(child, parent.ChildStaticRoles.Single().Key.StaticRole);
                Assert.Same(parent, child.ParentStaticRoles.Single().Key.ParentStaticRole);
                // One link shows up only in the parent's children and in the child's parents,
                // never the other way round.
                Assert.Empty(parent.ParentStaticRoles);
                Assert.Empty(child.ChildStaticRoles);
            }
        }

        [Fact]
        public void HierarchicalListsFormTreesThroughParent()
        {
            AssertTree(s => new Department(s), (n, p) => n.Parent = p);
            AssertTree(s => new DocumentType(s), (n, p) => n.Parent = p);
            AssertTree(s => new IncidentSourceType(s), (n, p) => n.Parent = p);
        }

        /// <summary>
        /// T has to be persistent and a hierarchical node, so that one helper can check every tree
        /// type through the interface.
        /// </summary>
        private void AssertTree<T>(Func<Session, T> create, Action<T, T> setParent) where T : PersistentBase, IXpoHierarchicalNode
        {
            using (var uow = NewUnit())
            {
                // IDs are left for the store to assign. The ordering below relies on them rising
                // in creation order: root, then a, then b.
                var root = create(uow);
                var a = create(uow);
                var b = create(uow);
                setParent(a, root);
                setParent(b, a);
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                // The cast lets Parent and Children be compared without knowing the concrete type.
                var nodes = uow.Query<T>().Cast<IXpoHierarchicalNode>().OrderBy(n => n.ID).ToList();
                Assert.Equal(3, nodes.Count);
                Assert.Null(nodes[0].Parent);
                // Children is the inverse of Parent and holds only direct children: the root lists
                // a, not b.
                Assert.Same(nodes[1], nodes[0].Children.Single());
                Assert.Same(nodes[0], nodes[1].Parent);
                Assert.Same(nodes[2], nodes[1].Children.Single());
                Assert.Empty(nodes[2].Children);
            }
        }

        [Fact]
        public void DocumentDepartmentReadsItsIdsThroughTheCompositeKey()
        {
            using (var uow = NewUnit())
            {
                var document = new Document(uow) { ID = 4, DocumentTypeID = 3 };
                // The key holds Document as a reference and DepartmentID as a plain number.
                new DocumentDepartment(uow) { Key = new DocumentDepartmentKey { Document = document, DepartmentID = 12 } };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var link = uow.GetObjectByKey<Document>(4).DocumentDepartments.Single();
                Assert.Equal(4, link.DocumentID);
                Assert.Equal(12, link.DepartmentID);
                // The query filters on a member of the composite key.
                Assert.Equal(4, uow.Query<DocumentDepartment>().Single(d => d.Key.DepartmentID == 12).Key.Document.ID);
            }
        }

        [Fact]
        public void DocumentGraphHangsOffItsDocumentAndRevision()
        {
            using (var uow = NewUnit())
            {
                // Every record here uses ID 1, because keys only have to be unique within each
                // type.
                var document = new Document(uow) { ID = 1 };
                new DocumentNote(uow) { ID = 1, Document = document };
                var review = new DocumentReview(uow) { ID = 1, Document = document };
                new DocumentReviewAction(uow) { ID = 1, Review = review, ReviewerPersonID = 8 };
                var revision = new DocumentRevision(uow) { ID = 1, Document = document, OwnerPersonID = 7 };
                new DocumentAction(uow) { ID = 1, Revision = revision };
                new DocumentCopyHolder(uow) { ID = 1, Revision = revision, PersonID = 3 };
                new DocumentNotifiedOnly(uow) { ID = 1, Revision = revision };
                new DocumentChangeRequest(uow) { ID = 1, Revision = revision, RaisedByPersonID = 6 };
                var cycle = new DocumentApprovalCycle(uow) { ID = 1, Revision = revision };
                new DocumentApprovalItem(uow) { ID = 1, ApprovalCycle = cycle, NotifiedPersonID = 9 };
                // DocumentSecurity is only reachable by querying on its key parts. No collection
                // on Document leads to it.
                new DocumentSecurity(uow) { Key = new DocumentSecurityKey { PersonID = 7, DocumentID = 1 } };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var document = uow.GetObjectByKey<Document>(1);
                Assert.Single(document.Notes);
                Assert.Equal(8, document.Reviews.Single().ReviewActions.Single().ReviewerPersonID);
                var revision = document.Revisions.Single();
                Assert.Single(revision.Actions);
                Assert.Equal(3, revision.CopyHolders.Single().PersonID);
                Assert.Single(revision.NotifiedOnlys);
                Assert.Equal(6, revision.ChangeRequests.Single().RaisedByPersonID);
                Assert.Equal(9, revision.ApprovalCycles.Single().ApprovalItems.Single().NotifiedPersonID);
                Assert.True(uow.Query<DocumentSecurity>().Any(s => s.Key.PersonID == 7 && s.Key.DocumentID == 1));
            }
        }

        [Fact]
        public void IncidentAndOccurrenceGraphsHangOffTheirRecords()
        {
            using (var uow = NewUnit())
            {
                var incident = new Incident(uow) { ID = 1, IncidentSourceTypeID = 4 };
                new IncidentNote(uow) { ID = 1, Incident = incident };
                var stage = new IncidentStage(uow) { ID = 1, Incident = incident };
                new IncidentStageAction(uow) { ID = 1, Stage = stage, OwnerPersonID = 5 };
                var occurrenceIncident = new OccurrenceIncident(uow) { ID = 2 };
                new OccurrenceIncidentNote(uow) { ID = 1, OccurrenceIncident = occurrenceIncident };
                new OccurrenceIncidentRiskAssessment(uow) { ID = 1, OccurrenceIncident = occurrenceIncident };
                var occurrenceStage = new OccurrenceIncidentStage(uow) { ID = 1, OccurrenceIncident = occurrenceIncident };
                new OccurrenceIncidentStageAction(uow) { ID = 1, OccurrenceIncidentStage = occurrenceStage, OwnerPersonID = 6 };
                // IncidentID is a plain number (2), so the occurrence incident is looked up by
                // key, not reached through an association.
                new Occurrence(uow) { ID = 3, IncidentID = 2 };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var incident = uow.GetObjectByKey<Incident>(1);
                Assert.Single(incident.Notes);
                Assert.Equal(5, incident.Stages.Single().Actions.Single().OwnerPersonID);
                var occurrenceIncident = uow.GetObjectByKey<OccurrenceIncident>(uow.GetObjectByKey<Occurrence>(3).IncidentID);
                Assert.Single(occurrenceIncident.Notes);
                Assert.Single(occurrenceIncident.RiskAssessments);
                Assert.Equal(6, occurrenceIncident.Stages.Single().Actions.Single().OwnerPersonID);
            }
        }

        [Fact]
        public void ClassificationListTypeIsLoadedOnlyAndListsItsItems()
        {
            // The row is written straight to the store because constructing a
            // ClassificationListType throws.
            store.ModifyData(new InsertStatement("ClassificationListType",
                new Dictionary<string, object> { { "ID", 1 }, { "Name", "Hazards" }, { "IsArchived", true } }, null));
            using (var uow = NewUnit())
            {
                // Assert.Throws matches the exact type, so the constructor must throw
                // System.Exception itself and not a subclass.
                Assert.Throws<Exception>(() => new ClassificationListType(uow));
                var listType = uow.GetObjectByKey<ClassificationListType>(1);
                Assert.Equal("Hazards", listType.Name);
                Assert.True(listType.IsArchived);
                var root = new ClassificationItem(uow) { Name = "Fire", ListType = listType };
                new ClassificationItem(uow) { Name = "Smoke", ListType = listType, Parent = root };
                uow.CommitChanges();
            }
            using (var uow = NewUnit())
            {
                var listType = uow.Query<ClassificationListType>().Single(t => t.Name == "Hazards");
                // Child items count as well, so the list type holds both items, not only roots.
                Assert.Equal(2, listType.ClassificationItems.Count);
                Assert.Equal("Smoke", uow.Query<ClassificationItem>().Single(i => i.Name == "Fire").Children.Single().Name);
            }
        }
    }
}
