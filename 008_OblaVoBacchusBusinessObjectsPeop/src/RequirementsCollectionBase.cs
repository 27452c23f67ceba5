using System;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
    /// Summary description for RequirementsCollectionBase.
	/// </summary>
    [Serializable()]
    public abstract class RequirementsCollectionBase : OblaVo.Bacchus.BusinessObjects.Common.BacchusBusinessCollectionBase2
    {
        #region Construction
        /// <summary>
        /// Protected default constructor to ensure parent is always set.
        /// </summary>
        protected RequirementsCollectionBase()
        {
            // Sorting and finding are switched on, and the collection is marked as a child so it
            // is saved through its parent.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Each derived collection builds a new requirement of its own type from an existing one;
        /// Add(RequirementsCollectionBase) uses this.
        /// </summary>
        protected abstract RequirementBase CreateNewRequirement(RequirementBase existingReqt);
        #endregion

        #region Other
        /// <summary>
        /// Returns true if the requirement is for the same qualification or certification
        /// as that supplied either by templateID or title.
        /// </summary>
        /// <param name="requirement"></param>
        /// <returns></returns>
        internal bool IsDuplicateRequirement(RequirementBase requirement)
        {
            // Only requirements of exactly the same runtime type are compared, and a requirement
            // is never counted as a duplicate of the item with its own ID.
            foreach (OblaVo.Bacchus.BusinessObjects.People.RequirementBase reqt in List)
            {
                //Not the same type
                if (reqt.GetType() != requirement.GetType()) continue;
                //Same event requirement
                if (reqt.ID == requirement.ID) continue;

                // It is a duplicate if both share a template ID other than -1, or if the titles
                // are equal. Titles are compared by exact, case-sensitive string equality.
                if ((requirement.EventTemplateID != -1 && requirement.EventTemplateID == reqt.EventTemplateID)
                    || reqt.Title == requirement.Title)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        public void Add(RequirementsCollectionBase requirements)
        {
            foreach (RequirementBase requirement in requirements)
            {
                // Each source requirement is copied through CreateNewRequirement rather than added
                // directly, so both collections do not hold the same instances.
                this.Add(CreateNewRequirement(requirement));
            }
        }

        public void Add(RequirementBase reqt)
        {
            //Do not allow duplicates
            if (Contains(reqt) == false)
                List.Add(reqt);
        }
        public void Remove(RequirementBase item)
        {
            this.RemoveItem(item);
        }
        public virtual bool Contains(RequirementBase requirement)
        {
            return false;
        }
    }
}
