/*
 * Connection states; Disabled is zero, so an unset field defaults to it.
 */
namespace OblaVo.Bacchus.Security.Common
{
    public enum ServicedConnectionState
    {
        Disabled = 0,
        Enabled = 1,
        Online = 2,
        Offline = 3
    }
}
