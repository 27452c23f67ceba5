/*
 * Flag values with one bit per member, so several can combine by bitwise OR.
 */
namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[System.Flags]
	public enum DocumentActionSubTypes
    {
        DocumentCheckIn = 1 << 0,
        ActiveDateChanged = 1 << 1,
        ReviewDateChanged = 1 << 2,
        RespondedSignature = 1 << 3,
        AcknowledgedSignature = 1 << 4,
        ActionCompletedSignature = 1 << 5,
        ReviewCompletedSignature = 1 << 6,
        /// <summary>
        /// Highest bit, 1 &lt;&lt; 7 = 128, and all eight set give 255.
        /// </summary>
        ReviewActionCompletedSignature = 1 << 7
    }
}
