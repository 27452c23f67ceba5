namespace OblaVo.Bacchus.Common.Customisation
{
    /// <summary>
    /// Object, field and property names the data provider resolves metadata paths with; they match
    /// the names the field descriptor registrars give the objects.
    /// </summary>
    public static class Constants
    {
        public const string ID_FIELD = "ID";
        public const string PERSON_OBJECT_NAME = "Person";
        public const string DOCUMENT_OBJECT_NAME = "Document";
        public const string REVISION_OBJECT_NAME = "Revision";

        /// <summary>
        /// The property that links an object to a revision; it has no descriptor of its own.
        /// </summary>
        public const string PROPERTY_RAISED_AGAINST_REVISION = "RaisedAgainstRevisionID";
    }
}
