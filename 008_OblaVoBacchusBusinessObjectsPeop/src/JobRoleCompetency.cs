/*
 * Represents a child competency of a job role that carries its own requirements collection. New
 * items get a session-issued ID and can copy values and requirements from another competency.
 * Fetched items are read by column name and then load their requirements immediately. On save the
 * base parameters gain @JobRoleID from ParentID, and requirement changes are pushed through
 * DoUpdateChildCollections. Title uniqueness among siblings is checked in CheckSimpleRules against
 * the owning collection. It is checked again in CheckDelayedRules against the competencies of the
 * parent job role's server state.
 */
using System;
using System.Collections;
using System.Data;

using DevExpress.Xpo;
using CSLA.Data;
using CSLA;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class JobRoleCompetency : CompetencyBase, ISupportRequirements
	{

        #region Business Properties

        /// <summary>
        /// Starts as an empty collection for a new item. The Requirements getter loads it only if
        /// it is null, and a fetch replaces it through FetchChildren.
        /// </summary>
        [AutoDispose]
        [AutoObserve]
        JobRoleRequirementsCollection 
            mRequirements = JobRoleRequirementsCollection.NewJobRoleRequirementsCollection();

		#endregion

		#region Constructors

		private JobRoleCompetency()
		{ 
            // In CSLA a child object is saved through its parent collection rather than on its
            // own.
            MarkAsChild();
            RegisterToObjects();
        }

        private JobRoleCompetency( int ID ) : this()
        {
            SetID(ID);
        }

        private JobRoleCompetency( JobRoleCompetency existing ) : this(Session2.NewID)
        {
            CopyFromExisting(existing);
        }

		#endregion

        #region Business Properties

        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public JobRoleRequirementsCollection Requirements
        {
            get
            {
                if (mRequirements == null)
                {
                    mRequirements = JobRoleRequirementsCollection.GetJobRoleRequirementsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mRequirements, EditLevel);
                }
                return mRequirements;
            }
        }                
		#endregion

		#region Fetch and Get Methods

	    private void FetchChildren()
	    {
            // Loads requirements by this competency's ID. RegisterToObjects then runs again for
            // the replaced collection.
            mRequirements = JobRoleRequirementsCollection.GetJobRoleRequirementsCollection(this);
            RegisterToObjects();
	    }

		#endregion

        #region Base Object Overrides
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mRequirements != null)
            {
                mRequirements.Update(this, args);
            }
        }

        #endregion

		#region Factory Methods

        internal static JobRoleCompetency NewJobRoleCompetency()
		{
            return new JobRoleCompetency(Session2.NewID);
		}

        internal static JobRoleCompetency NewJobRoleCompetency(CompetencyBase existing)
        {
            JobRoleCompetency comp = new JobRoleCompetency(Session2.NewID);
            comp.CopyFromExisting(existing);
            return comp;
        }

        internal static JobRoleCompetency GetJobRoleCompetency(SafeDataReader reader)
		{
            var comp = new JobRoleCompetency();
			// true selects the column-name path. The Fetch override then loads requirements
			// eagerly for every fetched competency.
			comp.Fetch(reader, true);
			return comp;
		}

        #endregion

        #region Overrides
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            FetchChildren();
        }

        protected override void FetchViaIndex(SafeDataReader reader)
        {
            base.FetchViaIndex(reader);
            // After the base positional read, the parent role's ID comes from the JobRoleID
            // column, which is looked up by name.
            SetParentID(reader.GetInt32("JobRoleID"));
        }

        #endregion

        #region Broken Rules

        protected override void CheckSimpleRules()
        {
            // Compares against siblings in the owning collection in memory, so duplicates are
            // caught before anything is saved.
            CheckUniqueCompetencyRule(Parent as JobRoleCompetenciesCollection);
            base.CheckSimpleRules();
        }

        protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
        {
            // Skipped when there is no parent server state or its ID is -1 or lower. Otherwise the
            // title is checked against the saved role's competencies.
            if (parentServerState != null && parentServerState.ID > -1)
            {
                CheckUniqueCompetencyRule((parentServerState as JobRole).Competencies);
            }
            base.CheckDelayedRules(serverState, parentServerState);
        }

        #endregion

        #region Database methods

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            var parameters = new ArrayList(base.GetParametersCollection(updateType));
            // @JobRoleID is appended after the base parameters and links the row to its owning job
            // role.
            parameters.Add(ConnectionFactory.GetParameter("@JobRoleID", ParentID, -1));
            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Finds this competency's counterpart in the server copy of the parent role by
                // matching ID.
                return (parentServerObject as JobRole).Competencies.ItemByID(ID);
            }
            return null;
        }

        #endregion

        #region Utility methods

        private void CheckUniqueCompetencyRule(JobRoleCompetenciesCollection parentCollection)
        {
            // The rule key includes the ID, for example "CompetencyNotUnique42", so each duplicate
            // competency gets its own broken-rule entry. The rule is asserted only when a
            // duplicate is found.
            if (parentCollection.IsDuplicateCompetency(this))
            {
                BrokenRules.Assert(string.Format("CompetencyNotUnique{0}", ID), Strings.GetResourceString("SJobRoleCompetencyNotUnique"),
                "Title", true);
            }
        }

        /// <summary>
        /// Clears the current requirements first, so the copied requirements replace them rather
        /// than mixing with them. Then it notifies with an empty property name.
        /// </summary>
        public void Apply(CompetencyBase competency)
        {
            Requirements.Clear();
            CopyFromExisting(competency);
            MarkDirtyNotify("", "");
        }

        private void CopyFromExisting(CompetencyBase existing)
        {
            CopyValuesTo(existing);
            if (existing is ISupportRequirements)
            {
                // Requirements are copied only from sources that implement ISupportRequirements.
                // Going through the Requirements getter makes sure the target collection exists
                // first.
                Requirements.Add((existing as ISupportRequirements).BaseRequirements);
            }
        }

        #endregion

        #region ISupportRequirements Members

        /// <summary>
        /// Returns the field directly without going through the lazy-load getter.
        /// </summary>
        public RequirementsCollectionBase BaseRequirements
        {
            get { return mRequirements; }
        }

        internal bool IsSameCompetency( JobRoleCompetency comp )
        {
            // True when either the ID or the title matches, so a renamed copy that keeps its ID
            // still counts as the same.
            return comp.ID == ID || comp.Title == mTitle;
        }

        public JobRole ParentJobRole
        {
            get
            {
                BacchusBusinessCollectionBase parentList = Parent as BacchusBusinessCollectionBase;
                // Walks from this item to its owning collection, then to that collection's parent.
                // The result is null if either step is missing or is not of the expected type.
                return parentList?.Parent as JobRole;
            }
        }
        #endregion

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.JobRoleCompetency; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.Tags; }
        }
    }
}
