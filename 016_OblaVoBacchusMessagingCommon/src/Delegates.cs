/*
 * Declares delegate types: one returns a MessageSetting for a module ID and message name, and
 * three handle trigger-node init, before-process and after-process events.
 */
namespace OblaVo.Bacchus.Messaging.Common
{
	public delegate MessageSetting RequestMessageSettingEventHandler(int moudleID, string messageName);

	public delegate void InititateNodeEventHandler(object sender, TriggerNodeInitEventArgs args);

	public delegate void BeforeProcessNodeEventHandler(object sender, TriggerNodeBeforeProcessEventArgs args);

	public delegate void AfterProcessNodeEventHandler(object sender, TriggerNodeAfterProcessEventArgs args);
}
