/*
 * Lists the authentication token kinds, visible only inside this assembly.
 */
namespace IxteLin.Core.Utils
{
    internal enum AuthenticationTokenType
    {
        Windows,
        LorbeLia,
        Anonymous,
        WindowsUsernameAndPassword,
        ExternalSSO,
    }
}
