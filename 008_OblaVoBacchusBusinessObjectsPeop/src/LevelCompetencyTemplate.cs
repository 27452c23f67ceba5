/*
 * Presents a competency template, or one level of it, as a competency that carries requirements.
 * The level constructor takes the ID, level and requirements from the level. It takes title and
 * description from the owning template when the level's parent collection belongs to a
 * CompetencyTemplate. The template constructor takes title and description and starts an empty
 * requirement collection. Requirements and BaseRequirements return the same field.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable]
    public class LevelCompetencyTemplate: CompetencyBase, ISupportRequirements
    {
        #region Fields

        private CompetencyTemplateRequirementsCollection mRequirements;

        #endregion

        #region Constructors

        public LevelCompetencyTemplate(CompetencyTemplateLevel level)
        {
                       
            this.SetID(level.ID);

            this.mLevelID = level.LevelID;
            this.mLevelDescription = level.LevelName;

            // The parent is cast with as, so a level outside a template leaves title and
            // description unset.
            CompetencyTemplate template = level.ParentCollection.Parent as CompetencyTemplate;
            if (template != null)
            {
                this.mTitle = template.Title;
                this.mDescription = template.Description;
            }

            // The requirements come from the level itself rather than from a new collection.
            this.mRequirements = level.Requirements;
        }

        public LevelCompetencyTemplate(CompetencyTemplate template)
        {
            this.mTitle = template.Title;
            this.mDescription = template.Description;

            // No ID is set on this path, unlike the level constructor.
            this.mRequirements = CompetencyTemplateRequirementsCollection.NewCompetencyTemplateRequirementsCollection();
        }

        #endregion

        public CompetencyTemplateRequirementsCollection Requirements
        {
            get
            {
                return mRequirements;
            }
        }

        public RequirementsCollectionBase BaseRequirements
        {
            get
            {
                // Returns the same field as Requirements, typed as the base collection.
                return this.mRequirements;
            }
        }

        protected override SecurableObjectType ObjectType
        {
            get
            {
                return SecurableObjectType.CompetencyTemplate;
            }
        }

        protected override ModuleKey Module
        {
            get
            {
                return ModuleKey.People;
            }
        }
    }

    
}
