/*
 * AnyState is 7, which is the sum of Old (1), New (2) and TriggerContext (4).
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Lists
{
    public enum XpoMessageDataState
    {
        None = 0,
        Old = 1,
        New = 2,
        TriggerContext = 4,
        AnyState = 7,
        Messaging = 8,
        Escalation = 16
    }
}
