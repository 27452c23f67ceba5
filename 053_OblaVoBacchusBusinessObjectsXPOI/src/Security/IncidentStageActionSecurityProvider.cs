/*
 * Security provider for IncidentStageAction records in the Capa module. It extends the XPO
 * security base with the stage-action conditional translator and supplies seven dynamic roles,
 * each a LINQ expression testing the current user, or the users they deputise for, against a
 * person on the action, its stage or the parent incident. The shorter constructor builds a Capa
 * permission provider from a user id and hands it to the main constructor, which rejects a
 * provider for any other command.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using DevExpress.Xpo;

using Garnoro.BusinessObjects.XPO.Security;

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    public sealed class IncidentStageActionSecurityProvider : XpoSecurityProviderBase<IncidentStageAction, IncidentStageActionConditionalTranslator, IIncidentConditionalLookup>
    {
        public IncidentStageActionSecurityProvider(IDataLayer dbDataLayer, IPermissionProvider permissionProvider, IIncidentConditionalLookup conditionalLookupHelper, bool autoLoad = true)
            : base(dbDataLayer, permissionProvider, conditionalLookupHelper, autoLoad)
        {
            // A null provider passes this check; only a non-null provider whose Command is not
            // Capa throws.
            if (permissionProvider != null && permissionProvider.Command != SecurableCommandID.Capa)
            {
                throw new InvalidOperationException("Capa module permission provider expected.");
            }
        }

        /// <summary>
        /// Builds an XpoPermissionProvider for Capa from the user id, so the main constructor's
        /// check passes; autoLoad keeps its default of true.
        /// </summary>
        public IncidentStageActionSecurityProvider(IDataLayer dbDataLayer, int currentUserId, IIncidentConditionalLookup conditionalLookupHelper)
            : this(dbDataLayer, new XpoPermissionProvider(SecurableCommandID.Capa, currentUserId), conditionalLookupHelper)
        {
        }

        /// <summary>
        /// Returns three incident-level roles, then two stage roles, then two stage-action roles,
        /// as new instances on each call.
        /// </summary>
        protected override IEnumerable<IDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>> GetDynamicRoles()
        {
            return new List<IDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>>
            {
                new OwnerDynamicRole(),
                new CreatorDynamicRole(),
                new RaiserDynamicRole(),

                new StageOwnerDynamicRole(),
                new StageCreatorDynamicRole(),
                new StageActionOwnerDynamicRole(),
                new StageActionCreatorDynamicRole()
            };   
        }

        /// <summary>
        /// Matches actions whose parent incident, reached through IncidentStage.Incident, was
        /// created by the current user.
        /// </summary>
        private sealed class CreatorDynamicRole : XpoDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public CreatorDynamicRole()
                : base(DynamicRoleEnum.RecordCreator)
            {
            }

            /// <summary>
            /// The expression becomes a query, so each navigation step must exist on the persistent
            /// model.
            /// </summary>
            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => action.IncidentStage.Incident.CreatedByPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Deputy role keyed to the IncidentApprove command: matches when the incident's owner is
        /// in DeputisedUserIds, the id list from the deputy base.
        /// </summary>
        private sealed class OwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public OwnerDynamicRole()
                : base(DynamicRoleEnum.RecordOwner, SecurableCommandID.IncidentApprove)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                // Contains over the id list admits actions under incidents owned by any listed
                // user, not one fixed id.
                return action => DeputisedUserIds.Contains(action.IncidentStage.Incident.OwnerPerson.ID);
            }
        }

        /// <summary>
        /// Matches actions whose parent incident was raised by the current user.
        /// </summary>
        private sealed class RaiserDynamicRole : XpoDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public RaiserDynamicRole()
                : base(DynamicRoleEnum.RecordRaiser)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => action.IncidentStage.Incident.RaisingPerson.ID == CurrentUserID;
            }
        }

        #region Stage
        /// <summary>
        /// Compares the stage's creator, one level up from the action, instead of the incident's.
        /// </summary>
        private sealed class StageCreatorDynamicRole : XpoDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public StageCreatorDynamicRole()
                : base(DynamicRoleEnum.StageCreator)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => action.IncidentStage.CreatedByPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Stage owner role built on the IncidentStageSkip command; tests the stage's owner against
        /// DeputisedUserIds.
        /// </summary>
        private sealed class StageOwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public StageOwnerDynamicRole()
                : base(DynamicRoleEnum.StageOwner, SecurableCommandID.IncidentStageSkip)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => DeputisedUserIds.Contains(action.IncidentStage.OwnerPerson.ID);
            }
        }
        #endregion

        #region Stage Action
        /// <summary>
        /// Matches on the action's own creator, with no navigation to stage or incident.
        /// </summary>
        private sealed class StageActionCreatorDynamicRole : XpoDynamicRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public StageActionCreatorDynamicRole()
                : base(DynamicRoleEnum.StageActionCreator)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => action.CreatedByPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Deputy role for IncidentStageActionComplete: passes when the action's owner is one of
        /// DeputisedUserIds.
        /// </summary>
        private sealed class StageActionOwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStageAction, IncidentStageActionConditionalTranslator>
        {
            public StageActionOwnerDynamicRole()
                : base(DynamicRoleEnum.StageActionOwner, SecurableCommandID.IncidentStageActionComplete)
            {
            }

            public override Expression<Func<IncidentStageAction, bool>> GetCriteriaExpression(Session session)
            {
                return action => DeputisedUserIds.Contains(action.OwnerPerson.ID);
            }
        }
        #endregion
    }
}
