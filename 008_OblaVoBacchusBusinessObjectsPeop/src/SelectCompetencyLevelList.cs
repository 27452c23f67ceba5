/*
 * Flattens a CompetencyTemplatesList into one LevelCompetencyTemplate entry per choice. A template
 * with levels contributes one entry per level, and a template with none contributes a single entry
 * for itself. The list is filled once by its constructor. The overrides the base collection
 * requires all throw NotSupportedException, so any base-class call into them fails.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;

using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    public class SelectCompetencyLevelList : BacchusRootCollectionBase2
    {   
        #region " Contructors "
        public SelectCompetencyLevelList(CompetencyTemplatesList list)
            : base()
        {
            CreateList(list);
        }
        #endregion

        /// <summary>
        /// Casts with as, so an item that is not a LevelCompetencyTemplate comes back as null.
        /// </summary>
        public new LevelCompetencyTemplate this[int index]
        {
            get { return (List[index] as LevelCompetencyTemplate); }
        }
        

        private void CreateList(CompetencyTemplatesList templates)
        {
            foreach (CompetencyTemplate template in templates)
            {
                // Example: template A with no levels and template B with three levels give four
                // entries. A itself comes first, then B's three levels, in the order the templates
                // and levels are enumerated.
                if (template.Levels.Count == 0) //no levels for this competency
                    this.Add(new LevelCompetencyTemplate(template));
                else
                {
                    foreach (CompetencyTemplateLevel templateLevel in template.Levels)
                        this.Add(new LevelCompetencyTemplate(templateLevel));
                }
            }
        }

        #region " Abstract"
        /// <summary>
        /// The four overrides below exist only to satisfy the abstract base; each throws
        /// NotSupportedException.
        /// </summary>
        protected override QueryBuilder.FieldCollection GetSelectFields()
        {
           throw new NotSupportedException();
        }

        protected override OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
        {
            throw new NotSupportedException();
        }

        protected override OblaVo.Bacchus.BusinessObjects.Common.BacchusRootCollectionBase2 GetNewList()
        {
            throw new NotSupportedException();
        }

        protected override string GetFetchContext()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
      
}
