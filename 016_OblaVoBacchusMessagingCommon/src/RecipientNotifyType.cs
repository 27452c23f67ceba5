/*
 * Recipient role on a message; Undefined, To, CC and BCC are aliases for 0, 1, 2 and 3.
 */
namespace OblaVo.Bacchus.Messaging.Common
{
	public enum RecipientNotifyType
	{
		Null = 0,

		Recipient = 1,
		CCRecipient = 2,
		BCCRecipient = 3,

		Undefined = Null,
		To = Recipient,
		CC = CCRecipient,
		BCC = BCCRecipient,
	}
}
