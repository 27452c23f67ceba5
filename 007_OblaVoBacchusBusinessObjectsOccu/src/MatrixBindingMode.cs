namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Matrix Binding Modes
    /// </summary>
    public enum MatrixBindingMode
    {
        /// <summary>
        /// Map based on score bands  
        /// </summary>
        Banding,

        /// <summary>
        /// Map based on specific values.  
        /// </summary>
        DisplayValue
    }
}
