/*
 * Produces a message body string from a MessageSettingContainer.
 */
namespace OblaVo.Bacchus.Messaging.Common
{
    public interface ITriggerResultBody
    {
        string GetBody(MessageSettingContainer setting);
    }
}
