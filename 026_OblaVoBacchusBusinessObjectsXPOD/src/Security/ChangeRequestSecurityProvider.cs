/*
 * Builds the row-level access rules for change requests. The provider passes a data layer, a
 * permission provider and a conditional lookup to the shared XPO security base, and supplies a
 * fixed set of dynamic roles. Each role is a nested class that names a DynamicRoleEnum value and
 * returns a LINQ expression over ChangeRequest. The expression compares a related person's ID with
 * CurrentUserID or, for the two deputy roles, with DeputisedUserIds. The people it reaches are on
 * the change request itself, on the revision it was raised against (including that revision's
 * approval cycle, actions and copy holders), or on the parent document's reviews and notes.
 */
using Garnoro.BusinessObjects.XPO.Security;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
    public sealed class ChangeRequestSecurityProvider : XpoSecurityProviderBase<ChangeRequest, ChangeRequestConditionalTranslator, IDocumentsConditionalLookup>
    {
        /// <summary>
        /// The base constructor runs before the check, so whatever it does with autoLoad happens
        /// before an InvalidOperationException can be thrown. Only a non-null provider is checked,
        /// so a null provider reaches the base without complaint. A provider built for any command
        /// other than DocSearch is rejected.
        /// </summary>
        public ChangeRequestSecurityProvider(IDataLayer dbDataLayer, IPermissionProvider permissionProvider, IDocumentsConditionalLookup conditonalLookupHelper, bool autoLoad = true)
            : base(dbDataLayer, permissionProvider, conditonalLookupHelper, autoLoad)
        {
            if (permissionProvider != null && permissionProvider.Command != SecurableCommandID.DocSearch)
                throw new InvalidOperationException("Document module permission provider expected.");
        }

        /// <summary>
        /// Builds the provider itself for DocSearch and the given user, so the command check in the
        /// other constructor always passes. autoLoad keeps its default of true.
        /// </summary>
        public ChangeRequestSecurityProvider(IDataLayer dbDataLayer, int currentUserId, IDocumentsConditionalLookup conditonalLookupHelper)
            : this(dbDataLayer, new XpoPermissionProvider(SecurableCommandID.DocSearch, currentUserId), conditonalLookupHelper)
        {
        }

        /// <summary>
        /// Returns a new list of fourteen roles on each call. The list order differs from the order
        /// of the class declarations below. A new role takes effect only once it is added here as
        /// well as declared.
        /// </summary>
        protected override IEnumerable<IDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>> GetDynamicRoles()
        {
            List<IDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>> result =
                new List<IDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>>()
                {
                    new OwnerDynamicRole(),
                    new AuthorDynamicRole(),
                    new CreatorDynamicRole(),
                    new CopyHolderDynamicRole(),
                    new NotifiedOnlyDynamicRole(),
                    new ApproverDynamicRole(),
                    new ChangeRequestRaiserDynamicRole(),
                    new ChangeRequestOwnerDynamicRole(),
                    new ReviewerDynamicRole(),
                    new ActionOwnerDynamicRole(),
                    new ActionCreatorDynamicRole(),
                    new ReviewOwnerDynamicRole(),
                    new SubmitterDynamicRole(),
                    new NoteCreatorDynamicRole(),
                };

            return result;
        }


        /// <summary>
        /// Matches change requests whose target revision is owned by the current user. The session
        /// parameter is unused here and in every other role.
        /// </summary>
        private sealed class OwnerDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public OwnerDynamicRole()
                : base(DynamicRoleEnum.RevisionOwner)
            { }

            /// <summary>
            /// The result is an expression tree rather than a compiled delegate, so the navigation
            /// chain can be turned into a query instead of being run in memory.
            /// </summary>
            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.OwnerPerson.ID == CurrentUserID;
            }
        }

        private sealed class AuthorDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public AuthorDynamicRole()
                : base(DynamicRoleEnum.RevisionAuthor)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.AuthorPerson.ID == CurrentUserID;
            }
        }

        private sealed class CreatorDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public CreatorDynamicRole()
                : base(DynamicRoleEnum.RevisionCreator)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.CreatedByPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// This is a deputy role, so it carries a second command, DocSearchDepute, alongside its
        /// role value. Its expression tests membership in DeputisedUserIds rather than equality
        /// with CurrentUserID.
        /// </summary>
        private sealed class CopyHolderDynamicRole : XpoDynamicDeputyRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public CopyHolderDynamicRole()
                : base(DynamicRoleEnum.RevisionCopyHolder, SecurableCommandID.DocSearchDepute)
            { }

            /// <summary>
            /// One matching copy holder is enough to match. A revision with no copy holders never
            /// matches.
            /// </summary>
            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return
                    changeRequest =>
                        changeRequest.RaisedAgainstRevision.CopyHolders.Any(
                            r => DeputisedUserIds.Contains(r.Person.ID));
            }
        }

        /// <summary>
        /// Unlike the copy holder role, this compares with CurrentUserID only, so deputised users
        /// do not match through notifications.
        /// </summary>
        private sealed class NotifiedOnlyDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public NotifiedOnlyDynamicRole()
                : base(DynamicRoleEnum.RevisionNotifiedOnly)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.NotifiedOnlys.Any(n => n.Person.ID == CurrentUserID);
            }
        }

        /// <summary>
        /// Only the initiator of the revision's current approval cycle matches; initiators of
        /// earlier cycles do not.
        /// </summary>
        private sealed class SubmitterDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public SubmitterDynamicRole()
                : base(DynamicRoleEnum.RevisionSubmitter)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return
                    changeRequest =>
                        changeRequest.RaisedAgainstRevision.CurrentApprovalCycle.InitiatorPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Uses DocApproveDepute rather than DocSearchDepute, so the deputies counted here can
        /// differ from those of the copy holder role.
        /// </summary>
        private sealed class ApproverDynamicRole : XpoDynamicDeputyRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ApproverDynamicRole()
                : base(DynamicRoleEnum.RevisionApprover, SecurableCommandID.DocApproveDepute)
            { }

            /// <summary>
            /// The lambda parameter is named revision but holds a ChangeRequest. Only approval
            /// items of the current cycle are searched, and one item whose notified person is in
            /// DeputisedUserIds is enough.
            /// </summary>
            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return
                    revision =>
                        revision.RaisedAgainstRevision.CurrentApprovalCycle.ApprovalItems.Any(
                            i => DeputisedUserIds.Contains(i.NotifiedPerson.ID));
            }
        }

        /// <summary>
        /// This role and the next read people stored on the change request itself rather than on
        /// the revision it was raised against.
        /// </summary>
        private sealed class ChangeRequestRaiserDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ChangeRequestRaiserDynamicRole()
                : base(DynamicRoleEnum.ChangeRequestRaiser)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedByPerson.ID == CurrentUserID;
            }
        }

        private sealed class ChangeRequestOwnerDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ChangeRequestOwnerDynamicRole()
                : base(DynamicRoleEnum.ChangeRequestOwner)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.OwnerPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Goes up to the revision's Document, so a review of any revision of that document counts.
        /// It needs a review containing at least one action whose reviewer is the current user.
        /// </summary>
        private sealed class ReviewerDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ReviewerDynamicRole()
                : base(DynamicRoleEnum.Reviewer)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                // For example, a user who reviewed one action in one review of the document
                // matches every change request raised against any revision of that document.
                return changeRequest => changeRequest.RaisedAgainstRevision.Document.Reviews.Any(r => r.Actions.Any(a => a.ReviewerPerson.ID == CurrentUserID));
            }
        }

        /// <summary>
        /// This role and the next search the actions attached to the target revision, not those of
        /// the whole document.
        /// </summary>
        private sealed class ActionOwnerDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ActionOwnerDynamicRole()
                : base(DynamicRoleEnum.ActionOwner)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.DocumentActions.Any(a => a.OwnerPerson.ID == CurrentUserID);
            }
        }

        private sealed class ActionCreatorDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ActionCreatorDynamicRole()
                : base(DynamicRoleEnum.ActionCreator)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.DocumentActions.Any(a => a.CreatedByPerson.ID == CurrentUserID);
            }
        }

        /// <summary>
        /// Unlike the reviewer role, this checks the person recorded on the review itself, not the
        /// reviewers of its actions.
        /// </summary>
        private sealed class ReviewOwnerDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public ReviewOwnerDynamicRole()
                : base(DynamicRoleEnum.ReviewOwner)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.Document.Reviews.Any(r => r.ReviewedByPerson.ID == CurrentUserID);
            }
        }

        /// <summary>
        /// Searches notes on the parent document, so a note made anywhere on that document grants
        /// the match.
        /// </summary>
        private sealed class NoteCreatorDynamicRole : XpoDynamicRoleBase<ChangeRequest, ChangeRequestConditionalTranslator>
        {
            public NoteCreatorDynamicRole()
                : base(DynamicRoleEnum.NoteCreator)
            { }

            public override System.Linq.Expressions.Expression<Func<ChangeRequest, bool>> GetCriteriaExpression(Session session)
            {
                return changeRequest => changeRequest.RaisedAgainstRevision.Document.Notes.Any(n => n.CreatedByPerson.ID == CurrentUserID);
            }
        }
    }
}
