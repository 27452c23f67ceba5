using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;
using CSLA.Core;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Root-level list of competencies of any CompetencyBase type.
    /// </summary>
    public class CompetenciesList : BacchusRootCollectionBase2
    {
        /// <summary>
        /// Returns the item from the collection at the specified index.  
        /// </summary>
        /// <param name="index">The index</param>
        public CompetencyBase this[int index]
        {
            // Returns null when the item at that index is not a CompetencyBase.
            get { return List[index] as CompetencyBase; }
        }

        /// <summary>
        /// Add a CompetencyBase to the collection.
        /// </summary>
        /// <param name="competency">The CompetencyBase to add.</param>
        public void Add(CompetencyBase competency)
        {
            base.Add(competency);
        }

        /// <summary>
        /// Add all competencies from a competencycollectionbase. This allows us to get around boxing and unboxing
        /// from plain add
        /// </summary>
        /// <param name="competencies"></param>
        public void Add(CompetenciesCollectionBase competencies)
        {
            // Adds the same objects, not copies, unlike CompetenciesCollectionBase.Add.
            foreach (CompetencyBase comp in competencies)
                Add(comp);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CompetenciesList()
        {
        }
    }
}
