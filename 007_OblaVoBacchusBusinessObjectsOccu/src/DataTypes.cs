namespace OblaVo.Bacchus.BusinessObjects.Occurrences {
    
    /// <summary>
    ///   The display names of the data field types ("string", "numeric", "date", "boolean", "list",
    ///   "list-reference"), read from DataTypes.resx.
    /// </summary>
    internal class DataTypes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("OblaVo.Bacchus.BusinessObjects.Occurrences.DataTypes", typeof(DataTypes).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
