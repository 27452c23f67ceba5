namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    /// <summary>
    /// Interface for a an object that represents how object can be displayed in a list
    /// </summary>
    public interface IListTypeDefinition
    {
        /// <summary>
        /// Whether lists of this type use a search control.
        /// </summary>
        bool UseSearchControl { get;}
    }
}
