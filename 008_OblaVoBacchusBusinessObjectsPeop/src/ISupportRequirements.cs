namespace OblaVo.Bacchus.BusinessObjects.People
{
    public interface ISupportRequirements
    {
        /// <summary>
        /// This property gets the collection of person requirements.
        /// </summary>
        RequirementsCollectionBase BaseRequirements
        {
            get;
        }
    }
}
