/*
 * Runs the data fetch shared by the person competency and person requirement matrices. It filters
 * the people and person competency queries to the criteria's people list, reads the requirement
 * query unfiltered, and passes all three result sets to the subclass's Merge. Merge adds rows
 * through AddPersonCompetencyRequirementItem while the collection is in its update window. The
 * criteria classes tie each people list to the collection type that is fetched with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    /// <summary>
    ///   A collection of data used for the PersonMatrixReport
    /// </summary>
    [Serializable()]
    public abstract class PersonCompetencyRequirementCollectionBase : MatrixCollectionBase
    {
        /// <summary>
        /// Replaced during a fetch by the same query text with the person filter appended.
        /// </summary>
        private string _selectPeople = MatricesQueries.selectPeople;
        private string _selectPersonCompetency = MatricesQueries.selectPersonCompetency;
        private readonly string _selectPersonRequirement = MatricesQueries.selectPersonRequirement;

        protected abstract void Merge(IEnumerable<PersonObj> personObjs, IEnumerable<PersonCompetencyObj> personCompetencyObjs, IEnumerable<PersonRequirementObj> personRequirementObjs);

        #region DataPortal

        protected void DataPortalFetch(IPersonCompetencyRequirementCriteria criteria)
        {
            _selectPeople = AddWhereClause(_selectPeople, criteria);

            IEnumerable<PersonObj> personObjs = Fetch(_selectPeople, PopulateRoPersonObjs);

            // Appends WHERE here instead, so this stored query must have no WHERE of its own. An
            // empty PeopleList matches no rows.
            _selectPersonCompetency = AddPersonCompetencyWhereClause(_selectPersonCompetency, criteria);

            IEnumerable<PersonCompetencyObj> personCompetencyObjs = Fetch(_selectPersonCompetency,
                PopulateRoPersonCompetencyObjs);

            // Not filtered by people, because Merge keeps only requirements whose CompetencyID
            // belongs to a fetched competency record. IEnumerable covariance lets these derived
            // objects pass to Merge as PersonRequirementObj.
            IEnumerable<MasterCompetencyTemplatePersonRequirementObj> personRequirementObjs =
                Fetch(_selectPersonRequirement, PopulateRoPersonRequirementObjs<MasterCompetencyTemplatePersonRequirementObj>);

            // Merge runs with Locked cleared inside the BeginUpdate/EndUpdate window, and Locked
            // is set again once every row has been added.
            BeginUpdate();
            Locked = false;
            Merge(personObjs, personCompetencyObjs, personRequirementObjs);
            Locked = true;
            EndUpdate();
        }

        /// <summary>
        /// Each Merge calls this once per output row, so the list order follows the Merge loops.
        /// </summary>
        protected void AddPersonCompetencyRequirementItem(PersonObj person, PersonCompetencyObj competency, PersonRequirementObj requirement, string competencyTitle, string competencyLevelName, string reqTitle)
        {
            // Add the template requirement complete with reqstatus etc to your grid data source
            List.Add(PersonCompetencyRequirementItem.CreatePersonCompetencyRequirementItem(person, competency, requirement, competencyTitle,
                competencyLevelName, reqTitle));
        }

        /// <summary>
        /// Appends with AND, so the people query must already contain a WHERE clause. An empty list
        /// appends a condition that is never true, while PeopleList [3, 8] appends " AND Person.ID
        /// IN (3,8)". A null PeopleList makes Any throw.
        /// </summary>
        private string AddWhereClause(string query, IPersonCompetencyRequirementCriteria criteria)
        {
            if (!criteria.PeopleList.Any())
                return query + " AND 1 = 0";
            return query + $" AND Person.ID IN ({string.Join(",", criteria.PeopleList)})";
        }

        private string AddPersonCompetencyWhereClause(string query, IPersonCompetencyRequirementCriteria criteria)
        {
            if (!criteria.PeopleList.Any())
                return query + " WHERE 1 = 0";
            return query + $" WHERE Person.ID IN ({string.Join(",", criteria.PeopleList)})";
        }

        #endregion
    }

    /// <summary>
    ///   A criteria class that can be passed into the
    ///   CompetencyRequirementCollection.GetCompetencyRequirementCollection factory method.
    /// </summary>
    [Serializable()]
    public class PersonCompetencyRequirementCriteria<T> : CompetencyMatrixCriteria<T>, IPersonCompetencyRequirementCriteria where T : PersonCompetencyRequirementCollectionBase
    {
        /// <summary>
        /// The IDs are joined directly into the query text by the collection's where-clause
        /// helpers.
        /// </summary>
        public List<int> PeopleList { get; set; }

        public PersonCompetencyRequirementCriteria(List<int> peopleList)
        {
            PeopleList = peopleList;
        }
    }

    /// <summary>
    /// PersonRequirementCollection's DataPortal_Fetch casts its criteria to this type, and
    /// PersonCompetencyCollection does the same with PersonCompetencyCriteria below.
    /// </summary>
    [Serializable()]
    public class PersonRequirementCriteria : PersonCompetencyRequirementCriteria<PersonRequirementCollection>
    {
        public PersonRequirementCriteria(List<int> peopleList) : base(peopleList)
        {
        }
    }

    [Serializable()]
    public class PersonCompetencyCriteria : PersonCompetencyRequirementCriteria<PersonCompetencyCollection>
    {
        public PersonCompetencyCriteria(List<int> peopleList) : base(peopleList)
        {
        }
    }
}
