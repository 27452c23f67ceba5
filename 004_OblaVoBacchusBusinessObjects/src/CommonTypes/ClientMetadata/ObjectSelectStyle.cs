namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
    /// <summary>
    /// How users pick an object of this type; Search is the implicit default 0.
    /// </summary>
    public enum ObjectSelectStyle
    {
        /// <summary>
        /// Object is searched when available in the system, or when displayed on the form
        /// </summary>
        Search,

        /// <summary>
        /// Object can be browsed independently
        /// </summary>
        Browse,

        /// <summary>
        /// Object definition is not known by the user - cannot search or browse for it
        /// </summary>
        NotSelectable,
        AddEdit,
        AddEditDelete,
        AddOnly,
        None,
        Read,
        ReadWriteNull,
        SelectNameValue,
        Simple,
    }
}
