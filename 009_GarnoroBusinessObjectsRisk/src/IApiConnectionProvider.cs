/*
 * Supplies the API address, the key, the site address and whether the API is reachable.
 */
using System;

namespace Garnoro.BusinessObjects.Risk
{
    public interface IApiConnectionProvider
    {
        bool ApiOnline { get; }

        String ApiUrl { get; }

        String ApiKey { get; }

        String RiskSiteUrl { get; }
    }
}
