/*
 * Registers the administration module's types with two shared factories: the "StaticRole" key maps
 * to the static-role lookup list with no securable command or data subtype, and "Route" maps to
 * the Route object type.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration.Routing;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Administration.FactoryHelpers
{
    public sealed class AdministrationFactoryHelper
    {
        public static void Register()
        {
            LookupListFactory.Instance.Register("StaticRole", typeof(ROStaticRoleLookupList),
                                               SecurableCommandID.None, FieldDataSubType.None);

            OblaVo.CSLAUtils.TypeFactory.ObjectTypeFactory.Instance.Register("Route", typeof(Route));
        }
    }
}
