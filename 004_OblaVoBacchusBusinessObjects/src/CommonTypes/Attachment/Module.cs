namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.Attachment
{
    /// <summary>
    /// Module that the attachment belongs to
    /// </summary>
    public enum Module
    {
        /// <summary>
        /// Value 0 means the attachment has no module.
        /// </summary>
        None = 0,
        Document = 1,
        ChangeRequest = 2,
        QDocumentation = 3,
        Undefined = 4,
    }
}
