/*
 * Maps the security layer's authentication mode to the contract enum: Basic becomes Basic and
 * SingleSignOn becomes Sso. Any other mode gives the zero value of AuthenticationType instead of
 * throwing.
 */
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class AuthenticationTypeTranslator
    {
        internal static AuthenticationType ObjectToContract(OblaVo.Bacchus.Security.Common.AuthenticationMode authenticationMode)
        {
            switch (authenticationMode)
            {
                case OblaVo.Bacchus.Security.Common.AuthenticationMode.Basic: return AuthenticationType.Basic;
                case OblaVo.Bacchus.Security.Common.AuthenticationMode.SingleSignOn: return AuthenticationType.Sso;
                default: return default(AuthenticationType);
            }
        }
    }
}
