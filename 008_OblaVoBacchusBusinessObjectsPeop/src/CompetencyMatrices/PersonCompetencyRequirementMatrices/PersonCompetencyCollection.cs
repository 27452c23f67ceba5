/*
 * Builds the competency matrix rows for a set of people. The base class fetches people, their
 * competency records and requirement records, then Merge here crosses every distinct competency
 * title and level with every person. Each person gets one row per requirement title found for that
 * competency, plus one competency-only row with an empty requirement title, so people who lack a
 * competency still appear. After all rows are added, CalculateCompWarnings gives every row of the
 * same competency record the same requirement flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    ///   A collection of data used for the PersonMatrixReport
    /// </summary>
    [Serializable()]
	public class PersonCompetencyCollection : PersonCompetencyRequirementCollectionBase
    {
		#region Factory Methods

        /// <summary>
        /// Private so callers go through the factory methods; it also enables sorting and finding
        /// and registers to the channel named after the Person securable object type.
        /// </summary>
        private PersonCompetencyCollection()
        { /* require use of factory method */
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel(Bacchus.Security.Common.SecurableObjectType.Person.ToString());
        }

		/// <summary>
		/// 	Used to get a new, blank collection
		/// </summary>
		public static PersonCompetencyCollection NewPersonCompetencyCollection()
		{
			return new PersonCompetencyCollection();
		}

		/// <summary>
		/// 	Used to get a collection containing the PersonRequirement details
		/// 	for each Person.
		/// </summary>
        public static PersonCompetencyCollection GetPersonCompetencyCollection(CriteriaBase criteria)
		{
			// The as cast yields null when the session's GetList returns anything other than a
			// PersonCompetencyCollection.
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(criteria) as PersonCompetencyCollection;
		}
		#endregion

        protected override void DataPortal_Fetch(object criteria)
		{
			// The direct cast throws InvalidCastException for any criteria other than
			// PersonCompetencyCriteria.
			DataPortalFetch((PersonCompetencyCriteria) criteria);
		}

        protected override void Merge(IEnumerable<PersonObj> personObjs, IEnumerable<PersonCompetencyObj> personCompetencyObjs, IEnumerable<PersonRequirementObj> personRequirementObjs)
        {
            // Tuple equality compares items by value, so Distinct merges records of different
            // people that share a title and level into one matrix column.
            List<Tuple<string, string>> competencies =
                personCompetencyObjs.Select(m => new Tuple<string, string>(m.Title, m.LevelName)).Distinct().ToList();

            foreach (Tuple<string, string> competency in competencies)
            {
                Tuple<string, string> cr = competency;
                List<int> distinctCompetenciesIDs =
                    personCompetencyObjs.Where(p => p.Title == cr.Item1 && p.LevelName == cr.Item2)
                        .Select(p => p.ID)
                        .ToList();

                // Example: records 5 (person A) and 7 (person B) for the same competency, with
                // requirement CPR on 5 and CPR plus AED on 7, give the requirement titles CPR and
                // AED.
                List<Tuple<string>> requirements =
                    personRequirementObjs.Where(p => distinctCompetenciesIDs.Contains(p.CompetencyID))
                        .Select(m => new Tuple<string>(m.Title))
                        .Distinct()
                        .ToList();

                bool hasReqs = requirements.Any();

                //for each person
                foreach (PersonObj person in personObjs)
                {
                    // find if the person has the selected competency
                    PersonCompetencyObj selectedPersonCompetency =
                        personCompetencyObjs.FirstOrDefault(
                            p =>
                                p.Title == cr.Item1 && p.LevelName == cr.Item2 && p.PersonID == person.ID);

                    // if the template job role has requirements
                    if (hasReqs)
                    {
                        //for each requirement
                        foreach (Tuple<string> req in requirements)
                        {
                            Tuple<string> r = req;
                            PersonRequirementObj selectedPersonRequirement = null;

                            if (selectedPersonCompetency != null)
                            {
                                // Looked up only when the person holds the competency, so in the
                                // example person A's AED row carries no requirement data.
                                selectedPersonRequirement =
                                    personRequirementObjs.FirstOrDefault(
                                        p => p.Title == r.Item1 && p.CompetencyID == selectedPersonCompetency.ID);
                            }

                            // In the example each person gets a CPR row and an AED row here, then
                            // the competency-only row, which makes six rows for two people.
                            AddPersonCompetencyRequirementItem(person, selectedPersonCompetency,
                                selectedPersonRequirement, competency.Item1, competency.Item2, req.Item1);
                        }
                    }

                    // competency row without a requirement
                    AddPersonCompetencyRequirementItem(person, selectedPersonCompetency, null, competency.Item1,
                        competency.Item2, string.Empty);
                }
            }

            CalculateCompWarnings();
        }

        /// <summary>
        /// Within each competency record, HasAllReq is true only when there is at least one
        /// requirement row and every such row is Completed. HasMissingReq is true when any row is
        /// Incomplete or Expired, and HasExpiringReq when any row is Expired or due to expire.
        /// </summary>
        private void CalculateCompWarnings()
        {
            // Rows for people without the competency keep CompetencyID 0 and share one group. None
            // of them has ReqExists set, so all their flags stay false.
            List<IGrouping<int, PersonCompetencyRequirementItem>> grp =
                List.OfType<PersonCompetencyRequirementItem>().GroupBy(p => p.CompetencyID).ToList();

            if (!grp.Any())
            {
                return;
            }

            foreach (IGrouping<int, PersonCompetencyRequirementItem> matrixItemBases in grp)
            {
                // Only rows that hold an actual requirement count here; the competency-only row
                // and rows where the person lacks that requirement are left out.
                List<PersonCompetencyRequirementItem> rows =
                    matrixItemBases.Where(p => p.ReqExists).ToList();

                bool allReq = rows.Any() && rows.All(p => p.RequirementStatus == RequirementStatus.Completed);
                bool missingReq = rows.Any(p => p.RequirementStatus == RequirementStatus.Incomplete || p.RequirementStatus == RequirementStatus.Expired);
                bool expiringReq = rows.Any(p => (p.RequirementStatus == RequirementStatus.Expired || p.RequirementWarnings == RequirementWarning.DueToExpire));

                foreach (PersonCompetencyRequirementItem personCompetencyRequirementItem in matrixItemBases)
                {
                    personCompetencyRequirementItem.HasAllReq = allReq;
                    personCompetencyRequirementItem.HasMissingReq = missingReq;
                    personCompetencyRequirementItem.HasExpiringReq = expiringReq;
                }
            }
        }
    }
}
