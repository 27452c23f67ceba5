using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Represents a collection of person competency MetaData.
    /// </summary>
    [Serializable]
    public abstract class CompetenciesCollectionBase : BacchusBusinessCollectionBase2
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected CompetenciesCollectionBase()
        {
            // allow all bindable common Actions
            AllowSort = true;
            // Child collections are saved through their parent, not on their own.
            AllowFind = true;

            // mark as child object
            MarkAsChild();
        }

        ///<summary>
        /// Adds a Competency to the Collection 
        ///</summary>
        public void Add(CompetenciesCollectionBase competencies)
        {
            // Each incoming competency is copied via CreateNewCompetency, so the source
            // collection's objects are not shared.
            foreach (CompetencyBase comp in competencies)
                Add(CreateNewCompetency(comp));
        }

        /// <summary>
        /// Adds a CompetencyBase object to the collection
        /// </summary>
        public void Add(CompetencyBase comp)
        {
            // Contains returns false unless a subclass overrides it, so duplicates are only
            // blocked where it is overridden.
            if (this.Contains(comp) == false)
                List.Add(comp);
        }
        /// <summary>
        /// Creates and returns a new competency
        /// NOTE: The new competency is neither populated with required requirementobjects nor inserted to the collection.
        /// </summary>
        /// <returns>The newly created competency</returns>
        public abstract CompetencyBase CreateNewCompetency(CompetencyBase existing);

        /// <summary>
        /// Removes a competency from the collection.
        /// </summary>
        public void Remove(CompetencyBase comp)
        {
            RemoveItem(comp);
        }

        /// <summary>
        /// Applies the competcnes from another collection on this collection.
        /// Any common competcnes will be have thier MetaData added to the the existing DTO,
        /// WHICH IS THE NORM.
        /// </summary>
        public void Apply(CompetenciesList competencies)
        {
            // Competencies already present get the new requirements merged in; unknown ones are
            // added as new copies.
            foreach (CompetencyBase newCompetency in competencies)
            {
                CompetencyBase existingCompetency = FindCompetency(newCompetency);
                if (existingCompetency != null)
                {
                    if (existingCompetency is ISupportRequirements && newCompetency is ISupportRequirements)
                        ((ISupportRequirements)existingCompetency).BaseRequirements.Add(((ISupportRequirements)newCompetency).BaseRequirements);
                }
                else
                {
                    CompetencyBase comp = CreateNewCompetency(newCompetency);
                    // BeginEdit then ApplyEdit commits the new competency's edit state before it
                    // joins the collection.
                    comp.BeginEdit();
                    comp.ApplyEdit();
                    Add(comp);
                }
            }
        }

        public abstract CompetencyBase FindCompetency(CompetencyBase existing);

        public virtual bool Contains(CompetencyBase competency)
        {
            return false;
        }
    }
}
