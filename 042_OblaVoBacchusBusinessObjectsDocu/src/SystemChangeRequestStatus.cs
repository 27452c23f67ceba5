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
        ImplementedIn = 4
    }
}
