/*
 * Gives a read-only bindable view over an ActivityDefinitionsCollection, with typed access by
 * position and a lookup by ID.
 */
namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    using OblaVo.Bacchus.BusinessObjects.Common;

	public class ActivityDefinitionsReadOnlyCollection : BindableReadOnlyCollection		
	{
        public new ActivityDefinition this[int index]
		{
			get
			{
                return List[index] as ActivityDefinition;
			}
		}

        /// <summary>
        /// Linear search returning the first definition with that ID, or null when none matches.
        /// </summary>
        public ActivityDefinition ItemByID(int id)
        {
            foreach (ActivityDefinition act in this.List)
            {
                if (act.ID == id) return act;
            }
            return null;
        }

        public ActivityDefinitionsReadOnlyCollection(ActivityDefinitionsCollection list)
            : base(list)
		{}
	}
}
