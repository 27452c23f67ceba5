/*
 * Lists the kinds of stored token, each with a fixed integer value.
 */
namespace Garnoro.BusinessObjects.XPO.Security.IdentityServer
{
    public enum TokenType
    {
        AuthorizationCode = 1,
        TokenHandle = 2,
        RefreshToken = 3,

        PrintPreview = 99,
        PrintDesigner = 100,
    }
}
