/*
 * Static holder for a single cache service. Register replaces any earlier service, and Service
 * stays null until Register is called.
 */
namespace OblaVo.Bacchus.Security.Common
{
    public static class XpoDataPortalCacheLocator
    {
        public static void Register(IXpoDataPortalCacheService serverCache)
        {
            Service = serverCache;
        }

        public static IXpoDataPortalCacheService Service
        {
            get; private set;
        }
    }
}
