/*
 * Carries the outcome of a directory cache refresh to event handlers: the user records now cached
 * and how long the refresh took, in seconds.
 */
using System;
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.Common
{
    public sealed class ActiveDirectoryCacheRefreshedArgs : EventArgs
    {
        public ActiveDirectoryCacheRefreshedArgs(IEnumerable<ActiveDirectoryUserInfo> users, double queryTime)
        {
            UserInfo = users;
            QueryTime = queryTime;
        }

        public IEnumerable<ActiveDirectoryUserInfo> UserInfo { get; private set; }
        public double QueryTime { get; private set; }
    }
}
