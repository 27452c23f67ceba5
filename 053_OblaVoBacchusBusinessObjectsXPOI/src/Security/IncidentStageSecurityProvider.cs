/*
 * Defines record-level security for incident stages in the Capa module. The provider hands its
 * base class seven dynamic roles, each giving an expression that picks the stages a user is linked
 * to through the parent incident, the stage itself or the stage's actions. Deputy roles test a
 * person ID against DeputisedUserIds and pass a deputy command to their base; the others compare a
 * person ID with CurrentUserID. The constructors require a Capa-command permission provider, and
 * the second one builds that provider from a bare user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garnoro.BusinessObjects.XPO.Security;
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    /// <summary>
    /// Lookup used as the provider's third type argument; beyond the base conditional lookup and
    /// data-layer support it offers hierarchical source-type and department nodes.
    /// </summary>
    public interface IIncidentConditionalLookup : IConditionalLookup, IDataLayerSupport
    {
        IEnumerable<IHierarchicalNode> IncidentSourceType { get; }
        IEnumerable<IHierarchicalNode> Departments { get; }
    }

    public sealed class IncidentStageSecurityProvider : XpoSecurityProviderBase<IncidentStage, IncidentStageConditionalTranslator, IIncidentConditionalLookup>
    {
        #region Roles

        /// <summary>
        /// Matches stages whose parent incident's owner is among DeputisedUserIds; the
        /// DeputyIncident command is handed to the deputy base together with the role.
        /// </summary>
        private sealed class OwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public OwnerDynamicRole()
                : base(DynamicRoleEnum.OwnerRole, SecurableCommandID.DeputyIncident)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // The session argument is ignored; the criteria depend only on the stage's
                // navigation path and the base's DeputisedUserIds.
                return stage => DeputisedUserIds.Contains(stage.Incident.OwnerPerson.ID);
            }
        }

        private sealed class CreatorDynamicRole : XpoDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public CreatorDynamicRole()
                : base(DynamicRoleEnum.CreatorRole)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // No deputy set here: only the exact user who created the parent incident matches.
                return stage => stage.Incident.CreatedByPerson.ID == CurrentUserID;
            }
        }

        private sealed class RaiserDynamicRole : XpoDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public RaiserDynamicRole()
                : base(DynamicRoleEnum.Raiser)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // Same shape as the creator role but keyed on the incident's raising person.
                return stage => stage.Incident.RaisingPerson.ID == CurrentUserID;
            }
        }

        private sealed class StageOwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public StageOwnerDynamicRole()
                : base(DynamicRoleEnum.StageOwner, SecurableCommandID.DeputyIncidentEvent)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // Unlike the owner role, this tests the stage's own owner rather than the
                // incident's, under the DeputyIncidentEvent command.
                return stage => DeputisedUserIds.Contains(stage.OwnerPerson.ID);
            }
        }

        private sealed class StageCreatorDynamicRole : XpoDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public StageCreatorDynamicRole()
                : base(DynamicRoleEnum.StageCreator)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // Stage-level counterpart of the creator role: the stage's creator, not the
                // incident's.
                return stage => stage.CreatedByPerson.ID == CurrentUserID;
            }
        }

        private sealed class StageActionOwnerDynamicRole : XpoDynamicDeputyRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public StageActionOwnerDynamicRole()
                : base(DynamicRoleEnum.StageActionOwner, SecurableCommandID.DeputyIncidentEventAction)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // A stage matches if at least one of its actions has an owner in DeputisedUserIds;
                // a stage with no actions never matches through this role.
                return stage => stage.IncidentStageActions.Any(a => DeputisedUserIds.Contains(a.OwnerPerson.ID));
            }
        }

        private sealed class StageActionCreatorDynamicRole : XpoDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>
        {
            public StageActionCreatorDynamicRole()
                : base(DynamicRoleEnum.StageActionCreator)
            {
            }

            public override Expression<Func<IncidentStage, bool>> GetCriteriaExpression(Session session = null)
            {
                // Any single action created by the current user is enough to match its whole
                // stage.
                return stage => stage.IncidentStageActions.Any(a => a.CreatedByPerson.ID == CurrentUserID);
            }
        }
        #endregion
        public IncidentStageSecurityProvider(IDataLayer dbDataLayer, IPermissionProvider permissionProvider, IIncidentConditionalLookup conditionalLookupHelper, bool autoLoad = true)
            : base(dbDataLayer, permissionProvider, conditionalLookupHelper, autoLoad)
        {
            // A null provider is allowed through; any non-Capa command throws, but only after the
            // base constructor has already run with that provider.
            if (permissionProvider != null && permissionProvider.Command != SecurableCommandID.Capa)
                throw new InvalidOperationException("Capa module permission provider expected.");
        }

        /// <summary>
        /// Convenience overload: wraps the user id in a Capa XpoPermissionProvider and leaves
        /// autoLoad at its default of true, so the Capa check above always passes.
        /// </summary>
        public IncidentStageSecurityProvider(IDataLayer dbDataLayer, int currentUserId, IIncidentConditionalLookup conditionalLookupHelper)
            : this(dbDataLayer, new XpoPermissionProvider(SecurableCommandID.Capa, currentUserId), conditionalLookupHelper)
        {
        }

        protected override IEnumerable<IDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>> GetDynamicRoles()
        {
            // Fresh role instances are created on every call.
            var roles = new List<IDynamicRoleBase<IncidentStage, IncidentStageConditionalTranslator>>
                {
                    new OwnerDynamicRole(),
                    new CreatorDynamicRole(),
                    new RaiserDynamicRole(),
                    new StageOwnerDynamicRole(),
                    new StageCreatorDynamicRole(),
                    new StageActionOwnerDynamicRole(),
                    new StageActionCreatorDynamicRole(),
                };

            return roles;
        }
    }
}
