namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public enum ApprovalResponse
    {
        /// <summary>
        /// The numbers are explicit; there is no 0 member, so a default-initialised value matches
        /// neither Accepted nor Rejected.
        /// </summary>
        Accepted = 1,
        Rejected = 2
    }
}
