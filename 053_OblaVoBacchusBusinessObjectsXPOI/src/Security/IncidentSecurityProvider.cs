/*
 * Decides which Incident records a user may view by combining seven dynamic roles, each an
 * expression tree over Incident that the XPO security base class is given through GetDynamicRoles.
 * The roles cover the incident itself (creator, owner, raiser), its stages (creator, owner) and
 * the actions inside those stages (creator, owner). Creator and raiser roles compare a person ID
 * with CurrentUserID. Owner roles instead test membership in DeputisedUserIds and are built with
 * an Own_* securable command. The provider only accepts a permission provider for the
 * View_Incidents command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents.Security
{
    public sealed class IncidentSecurityProvider : XpoSecurityProviderBase<Incident, IncidentConditionalTranslator, IIncidentConditionalLookup>
    {
        public IncidentSecurityProvider( IDataLayer dbDataLayer, IPermissionProvider permissionProvider, IIncidentConditionalLookup conditionalLookupHelper, bool autoLoad = true)
            : base(dbDataLayer, permissionProvider, conditionalLookupHelper, autoLoad)
        {
            // A null permission provider passes this check and goes to the base unchanged; any
            // non-null provider bound to a command other than View_Incidents is rejected at
            // construction.
            if (permissionProvider != null && permissionProvider.Command != SecurableCommandID.View_Incidents)
                throw new InvalidOperationException("Capa module permission provider expected.");
        }

        /// <summary>
        /// Convenience overload that builds an XpoPermissionProvider for View_Incidents from the
        /// user ID, so the guard in the main constructor always passes; autoLoad keeps its default
        /// of true.
        /// </summary>
        public IncidentSecurityProvider(IDataLayer dbDataLayer, int currentUserId, IIncidentConditionalLookup conditionalLookupHelper)
            : this(dbDataLayer, new XpoPermissionProvider(SecurableCommandID.View_Incidents, currentUserId), conditionalLookupHelper)
        {

        }

        #region IXpoRoleProvider Members

        /// <summary>
        /// Builds a new list of seven role instances on every call. The order here only affects how
        /// the roles are listed, not what each one matches.
        /// </summary>
        protected override IEnumerable<IDynamicRoleBase<Incident, IncidentConditionalTranslator>> GetDynamicRoles()
        {
            return new List<IDynamicRoleBase<Incident, IncidentConditionalTranslator>>
            {
                new OwnerDynamicRole()
                , new CreatorDynamicRole()
                , new RaiserDynamicRole()
 
                , new StageOwnerDynamicRole()
                , new StageCreatorDynamicRole()
  
                , new StageActionOwnerDynamicRole()
                , new StageActionCreatorDynamicRole()
            };
        }

        #endregion
        #region IncidentDynamicRole

        /// <summary>
        /// Grants access when the incident's CreatedByPerson is the current user; it takes no
        /// securable command, unlike the deputy-based owner roles.
        /// </summary>
        private sealed class CreatorDynamicRole : XpoDynamicRoleBase<Incident, IncidentConditionalTranslator>
        {
            public CreatorDynamicRole() : base(DynamicRoleEnum.CreatorRole)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                return incident => incident.CreatedByPerson.ID == CurrentUserID;
            }
        }

        /// <summary>
        /// Deputy role tied to Own_Incident. It matches against the whole DeputisedUserIds
        /// collection rather than a single ID, so the owner's deputies match as well as the owner.
        /// </summary>
        private sealed class OwnerDynamicRole : XpoDynamicDeputyRoleBase<Incident, IncidentConditionalTranslator>
        {
            public OwnerDynamicRole() : base(DynamicRoleEnum.OwnerRole, SecurableCommandID.Own_Incident)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                // Contains over DeputisedUserIds is kept inside the expression tree so the base
                // class can translate it into a criteria test rather than run it in memory.
                return incident => DeputisedUserIds.Contains(incident.OwnerPerson.ID);
            }
        }

        private sealed class RaiserDynamicRole : XpoDynamicRoleBase<Incident, IncidentConditionalTranslator>
        {
            public RaiserDynamicRole() : base(DynamicRoleEnum.RaisingRole)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                return incident => incident.RaisingPerson.ID == CurrentUserID;
            }
        }

        #endregion

   
        
        #region StageDynamicRole

        /// <summary>
        /// Stage-level role: an incident matches when at least one of its IncidentStages was
        /// created by the current user. An incident with no stages never matches.
        /// </summary>
        private sealed class StageCreatorDynamicRole : XpoDynamicRoleBase<Incident, IncidentConditionalTranslator>
        {
            public StageCreatorDynamicRole() : base(DynamicRoleEnum.StageCreatorRole)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                return incident => incident.IncidentStages.Any(s => s.CreatedByPerson.ID == CurrentUserID);
            }
        }

        private sealed class StageOwnerDynamicRole : XpoDynamicDeputyRoleBase<Incident, IncidentConditionalTranslator>
        {
            public StageOwnerDynamicRole() : base(DynamicRoleEnum.StageOwnerRole, SecurableCommandID.Own_IncidentStage)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                // Nested Any: one stage whose owner is in DeputisedUserIds is enough to expose the
                // whole parent incident.
                return incident => incident.IncidentStages.Any(s => DeputisedUserIds.Contains(s.OwnerPerson.ID));
            }
        }

        #endregion



        #region StageActionDynamicRole

        private sealed class StageActionCreatorDynamicRole : XpoDynamicRoleBase<Incident, IncidentConditionalTranslator>
        {
            public StageActionCreatorDynamicRole() : base(DynamicRoleEnum.StageActionCreatorRole)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                // Two levels of Any: the incident matches if any action in any of its stages was
                // created by the current user. Incidents with no stages, or stages with no
                // actions, never match this role.
                return incident => incident.IncidentStages.Any(s => s.IncidentStageActions.Any(a => a.CreatedByPerson.ID == CurrentUserID));
            }
        }

        private sealed class StageActionOwnerDynamicRole : XpoDynamicDeputyRoleBase<Incident, IncidentConditionalTranslator>
        {
            /// <summary>
            /// Deputy role built on Own_IncidentStageAction; note its enum member is
            /// StageActionOwner, without the Role suffix used by the others.
            /// </summary>
            public StageActionOwnerDynamicRole() : base(DynamicRoleEnum.StageActionOwner, SecurableCommandID.Own_IncidentStageAction)
            {
            }

            public override Expression<Func<Incident, bool>> GetCriteriaExpression( Session session)
            {
                return incident => incident.IncidentStages.Any(s => s.IncidentStageActions.Any(a => DeputisedUserIds.Contains(a.OwnerPerson.ID)));
            }
        }

        #endregion
    }
}
