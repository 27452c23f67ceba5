namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    /// <summary>
    /// List of list type definitions
    /// </summary>
    public interface IListTypeDefinitionsList
    {
        /// <summary>
        /// Looks up the list definition for an object type name.
        /// </summary>
        IListTypeDefinition GetDefinition(string objectName);
    }
}
