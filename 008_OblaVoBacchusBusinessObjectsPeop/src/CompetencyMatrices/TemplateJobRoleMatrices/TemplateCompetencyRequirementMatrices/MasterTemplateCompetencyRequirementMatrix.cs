/*
 * Declares the admin criteria, which carry only level IDs, and the non-admin master template
 * collection, which filters by people as well. The collection's fetch loads person requirements,
 * then people, then template levels, applying each filter only when its list has entries. It hands
 * the three lists to Merge between BeginUpdate and EndUpdate, with the list unlocked. Instances
 * come only from the factory methods, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    [Serializable()]
    public class AdminMasterTemplateCompetencyRequirementCriteria : MasterTemplateCompetencyRequirementBaseCriteria<AdminMasterTemplateCompetencyRequirementCollection>
    {
        public AdminMasterTemplateCompetencyRequirementCriteria(List<int> competenciesLevelList)
            : base(competenciesLevelList)
        {
        }

        /// <summary>
        /// Returns the base list unchanged.
        /// </summary>
        public List<int> CompetenciesLevelList
        {
            get { return base.CompetenciesLevelList; }
        }
    }

    [Serializable()]
    public class MasterTemplateCompetencyRequirementCollection : MasterTemplateCompetencyRequirementCollectionBase
    {
        private MasterTemplateCompetencyRequirementCollection() 
        {
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel("Person");
        }
        public static MasterTemplateCompetencyRequirementCollection NewMasterTemplateCompetencyRequirementCollection()
    {
      return new MasterTemplateCompetencyRequirementCollection();
    }

        /// <summary>
        /// Obtains the list from Session2; the result is null if it is not this type.
        /// </summary>
        public static MasterTemplateCompetencyRequirementCollection GetMasterTemplateCompetencyRequirementCollection(CriteriaBase criteria)
        {
            var session = Session2.Instance();
            return session.GetList(criteria) as MasterTemplateCompetencyRequirementCollection;
        }

        /// <summary>
        /// The criteria must be a MasterTemplateCompetencyRequirementCriteria, or the cast throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            DataPortalFetch((MasterTemplateCompetencyRequirementCriteria)criteria);
        }

        protected void DataPortalFetch(MasterTemplateCompetencyRequirementCriteria criteria)
        {
            // An empty PeopleList adds no filter, so every person and requirement the base queries
            // return is loaded. The people filter starts with AND, so the people query must
            // already contain a WHERE; the requirement filter supplies its own WHERE.
            if (criteria.PeopleList.Any())
            {
                selectPeople = AddWhereClause(selectPeople, " AND Person.ID IN ({0})", criteria.PeopleList);
                selectPersonRequirement = AddWhereClause(selectPersonRequirement, " WHERE Person.ID IN ({0}) ORDER by ScheduledDate DESC", criteria.PeopleList);
            }

            var requirementObjs = Fetch(selectPersonRequirement, PopulateROMasterCompetencyTemplatePersonRequirementObj);
            var personObjs = Fetch(selectPeople, PopulateRoPersonObjs);

            // An empty level list likewise loads every template level the base query returns.
            if (criteria.CompetenciesLevelList.Any())
            {

                selectMasterCompetencyTemplateRequirements = AddWhereClause(selectMasterCompetencyTemplateRequirements, " WHERE CompetencyTemplateLevel.ID IN ({0})", criteria.CompetenciesLevelList);
            }
            var competencyTemplateLevelObjs = Fetch(selectMasterCompetencyTemplateRequirements, PopulateROPersonCompetencyTemplateLevelObj);

            // Merge runs with the list unlocked and inside an update bracket, and the list is
            // locked again afterwards.
            BeginUpdate();
            Locked = false;

            Merge(personObjs, competencyTemplateLevelObjs, requirementObjs);

            Locked = true;
            EndUpdate();


        }
    }
}
