/*
 * Read-only switches for remembering the last login and signature usernames.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface IUsernameSettings
    {
        bool RememberLastLoginUsername { get; }
        bool RememberSignatureUsername { get; }
    }
}
