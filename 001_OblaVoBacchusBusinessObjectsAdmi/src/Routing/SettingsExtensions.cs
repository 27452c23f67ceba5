/*
 * Adds (id, displayName) overloads of Add to the three settings collections, so RouteTarget can
 * seed defaults in one call. Action and message settings start enabled, and message settings get
 * the To recipient type. The two-argument extensions do not clash with the collections'
 * one-argument instance Add methods.
 */
namespace OblaVo.Bacchus.BusinessObjects.Administration.Routing
{
    internal static class SettingsExtensions
    {
        internal static void Add(this RouteTargetActionSettingsCollection settings, int id, string displayName)
        {
            RouteTargetActionSetting setting = RouteTargetActionSetting.NewRouteTargetActionSetting(id, displayName);
            setting.Enabled = true;
            settings.Add(setting);
        }

        internal static void Add(this RouteTargetEscalationSettingsCollection settings, int id, string displayName)
        {
            // Unlike the other two overloads, the escalation setting is added without setting
            // Enabled, and 40 is passed through unchanged as the factory's third argument.
            settings.Add(RouteTargetEscalationSetting.NewRouteTargetEscalationSetting(id, displayName, 40));
        }

        internal static void Add(this RouteTargetMessageSettingsCollection settings, int id, string displayName)
        {
            RouteTargetMessageSetting setting = RouteTargetMessageSetting.NewRouteTargetMessageSetting(id, displayName, MessageRecipientType.To);
            setting.Enabled = true;
            settings.Add(setting);
        }
    }
}
