/*
 * Declares a contract that builds go-to link strings from message settings and a condition ID; the
 * two web variants also take a trigger result, the Windows variant does not.
 */
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Messaging.Resources;

namespace OblaVo.Bacchus.Messaging.Generation
{
	public interface IGoToLinkGenerator
	{ 
	  string GetWebGoToLink(Common.MessageSettingContainer settings, IMessageTriggerResult mtr, int gotoConditionID);
	  string GetNewWebGoToLink(Common.MessageSettingContainer settings, IMessageTriggerResult mtr, int gotoConditionID);
	  string GetWinGoToLink(Common.MessageSettingContainer settings, int gotoConditionID);
	}

}
