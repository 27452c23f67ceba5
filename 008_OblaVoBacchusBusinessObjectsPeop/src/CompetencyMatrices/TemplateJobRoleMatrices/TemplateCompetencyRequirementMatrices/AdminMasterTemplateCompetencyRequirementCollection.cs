/*
 * Loads the admin master matrix of template competency requirements, selected only by competency
 * template level IDs. The fetch runs in three dependent steps. It reads the template levels by ID,
 * then the person requirements whose title matches a template title, then the people holding one
 * of those competency titles at one of those levels. The three row lists go to Merge, with the
 * list unlocked between BeginUpdate and EndUpdate. When no template level matches, the list stays
 * empty.
 */
using System;
using CSLA;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;
using CSLA.Data;
using CSLA.Core;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    [Serializable()]
    public class AdminMasterTemplateCompetencyRequirementCollection : MasterTemplateCompetencyRequirementCollectionBase
    {
        /// <summary>
        /// People query for this collection, taken from MatricesQueries in the constructor and
        /// extended with AND filters during the fetch, so its base text must already contain a
        /// WHERE.
        /// </summary>
        protected string selectPeople;

        #region Constructor

        private AdminMasterTemplateCompetencyRequirementCollection()
        {
            selectPeople = MatricesQueries.selectPeopleForAdminMasterTemplateCompetencyRequirement;
            AllowSort = true;
            AllowFind = true;
            RegisterToChannel("Person");
        }

        #endregion

        #region Factory Methods


        public static AdminMasterTemplateCompetencyRequirementCollection NewAdminMasterTemplateCompetencyRequirementCollection()
        {
            return new AdminMasterTemplateCompetencyRequirementCollection();
        }

        /// <summary>
        /// Obtains the list from Session2 for these criteria; the as cast yields null if the result
        /// is some other list type.
        /// </summary>
        public static AdminMasterTemplateCompetencyRequirementCollection GetAdminMasterTemplateCompetencyRequirementCollection(CriteriaBase criteria)
        {
            var session = Session2.Instance();
            return session.GetList(criteria) as AdminMasterTemplateCompetencyRequirementCollection;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// The criteria must be an AdminMasterTemplateCompetencyRequirementCriteria, or the cast
        /// throws.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            DataPortalFetch((AdminMasterTemplateCompetencyRequirementCriteria)criteria);
        }

        protected void DataPortalFetch(AdminMasterTemplateCompetencyRequirementCriteria criteria)
        {
            // Execute getting Template Competencies.
            selectMasterCompetencyTemplateRequirements = AddWhereClause(selectMasterCompetencyTemplateRequirements, " WHERE CompetencyTemplateLevel.ID IN ({0})", criteria.CompetenciesLevelList);
            var competencyTemplateLevelObjs = Fetch(selectMasterCompetencyTemplateRequirements, PopulateROPersonCompetencyTemplateLevelObj);

            // Execute getting PersonRequirements matching selected Template Competency Title.
            if (competencyTemplateLevelObjs.Any())
            {
                // Titles become SQL string literals: each is wrapped in single quotes with any
                // embedded quote doubled, so Don't becomes 'Don''t'.
                var templateTitles = competencyTemplateLevelObjs.Select(p => "'" + p.Title.Replace("'", "''") + "'");

                // Both {0} placeholders receive the same title list, so a requirement matches
                // either by its own title or by its training event template title. Rows come
                // newest scheduled date first.
                selectPersonRequirement = AddWhereClause(selectPersonRequirement, " WHERE PersonRequirement.Title IN ({0}) OR TrainingEventTemplate.Title IN ({0}) ORDER by ScheduledDate DESC", templateTitles);

                var requirementObjs = Fetch(selectPersonRequirement, PopulateROMasterCompetencyTemplatePersonRequirementObj);

                // Execute getting People from CompetencyLevel and Template Competency Level.
                var competencyTitles = competencyTemplateLevelObjs.Select(p => "'" + p.CompetencyTitle.Replace("'", "''") + "'");
                selectPeople = AddWhereClause(selectPeople, " AND PersonCompetency.Title IN ({0})", competencyTitles);

                var levelIds = competencyTemplateLevelObjs.Select(p => p.LevelID);
                // Level IDs are integers and go in unquoted.
                selectPeople = AddWhereClause(selectPeople, " AND LevelID in ({0})", levelIds);

                var personObjs = Fetch(selectPeople, PopulateRoPersonObjs);

                // Merge runs with the list unlocked and inside an update bracket, and the list is
                // locked again afterwards.
                BeginUpdate();
                Locked = false;

                Merge(personObjs, competencyTemplateLevelObjs, requirementObjs);

                Locked = true;
                EndUpdate();
            }
        }
        #endregion
    }
}
