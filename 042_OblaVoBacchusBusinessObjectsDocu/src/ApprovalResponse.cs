namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public enum ApprovalResponse
    {
        /// <summary>
        /// The numbers are explicit; there is no 0 member, so a default-initialised value matches
        /// neither Accepted nor Rejected.
        /// </summary>
        Accepted = 1,
        Rejected = 2,
        // Responses the approval workflow reads: one that still needs a manual response holds the
        // cycle in Waiting; one not waited for keeps its level from counting as finished.
        AwaitingResponse = 3,
        NotWaitingFor = 4
    }
}
