/*
 * Holds the JobRoleCompetency children of a JobRoleBase. The collection is either loaded through
 * Session2 with the parent's ID and the named stored procedure, or created empty. Items are
 * matched by title in several places: FindCompetency returns the first item with an equal title,
 * and IsDuplicateCompetency flags another item with a different ID but the same title. Contains
 * accepts a match on either ID or title through IsSameCompetency. AllowEdit is switched on in the
 * constructor.
 */
using System;

using CSLA.Data;
using DevExpress.Xpo;
using CSLA;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class JobRoleCompetenciesCollection : CompetenciesCollectionBase
	{
		#region Business Properties

	    public new JobRoleCompetency this[int index]
	    {
            get { return this.List[index] as JobRoleCompetency; }
	    }

        #endregion

        #region Constructors

		private JobRoleCompetenciesCollection()
		{
            AllowEdit = true;
            
            /* require use of factory methods */
		}
		#endregion

        #region Public Methods

        public JobRoleCompetency AddNewJobRoleCompetency()
        {
            var newItem = JobRoleCompetency.NewJobRoleCompetency();
            this.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// The new item copies values from existing, and also its requirements when existing
        /// implements ISupportRequirements, before it is added.
        /// </summary>
        public JobRoleCompetency AddNewJobRoleCompetency(CompetencyBase existing)
        {
            var newItem = JobRoleCompetency.NewJobRoleCompetency(existing);
            this.Add(newItem);
            return newItem;
        }


        public override bool Contains(CompetencyBase competency)
        {
            // Anything that is not a JobRoleCompetency, including null, is reported as not
            // contained.
            if (! (competency is JobRoleCompetency))
                return false;

            foreach (JobRoleCompetency comp in List)
            {
                // Matches on equal ID or equal title. For example, two items with different IDs
                // both titled "First Aid" count as the same competency.
                if (comp.IsSameCompetency(competency as JobRoleCompetency))
                    return true;
            }
            return false;
        }
        #endregion

		#region Factory Methods

        internal static JobRoleCompetenciesCollection NewJobRoleCompetenciesCollection()
        {
            return new JobRoleCompetenciesCollection();
        }

        internal static JobRoleCompetenciesCollection GetJobRoleCompetenciesCollection(JobRoleBase parent)
        {
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(JobRoleCompetenciesCollection))) as JobRoleCompetenciesCollection;
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return JobRoleCompetency.GetJobRoleCompetency(reader);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored procedure that fetches the competencies of one job role by its ID.
        /// </summary>
        protected override string FetchSprocName
        {
            get {  return "SelectJobRoleCompetenciesByJobRoleIDOnJobRoleID"; }
        }

        #endregion

        #region CreateNew

        /// <summary>
        /// Builds a copy of existing without adding it to this collection, unlike
        /// AddNewJobRoleCompetency.
        /// </summary>
        public override CompetencyBase CreateNewCompetency(CompetencyBase existing)
        {
            return JobRoleCompetency.NewJobRoleCompetency(  existing);
        }

        #endregion

        #region FindCompetency

        /// <summary>
        /// Title comparison with == is ordinal and case-sensitive. The first match wins, and null
        /// means no item has that title.
        /// </summary>
        public override CompetencyBase FindCompetency(CompetencyBase existing)
        {
            foreach (JobRoleCompetency comp in this.List)
            {
                if (comp.Title == existing.Title)
                    return comp;
            }
            return null;
        }

        public CompetencyBase FindCompetency(string title)
        {
            foreach (JobRoleCompetency comp in this.List)
            {
                if (comp.Title == title)
                    return comp;
            }
            return null;
        }

        /// <summary>
        /// The ID test keeps an item from conflicting with itself. With items 3 and 5 both titled
        /// "First Aid", the check returns true for either one.
        /// </summary>
        internal bool IsDuplicateCompetency(JobRoleCompetency competency)
        {
            foreach (JobRoleCompetency comp in this.List)
            {
                if (comp.ID != competency.ID && comp.Title == competency.Title)
                    return true;
            }
            return false;
        }

        #endregion
    }
}
