namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Results from an incident creation 
    /// </summary>
    public sealed class IncidentCreationResult
    {
        /// <summary>
        /// Initializes a new instance of the IncidentCreationResult class.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public IncidentCreationResult(int id, string name)
        {
            // Immutable once built, so callers get the new occurrence's id and name as they were
            // at creation.
            this.ID = id;
            this.Name = name;
        }

        /// <summary>
        /// Occurrence's ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Occurrence's name
        /// </summary>
        public string Name { get; private set; }
    }
}
