/*
 * AnyState 0x7 equals Old|New|TriggerContext, and Live has the same value as Messaging (0x8).
 */
namespace OblaVo.Bacchus.Messaging.Common
{
	public enum MessageDataState
	{
		None = 0x0,
		Old = 0x1,
		New = 0x2,
		TriggerContext = 0x4,
		AnyState = 0x7,

		Messaging = 0x8,
		Escalation = 0x10,
		Live = Messaging,
	}
}
