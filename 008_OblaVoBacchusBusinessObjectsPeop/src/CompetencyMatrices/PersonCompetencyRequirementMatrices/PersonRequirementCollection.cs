/*
 * Builds the requirement matrix rows for a set of people from the same fetch the competency matrix
 * uses. Merge crosses every distinct competency title and level with every person and adds one row
 * per requirement title found for that competency. Unlike PersonCompetencyCollection, it adds no
 * competency-only row and sets no warning flags, so a competency with no requirements yields no
 * rows. Fetching goes through the session's GetList with a PersonRequirementCriteria.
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
	public class PersonRequirementCollection : PersonCompetencyRequirementCollectionBase
    {
		#region Factory Methods

        /// <summary>
        /// Private so callers use the factory methods; sorting, finding and the Person channel
        /// registration match the competency matrix.
        /// </summary>
        private PersonRequirementCollection()
        { /* require use of factory method */
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel(Bacchus.Security.Common.SecurableObjectType.Person.ToString());
        }

		/// <summary>
		/// 	Used to get a new, blank collection
		/// </summary>
		public static PersonRequirementCollection NewPersonRequirementCollection()
		{
			return new PersonRequirementCollection();
		}

		/// <summary>
		/// 	Used to get a collection containing the PersonRequirement details
		/// 	for each Person.
		/// </summary>
        public static PersonRequirementCollection GetPersonRequirementCollection(CriteriaBase criteria)
		{
			// The as cast yields null when GetList returns anything other than a
			// PersonRequirementCollection.
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(criteria) as PersonRequirementCollection;
		}
		#endregion

        protected override void DataPortal_Fetch(object criteria)
		{
            // The direct cast throws InvalidCastException for any criteria other than
            // PersonRequirementCriteria.
            DataPortalFetch((PersonRequirementCriteria)criteria);
		}

        protected override void Merge(IEnumerable<PersonObj> personObjs, IEnumerable<PersonCompetencyObj> personCompetencyObjs, IEnumerable<PersonRequirementObj> personRequirementObjs)
        {
            List<Tuple<string, string>> competencies =
                personCompetencyObjs.Select(m => new Tuple<string, string>(m.Title, m.LevelName)).Distinct().ToList();

            foreach (Tuple<string, string> competency in competencies)
            {
                Tuple<string, string> cr = competency;
                // Gathers the record IDs for this title and level across every person, so
                // requirements attached to any of them become columns.
                List<int> distinctCompetenciesIDs =
                    personCompetencyObjs.Where(p => p.Title == cr.Item1 && p.LevelName == cr.Item2)
                        .Select(p => p.ID)
                        .ToList();

                List<Tuple<string>> requirements =
                    personRequirementObjs.Where(p => distinctCompetenciesIDs.Contains(p.CompetencyID))
                        .Select(m => new Tuple<string>(m.Title))
                        .Distinct()
                        .ToList();
                
                //for each person
                foreach (PersonObj person in personObjs)
                {
                    // find if the person has the selected competency
                    PersonCompetencyObj selectedPersonCompetency =
                        personCompetencyObjs.FirstOrDefault(
                            p =>
                                p.Title == cr.Item1 && p.LevelName == cr.Item2 && p.PersonID == person.ID);

                    
                        //for each requirement
                        foreach (Tuple<string> req in requirements)
                        {
                           
                            Tuple<string> r = req;
                            PersonRequirementObj selectedPersonRequirement = null;

                            if (selectedPersonCompetency != null)
                            {
                                // When the person lacks the competency this stays null, and the
                                // row shows the requirement title with no dates.
                                selectedPersonRequirement =
                                    personRequirementObjs.FirstOrDefault(
                                        p => p.Title == r.Item1 && p.CompetencyID == selectedPersonCompetency.ID);
                            }

                            // Example: records 5 (person A) and 7 (person B), with CPR on 5 and
                            // CPR plus AED on 7, give each person a CPR row and an AED row, four
                            // rows in all. A's AED row has no requirement data.
                            AddPersonCompetencyRequirementItem(person, selectedPersonCompetency,
                                selectedPersonRequirement, competency.Item1, competency.Item2, req.Item1);
                        }
                    
                }
            }
        }
    }
}
