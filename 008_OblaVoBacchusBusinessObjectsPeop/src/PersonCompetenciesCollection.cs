/*
 * Holds a person's competencies on top of CompetenciesCollectionBase, supplying the select
 * procedure name and the per-row factory as overrides. It also provides lookups for matching and
 * duplicate competencies. FindCompetency and IsDuplicateCompetency treat two entries as the same
 * when both Title and LevelID are equal. CheckWarnings counts overdue competencies and sums
 * overdue requirements across all entries, then asserts one warning for each total.
 */
using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People {
    [Serializable]
    public class PersonCompetenciesCollection : CompetenciesCollectionBase {

        private PersonCompetenciesCollection() { }

        public PersonCompetency this[int index] {
            get { return (List[index] as PersonCompetency); }
        }

        public PersonCompetency AddNewPersonCompetency() {
            PersonCompetency com = PersonCompetency.NewPersonCompetency();
            Add(com);
            return com;
        }
        public PersonCompetency AddNewPersonCompetency(CompetencyBase existing) {
            PersonCompetency com = PersonCompetency.NewPersonCompetency(existing);
            Add(com);
            return com;
        }

        /// <summary>
        /// Any argument that is not a PersonCompetency gives false; otherwise each entry is
        /// compared through IsSameCompetency.
        /// </summary>
        public override bool Contains(CompetencyBase competency) {
            if (!(competency is PersonCompetency)) { return false; }
            foreach (PersonCompetency jobcompetency in List) {
                if (jobcompetency.IsSameCompetency((PersonCompetency)competency)) {
                    return true;
                }
            }
            return false;
        }

        #region Factory Methods

        internal static PersonCompetenciesCollection NewPersonCompetenciesCollection() {
            return new PersonCompetenciesCollection();
        }

        /// <summary>
        /// DefaultCriteria carries the person's ID and this type. The as cast yields null if
        /// GetList returns any other type.
        /// </summary>
        internal static PersonCompetenciesCollection GetPersonCompetenciesCollection(PersonBase parent) {
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(PersonCompetenciesCollection))) as PersonCompetenciesCollection;
        }

        #endregion

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader) {
            return PersonCompetency.GetPersonCompetency(reader);
        }

        protected override string FetchSprocName {
            get { return "SelectPersonCompetenciesByPersonIDOnPersonID"; }
        }

        /// <summary>
        /// Builds a competency from an existing one without adding it, unlike
        /// AddNewPersonCompetency.
        /// </summary>
        public override CompetencyBase CreateNewCompetency(CompetencyBase existing) {
            return PersonCompetency.NewPersonCompetency(existing);
        }

        /// <summary>
        /// Returns the first entry with an equal Title and LevelID, or null. String == is ordinal
        /// and case-sensitive, so "Welding" and "welding" do not match.
        /// </summary>
        public override CompetencyBase FindCompetency(CompetencyBase existing) {
            foreach (PersonCompetency jobcompetency in List) {
                if ((jobcompetency.Title == existing.Title) && (jobcompetency.LevelID == existing.LevelID)) {
                    return jobcompetency;
                }
            }
            return null;
        }

        /// <summary>
        /// The entry with the same ID is skipped, so a competency never counts as its own
        /// duplicate. Example: entries 5 and 9 are both titled "X" at level 2; checking 5 finds 9
        /// and returns true.
        /// </summary>
        internal bool IsDuplicateCompetency(PersonCompetency competency) {
            foreach (PersonCompetency existingComp in this.List) {
                if ((existingComp.ID != competency.ID) && (existingComp.Title == competency.Title) && (existingComp.LevelID == competency.LevelID)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the event and its earlier temporary ID to every competency in the list.
        /// </summary>
        internal void UpdateRequirements(PersonTrainingEvent tEvent, int originalTempID) {
            foreach (PersonCompetency competency in this.List) {
                competency.UpdateRequirements(tEvent, originalTempID);
            }
        }
        #region Warnings

        private int OverdueCompetenciesCount {
            get {
                int warningCount = 0;
                foreach (PersonCompetency comp in this) {
                    if (comp.IsOverdue) { warningCount++; }
                }
                return warningCount;
            }
        }

        /// <summary>
        /// Assert is called for both warnings whatever the counts, with the condition as the last
        /// argument. For example, 3 overdue competencies format the alert with 3 and pass true,
        /// while 0 passes false. The requirement total sums OverdueReqtsCount over every
        /// competency, overdue or not.
        /// </summary>
        public void CheckWarnings(Warnings warnings) {
            int count = OverdueCompetenciesCount;
            warnings.Assert("OutstandingCompetencies", string.Format(Strings.GetResourceString("SOutstandingCompetenciesAlert"), count), "TrainingPlan", (count > 0));
            int countReqts = 0;
            foreach (PersonCompetency comp in this) {
                countReqts += comp.OverdueReqtsCount;
            }
            warnings.Assert("OutstandingRequirements", string.Format(Strings.GetResourceString("SOutstandingRequirementsAlert"), countReqts), "TrainingPlan", (countReqts > 0));
        }
        #endregion
    }
}
