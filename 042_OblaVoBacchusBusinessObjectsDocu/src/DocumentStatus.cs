namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	public enum DocumentStatus
	{
		/// <summary>
		/// The numbers are explicit, and DraftApproved is 5 even though it falls between Draft and
		/// Active in meaning; compare by member, never by numeric order.
		/// </summary>
		Draft = 1,
		Active = 2,
		Inactive = 3,
		Obsolete = 4,
		DraftApproved = 5,
		// No status: a documents list not limited to one status.
		NONE = 0,
		InRevision = 6,
		InReview = 7
	}
}
