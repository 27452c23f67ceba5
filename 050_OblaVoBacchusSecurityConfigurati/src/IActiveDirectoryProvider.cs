/*
 * Contract for looking up a user's Active Directory groups and checking whether group integration
 * is enabled for a connection.
 */
namespace OblaVo.Bacchus.Security.Configuration
{
    using System.Collections.Generic;

    public interface IActiveDirectoryProvider
    {
        IEnumerable<string> GetActiveDirectoryGroupsForUser(string adAlias);

        bool IsActiveDirectoryGroupIntegrationEnabled(string connectionId);
    }
}
