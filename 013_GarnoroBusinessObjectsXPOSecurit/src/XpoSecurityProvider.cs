/*
 * Builds an XPO filter criterion that limits which objects of type T the current user may see. It
 * combines static roles, made from static and user permissions, with dynamic roles that a subclass
 * supplies. RefreshCriteria works in a fixed order: it clears Criteria, loads permissions, and
 * builds static roles. If any static role is unconditional it stops there and leaves Criteria
 * null. Otherwise it builds the dynamic roles, gives each one the current user and the deputy ids,
 * applies the dynamic permissions, and ORs every non-null role criterion into Criteria. The
 * interfaces describe the collaborators, and all of them share the data-layer contract.
 */
using System.Collections;
using OblaVo;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace Garnoro.BusinessObjects.XPO.Security
{
    /// <summary>
    /// In XpoSecurityProviderBase, UpdateDataLayer passes the new layer to every role built so far
    /// and only then calls OnDataLayerUpdated.
    /// </summary>
    public interface IDataLayerSupport
    {
        IDataLayer DataLayer { get; }
        void UpdateDataLayer(IDataLayer dataLayer);
        void OnDataLayerUpdated();
    }

    public interface IConditionalLookup : IDataLayerSupport
    {
        IEnumerable<IHierarchicalNode> GetHierarchicalCollection(string listName);
    }

    public interface IXpoSecurityProvider<out T> : IDataLayerSupport
        where T : IXpoBase
    {
        CriteriaOperator Criteria { get; }
    }

    public interface IXpoCriteriaPatcherUserProxy
    {
        void InitUser(int userId);
        void ResetUser(int userId);
        void RemoveUser(int userId);
        void ResetCache();
    }

    public interface IXpoUserSecurityCache
    {
        CriteriaOperator GetSecurityCriteria(XPClassInfo classInfo, int currentUserId);
        void InitUser(int userId);
        void ResetUser(int userId);
        void RemoveUser(int userId);
        void ResetUsers();
        void RemoveStaleProviders(TimeSpan? staleThreashold);
    }

    /// <summary>
    /// The base provider calls LoadPermissions with a database session and the shared in-memory
    /// session, and reads the other members after that call.
    /// </summary>
    public interface IPermissionProvider
    {
        void LoadPermissions(ISessionProvider database, ISessionProvider memory);

        IEnumerable<IPermission> StaticPermissions { get; }

        IEnumerable<IPermission> DynamicPermissions { get; }

        IEnumerable<IPermission> UserPermissions { get; }

        IEnumerable<IPermission> Permissions { get; }

        /// <summary>
        /// Maps an integer command id to the ids of the users whose deputy roles for that command
        /// are added to DeputisedUserIds.
        /// </summary>
        IDictionary<int, ICollection<int>> DeputyCommands { get; }

        SecurableCommandID Command { get; }

        SecurableObjectType ObjectType { get; }

        DynamicRoleEnum Role { get; }

        int CurrentUserID { get; }
    }

    /// <summary>
    /// A null Criteria adds nothing to the provider's OR group. An IsConditional of false counts as
    /// an unconditional grant and ends RefreshCriteria before the dynamic roles are built.
    /// </summary>
    public interface IRoleBase<out T> : IDataLayerSupport
        where T : IConditionalTranslator
    {
        CriteriaOperator Criteria { get; }

        bool IsConditional { get; }

        IPermission Permission { get; }

        T ConditionalTranslator { get; }
    }

    public interface IConditionalTranslator : IDataLayerSupport
    {
        CriteriaOperator GetConditionalCriteira();
        DynamicStateDefinition StateDefinition { get; }
    }

    /// <summary>
    /// For each matching dynamic permission the provider calls UpdateDataLayer, then SetPermission,
    /// then UpdateCriteria with the in-memory session. GetExpression calls GetCriteriaExpression
    /// directly.
    /// </summary>
    public interface IDynamicRoleBase<T, out TU> : IRoleBase<TU>, IDataLayerSupport
        where T : IXpoBase
        where TU : IConditionalTranslator
    {
        void UpdateCriteria(Session session);
        void SetPermission(IPermission permission, IConditionalLookup lookup);
        Expression<Func<T, bool>> GetCriteriaExpression(Session session);
        DynamicRoleEnum Role { get; }
        int CurrentUserID { get; set; }
    }

    /// <summary>
    /// Members without a value count up from the one before, so CapaOwner is 4,
    /// CapaStageActionCreator is 9 and DocumentAuthor is 16. These numbers are compared with a
    /// permission's AppliesToDynamicRoleID, so they must stay fixed.
    /// </summary>
    [Flags]
    public enum DynamicRoleEnum
    {
        None = 0,

        CapaRaiser = 0x3,
        CapaOwner,
        CapaCreator,
        CapaStageOwner,
        CapaStageCreator,
        CapaStageActionOwner,
        CapaStageActionCreator,

        DocumentOwner = 0xF,
        DocumentAuthor,
        DocumentChangeRequestRaiser,
        DocumentChangeRequestOwner,
        DocumentCopyholder,
        DocumentReviewOwner,
        DocumentApprover,
        DocumentSubmitter,
        DocumentCreator,

        DocumentNoteCreator = 0x1F,

        /// <summary>
        /// 0x3B is 59, so the document action roles run from 59 to 62.
        /// </summary>
        DocumentActionOwner = 0x3B,
        DocumentActionCreator,
        DocumentReviewer,
        DocumentNotifiedOnly,

        OccurrenceRaiser = 0x2F,
        OccurrenceReporter,
        OccurrenceIncidentStageOwner,
        OccurrenceIncidentStageCreator,
        OccurrenceIncidentRiskAssessmentOwner,
        OccurrenceIncidentRiskAssessmentCreator,
        /// <summary>
        /// 0x36 is 54, so 53 is left out after OccurrenceIncidentRiskAssessmentCreator at 52.
        /// </summary>
        OccurrenceIncidentOwner = 0x36,
        OccurrenceIncidentNoteCreator,
        OccurrenceIncidentCreator,
        OccurrenceIncidentActionOwner,
        OccurrenceIncidentActionCreator,

        // Names the module providers use: incidents (Capa) and documents (revisions, change requests).
        RaisingRole = CapaRaiser,
        /// <summary>
        /// Each alias has the same number as its target, so it matches the same permissions.
        /// </summary>
        Raiser = CapaRaiser,
        RecordRaiser = CapaRaiser,
        OwnerRole = CapaOwner,
        RecordOwner = CapaOwner,
        CreatorRole = CapaCreator,
        RecordCreator = CapaCreator,
        StageOwnerRole = CapaStageOwner,
        StageOwner = CapaStageOwner,
        StageCreatorRole = CapaStageCreator,
        StageCreator = CapaStageCreator,
        StageActionOwner = CapaStageActionOwner,
        StageActionCreatorRole = CapaStageActionCreator,
        StageActionCreator = CapaStageActionCreator,

        Owner = DocumentOwner,
        RevisionOwner = DocumentOwner,
        Author = DocumentAuthor,
        RevisionAuthor = DocumentAuthor,
        ChangeRequestRaiser = DocumentChangeRequestRaiser,
        ChangeRequestOwner = DocumentChangeRequestOwner,
        CopyHolder = DocumentCopyholder,
        RevisionCopyHolder = DocumentCopyholder,
        ReviewOwner = DocumentReviewOwner,
        Approver = DocumentApprover,
        RevisionApprover = DocumentApprover,
        Submitter = DocumentSubmitter,
        RevisionSubmitter = DocumentSubmitter,
        Creator = DocumentCreator,
        RevisionCreator = DocumentCreator,
        NoteCreator = DocumentNoteCreator,
        ActionOwner = DocumentActionOwner,
        ActionCreator = DocumentActionCreator,
        Reviewer = DocumentReviewer,
        NotifiedOnly = DocumentNotifiedOnly,
        RevisionNotifiedOnly = DocumentNotifiedOnly
    }

    /// <summary>
    /// BuildDynamicCriterion fills DeputisedUserIds with the current user and with the deputy ids
    /// that the permission provider lists for CommandId.
    /// </summary>
    public interface IDynamicDeputyRole
    {
        SecurableCommandID CommandId { get; }

        ICollection<int> DeputisedUserIds { get; set; }
    }

    public abstract class XpoSecurityProviderBase<T, TU, TUU> : IXpoSecurityProvider<T>
        where T : IXpoBase
        where TU : IConditionalTranslator
        where TUU : IConditionalLookup
    {
        /// <summary>
        /// 1 = 0 is false for every row, so a group that holds only this operand returns nothing.
        /// </summary>
        private const string InvalidCriteriaString = "1 = 0";

        /// <summary>
        /// Each provider has its own in-memory store. The session opened on it is passed to
        /// LoadPermissions and to the dynamic roles' UpdateCriteria and GetCriteriaExpression.
        /// </summary>
        private readonly IDataLayer mInMemoryDataLayer;
        private readonly IPermissionProvider mPermissionProvider;
        private readonly TUU mConditonalLookup;

        /// <summary>
        /// Rebuilt from scratch on every refresh and sorted so that unconditional roles come first.
        /// </summary>
        private readonly List<IRoleBase<TU>> mStaticRoles = new List<IRoleBase<TU>>();
        /// <summary>
        /// Stays null until BuildDynamicCriterion runs, and stays null when a static role grants
        /// unconditionally. UpdateDataLayerInternal and UpdateCriteria rely on when it is set.
        /// </summary>
        private IEnumerable<IDynamicRoleBase<T, TU>> mDynamicRoles;
        private Session mInMemorySession;

        /// <summary>
        /// Called once per refresh and again on each GetExpression call, and both callers change
        /// state on the roles it returns. Any deputy role it returns needs a non-null, writable
        /// DeputisedUserIds, because BuildDynamicCriterion adds to it.
        /// </summary>
        protected abstract IEnumerable<IDynamicRoleBase<T, TU>> GetDynamicRoles();

        /// <summary>
        /// A static constructor runs once for each closed generic type, so each one parses the
        /// invalid criterion once.
        /// </summary>
        static XpoSecurityProviderBase()
        {
            SecurityInvalidCrtieria = CriteriaOperator.Parse(InvalidCriteriaString);
        }

        /// <summary>
        /// DataLayer must be set before RefreshCriteria, because LoadPermissions opens a session on
        /// it.
        /// </summary>
        protected XpoSecurityProviderBase(IDataLayer dbDataLayer, IPermissionProvider permissionProvider, TUU conditonalLookupHelper, bool autoLoad)
        {
            mInMemoryDataLayer = new SimpleDataLayer(new InMemoryDataStore());

            DataLayer = dbDataLayer;
            mPermissionProvider = permissionProvider;
            mConditonalLookup = conditonalLookupHelper;

            // With autoLoad false, Criteria stays null and the dynamic roles stay unset until
            // criteria are built.
            if (!autoLoad)
                return;

            RefreshCriteria();
        }

        /// <summary>
        /// Stores the new layer first, so that the roles and the OnDataLayerUpdated hook all see
        /// it. Criteria is not rebuilt.
        /// </summary>
        public void UpdateDataLayer(IDataLayer dataLayer)
        {
            DataLayer = dataLayer;

            UpdateDataLayerInternal();

            OnDataLayerUpdated();
        }

        public virtual void OnDataLayerUpdated()
        {
            // do nothing here
        }

        /// <summary>
        /// Only roles that already exist receive the layer. When a static role grants
        /// unconditionally, the dynamic roles were never built, so they are skipped.
        /// </summary>
        private void UpdateDataLayerInternal()
        {
            mStaticRoles.ForEach(r => r.UpdateDataLayer(DataLayer));
            if (mDynamicRoles != null)
                mDynamicRoles.ForEach(r => r.UpdateDataLayer(DataLayer));
        }

        private void RefreshCriteria()
        {
            // reset criteria
            ResetCriteria();

            // read permissions
            LoadPermissions();

            // build static criteria
            BuildStaticCriterion();

            // An unconditional static role allows everything, so Criteria is left null and the
            // dynamic roles are never built.
            if (StaticUnconditionalGranted)
                return;

            // build dynamic criteria
            BuildDynamicCriterion();

            UpdateCriteria();
        }

        private void ResetCriteria()
        {
            Criteria = null;
        }

        /// <summary>
        /// The database session is disposed once loading ends. The in-memory session stays open for
        /// later dynamic-role work.
        /// </summary>
        private void LoadPermissions()
        {
            using (var session = new Session(DataLayer))
            {
                mPermissionProvider.LoadPermissions(session, InMemorySession);
            }
        }

        private void BuildStaticCriterion()
        {
            mStaticRoles.Clear();

            mPermissionProvider.StaticPermissions.ForEach(p => mStaticRoles.Add(CreateStaticRole(p)));
            mPermissionProvider.UserPermissions.ForEach(p => mStaticRoles.Add(CreateStaticRole(p)));

            // false sorts before true, so unconditional roles (IsConditional false) come first.
            mStaticRoles.Sort((x, y) => x.IsConditional.CompareTo(y.IsConditional));
        }

        /// <summary>
        /// Each permission's state definition string becomes its own translator, and the new role
        /// gets the current data layer.
        /// </summary>
        private XpoStaticRole<TU> CreateStaticRole(IPermission p)
        {
            TU translator = CreateTranslator(p.StateDef);

            XpoStaticRole<TU> role = new XpoStaticRole<TU>(translator);
            role.UpdateDataLayer(DataLayer);

            return role;
        }

        private TU CreateTranslator(string stateDef)
        {
            // TU needs a public constructor taking the state definition string and the lookup
            // helper, in that order, or Activator throws at run time.
            TU translator = (TU)Activator.CreateInstance(typeof (TU), stateDef, mConditonalLookup);
            translator.UpdateDataLayer(DataLayer);

            return translator;
        }

        private void BuildDynamicCriterion()
        {
            mDynamicRoles = null;
            mDynamicRoles = GetDynamicRoles();

            foreach (IDynamicRoleBase<T, TU> role in mDynamicRoles)
            {
                // Every dynamic role gets the current user id, deputy or not.
                role.CurrentUserID = mPermissionProvider.CurrentUserID;

                if (!(role is IDynamicDeputyRole))
                    continue;

                var deputyRole = (IDynamicDeputyRole)role;

                // The current user is added first, then the deputies. For example, with user 7 and
                // DeputyCommands holding 12 and 15 for this command, DeputisedUserIds gains 7, 12
                // and 15.
                deputyRole.DeputisedUserIds.Add(mPermissionProvider.CurrentUserID);

                foreach (int deputyID in GetDuputyIDs(deputyRole.CommandId))
                    deputyRole.DeputisedUserIds.Add(deputyID);
            }

            // Each dynamic permission goes to the first role whose number equals
            // AppliesToDynamicRoleID. A permission with no matching role is ignored. Several
            // permissions for one role are applied to the same role object in turn.
            mPermissionProvider.DynamicPermissions.ForEach(p =>
            {
                IDynamicRoleBase<T, TU> role = mDynamicRoles.FirstOrDefault(c => p.AppliesToDynamicRoleID == (int) c.Role);
                if (role == null)
                    return;

                role.UpdateDataLayer(DataLayer);
                role.SetPermission(p, mConditonalLookup);
                role.UpdateCriteria(InMemorySession);
            });
        }

        private void UpdateCriteria()
        {
            // Every non-null role criterion becomes one operand of an OR. For example, static
            // criteria A and B with a dynamic criterion C give A Or B Or C.
            GroupOperator allowedCrit = new GroupOperator(GroupOperatorType.Or);

            mStaticRoles.Where(c => c.Criteria != null).ForEach(c => allowedCrit.Operands.Add(c.Criteria));
            mDynamicRoles.Where(c => c.Criteria != null).ForEach(c => allowedCrit.Operands.Add(c.Criteria));

            // avoid empty groups, as they indicate all results are returned
            if (allowedCrit.Operands.Count == 0)
                allowedCrit.Operands.Add(SecurityInvalidCrtieria);

            Criteria = allowedCrit;
        }

        private bool StaticUnconditionalGranted
        {
            // True when any static role has no condition.
            get { return mStaticRoles.Any(c => !c.IsConditional); }
        }


        private static CriteriaOperator SecurityInvalidCrtieria { get; set; }

        private Session InMemorySession
        {
            // Created on first use, then reused for every later in-memory call.
            get { return mInMemorySession ?? (mInMemorySession = new Session(mInMemoryDataLayer)); }
        }

        public CriteriaOperator Criteria { get; private set; }

        public IDataLayer DataLayer { get; private set; }

        protected IEnumerable<IRoleBase<TU>> StaticRoles { get { return mStaticRoles; } } 

        /// <summary>
        /// Builds an expression for one role and one user without touching Criteria, using a fresh
        /// set of roles from GetDynamicRoles. It returns null when no role has that value.
        /// DeputisedUserIds is replaced with only userId, so deputies are not included, and no
        /// permission is set on the role first.
        /// </summary>
        public Expression<Func<T, bool>> GetExpression(DynamicRoleEnum role, int userId)
        {
            var roleObj = GetDynamicRoles().FirstOrDefault(r => r.Role == role);
            if (roleObj == null)
                return null;

            roleObj.CurrentUserID = userId;

            var deputyRole = roleObj as IDynamicDeputyRole;
            if (deputyRole != null)
                deputyRole.DeputisedUserIds = new List<int>() {userId};

            return roleObj.GetCriteriaExpression(InMemorySession);
        }

        /// <summary>
        /// When the command has an entry, returns the provider's own collection for it. When the
        /// provider is null or the command is absent, returns a new empty list.
        /// </summary>
        private IEnumerable<int> GetDuputyIDs(SecurableCommandID commandId)
        {
            int intCommandId = (int)commandId;
            if (mPermissionProvider != null && mPermissionProvider.DeputyCommands.ContainsKey(intCommandId))
            {
                return mPermissionProvider.DeputyCommands[intCommandId];
            }

            return new List<int>();
        }
    }
}
