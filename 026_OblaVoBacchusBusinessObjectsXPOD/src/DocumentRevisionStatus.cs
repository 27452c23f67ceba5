namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    /// <summary>
    /// Revision.StatusID values (see Revision.StatusName) that the entities compare with.
    /// </summary>
    public enum DocumentRevisionStatus
    {
        Draft = 1
    }
}
