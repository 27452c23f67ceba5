/*
 * Decides which users hold a dynamic role on a document revision, one role for each relationship
 * such as owner, author, approver or copy holder. The provider is a documents-module form of
 * XpoSecurityProviderBase and can be built from a ready permission provider or from a user ID.
 * GetDynamicRoles gives the base fourteen nested role objects. Each role returns a predicate over
 * Revision that compares a related person's ID with CurrentUserID or, for the two deputy roles,
 * checks membership in DeputisedUserIds; both values come from the role base classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Xpo.Common;
using Garnoro.BusinessObjects.XPO.Security;


namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
	public sealed class RevisionSecurityProvider : XpoSecurityProviderBase<Revision, RevisionConditionalTranslator, IDocumentsConditionalLookup>
	{
		public RevisionSecurityProvider( IDataLayer dbDataLayer, IPermissionProvider permissionProvider, IDocumentsConditionalLookup conditonalLookupHelper, bool autoLoad = true ) : base( dbDataLayer, permissionProvider, conditonalLookupHelper, autoLoad )
		{
			// A null permission provider passes this check. A non-null one must be scoped to the
			// documents module, so a provider built for another module fails at construction
			// instead of granting rights for the wrong command.
			if( permissionProvider != null && permissionProvider.Command != SecurableCommandID.Module_DocumentsModule )
				throw new InvalidOperationException( "Document module permission provider expected." );
		}

		/// <summary>
		/// Builds the permission provider itself for the documents module and the given user, so
		/// the guard above always passes; autoLoad keeps its default of true.
		/// </summary>
		public RevisionSecurityProvider( IDataLayer dbDataLayer, int currentUserId, IDocumentsConditionalLookup conditonalLookupHelper ) : this( dbDataLayer, new XpoPermissionProvider( SecurableCommandID.Module_DocumentsModule, currentUserId ), conditonalLookupHelper ) { }

		protected override IEnumerable<IDynamicRoleBase<Revision, RevisionConditionalTranslator>> GetDynamicRoles()
		{
			// A new list is built on each call, holding one instance of every nested role class
			// below. Adding a role class has no effect until it is also added to this list.
			return new List<IDynamicRoleBase<Revision, RevisionConditionalTranslator>>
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
                new NoteCreatorDynamicRole()
			};
		}

		sealed class OwnerDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public OwnerDynamicRole() : base( DynamicRoleEnum.Owner ) { }

			/// <summary>
			/// The predicate is returned as an expression tree rather than a compiled delegate, so
			/// its structure stays open to inspection. CurrentUserID is read from the role base
			/// when the expression is evaluated.
			/// </summary>
			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision => revision.OwnerPerson.ID == CurrentUserID;
			}
		}
		sealed class AuthorDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public AuthorDynamicRole() : base( DynamicRoleEnum.Author ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision => revision.AuthorPerson.ID == CurrentUserID;
			}
		}
		sealed class ChangeRequestOwnerDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ChangeRequestOwnerDynamicRole() : base( DynamicRoleEnum.ChangeRequestOwner ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Matches if the user owns any change request on this revision; the raiser role
				// below tests the same collection against RaisedByPerson instead.
				return revision => revision.ChangeRequests.Any( r => r.OwnerPerson.ID == CurrentUserID );
			}
		}
		sealed class ChangeRequestRaiserDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ChangeRequestRaiserDynamicRole() : base( DynamicRoleEnum.ChangeRequestRaiser ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision => revision.ChangeRequests.Any( r => r.RaisedByPerson.ID == CurrentUserID );
			}
		}
		sealed class CopyHolderDynamicRole : XpoDynamicDeputyRoleBase<Revision, RevisionConditionalTranslator>
		{
			/// <summary>
			/// As a deputy role it also takes the command that controls deputising copy holders,
			/// which is passed to the deputy base.
			/// </summary>
			public CopyHolderDynamicRole() : base( DynamicRoleEnum.CopyHolder, SecurableCommandID.Module_DocumentsModule_DeputiseCopyHolders ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Tests membership in DeputisedUserIds rather than equality with CurrentUserID, so
				// a revision matches when any copy holder's person ID is in that set.
				return revision => revision.CopyHolders.Any( r => DeputisedUserIds.Contains( r.Person.ID ) );
			}
		}
		sealed class CreatorDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public CreatorDynamicRole() : base( DynamicRoleEnum.Creator ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision => revision.CreatedByPerson.ID == CurrentUserID;
			}
		}

		sealed class NoteCreatorDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public NoteCreatorDynamicRole() : base( DynamicRoleEnum.NoteCreator ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Notes are reached through the revision's Document, so the match depends on the
				// document's notes and not on anything stored on the revision itself.
				return revision => revision.Document.Notes.Any( n => n.CreatedByPerson.ID == CurrentUserID );
			}
		}
		sealed class ReviewOwnerDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ReviewOwnerDynamicRole() : base( DynamicRoleEnum.ReviewOwner ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Matches the person who reviewed a review of the document. ReviewerDynamicRole
				// instead looks one level deeper, at the reviewer on each action inside those
				// reviews.
				return revision => revision.Document.Reviews.Any( r => r.ReviewedByPerson.ID == CurrentUserID );
			}
		}
		sealed class ApproverDynamicRole : XpoDynamicDeputyRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ApproverDynamicRole() : base( DynamicRoleEnum.Approver, SecurableCommandID.Module_DocumentsModule_DeputiseApprovers ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Only the current approval cycle is searched, so approval items from earlier
				// cycles grant nothing; matching uses DeputisedUserIds tied to the approver
				// deputise command.
				return revision =>
					revision.CurrentApprovalCycle.ApprovalItems.Any( i => DeputisedUserIds.Contains( i.NotifiedPerson.ID ) );
			}
		}
		sealed class ReviewerDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ReviewerDynamicRole() : base( DynamicRoleEnum.Reviewer ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision =>
					revision.Document.Reviews.Any( r =>
						r.Actions.Any( a => a.ReviewerPerson.ID == CurrentUserID ) );

			}
		}
		sealed class ActionOwnerDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ActionOwnerDynamicRole() : base( DynamicRoleEnum.ActionOwner ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Actions are taken from the revision's own DocumentActions, not through Document;
				// ActionCreatorDynamicRole differs only in matching CreatedByPerson.
				return revision => revision.DocumentActions.Any( a => a.OwnerPerson.ID == CurrentUserID );
			}
		}
		sealed class ActionCreatorDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public ActionCreatorDynamicRole() : base( DynamicRoleEnum.ActionCreator ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				return revision => revision.DocumentActions.Any( a => a.CreatedByPerson.ID == CurrentUserID );
			}
		}
		sealed class SubmitterDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public SubmitterDynamicRole() : base( DynamicRoleEnum.Submitter ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session ) 
			{
				// Matches only the initiator of the current approval cycle, so a user who started
				// an earlier cycle does not count as a submitter.
				return revision => revision.CurrentApprovalCycle.InitiatorPerson.ID == CurrentUserID;
			}
		}
		sealed class NotifiedOnlyDynamicRole : XpoDynamicRoleBase<Revision, RevisionConditionalTranslator>
		{
			public NotifiedOnlyDynamicRole() : base( DynamicRoleEnum.NotifiedOnly ) { }

			public override Expression<Func<Revision, bool>> GetCriteriaExpression( Session session )
			{
				// Matches if the user appears in the revision's NotifiedOnlys collection; unlike
				// the copy holder role, deputies are not taken into account.
				return revision => revision.NotifiedOnlys.Any( n => n.Person.ID == CurrentUserID );
			}
		}
	}
}
