/*
 * Separates ordinary messaging (0) from escalation (1) messages.
 */
namespace OblaVo.Bacchus.Messaging.Common
{
	public enum MessageType
	{
		Messaging = 0,
		Escalation = 1,
	}
}
