namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	public enum SystemChangeRequestStatus
    {
        /// <summary>
        /// The numbers are explicit; ImplementedIn = 4 follows Accepted and Rejected, and 0 is
        /// undefined.
        /// </summary>
        New = 1,
        Accepted = 2,
        Rejected = 3,
        ImplementedIn = 4,
        // The names the change request code also uses for the same rows: a new request is a working
        // draft, an accepted one is in progress, a rejected or implemented one is stored as closed, and
        // Implemented is only held until the save records it on the revision.
        WorkingDraft = New,
        InProgress = Accepted,
        Closed = Rejected,
        Implemented = ImplementedIn
    }
}
