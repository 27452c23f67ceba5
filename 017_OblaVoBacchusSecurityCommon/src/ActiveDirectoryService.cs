/*
 * Keeps an in-memory cache of directory user records keyed by lowercased, trimmed account name.
 * Entries are filled lazily on lookup and, while group integration is enabled, rebuilt on a timer
 * inherited from BaseTimerService. Lookups go from GetADUserInfo to GetUserInfoInternal, which
 * reads a cache or falls back to a single-user query in GetUserInfoDirect. During a timed refresh,
 * OnTimer copies the cache into a snapshot and raises a flag, so lookups are served from the copy
 * while RefreshCache clears and rebuilds the main cache by walking groups recursively.
 * Authenticate instead binds with the caller's credentials, and every LDAP filter value is escaped
 * before it is concatenated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;
using System.Text;

namespace OblaVo.Bacchus.Security.Common
{
    public sealed class ActiveDirectoryService : BaseTimerService, IActiveDirectoryService
    {
        /// <summary>
        /// Serialises refresh runs, both timer callbacks and the direct call made when integration
        /// is first enabled.
        /// </summary>
        private readonly object mLockObject = new object();
        /// <summary>
        /// Main cache. Keys are lowercased and trimmed here and in GetADUserInfo, so the two must
        /// stay in step.
        /// </summary>
        private readonly ConcurrentDictionary<string, ActiveDirectoryUserInfo> mADUserInfo = new ConcurrentDictionary<string, ActiveDirectoryUserInfo>();
        /// <summary>
        /// Snapshot of the main cache taken when a refresh starts. It is non-null only while
        /// OnTimer is running a refresh.
        /// </summary>
        private ConcurrentDictionary<string, ActiveDirectoryUserInfo> mTempCache;
        /// <summary>
        /// Set from the ActiveDirectoryRequiresSSL setting; when true, binds use secure, encrypted
        /// authentication.
        /// </summary>
        private bool mSecureLookup;
        private bool mRefreshing;
        /// <summary>
        /// Counts consecutive failed refreshes. A success resets it to zero, and the third failure
        /// in a row stops the timer.
        /// </summary>
        private int mErrorCount;
        private bool mGroupIntegrationEnabled;
        /// <summary>
        /// Ensures the first enable runs one immediate refresh; later enables only start the timer.
        /// </summary>
        private bool mGroupIntegrationInitalised;

        /// <summary>
        /// Raised after every refresh attempt, whether it succeeded or failed.
        /// </summary>
        public event EventHandler<ActiveDirectoryCacheRefreshedArgs> CacheRefreshed;

        public ActiveDirectoryService()
        {
            // Reads the SSL setting before any lookup can run; OnTimer reads it again on each
            // refresh.
            RefreshLookupValue();
        }

        /// <summary>
        /// Returns null when the process is not running under a domain logon, without querying the
        /// directory. A null accountName throws on Split.
        /// </summary>
        public IActiveDirectoryUserInfo GetADUserInfo(string accountName)
        {
            if (string.IsNullOrEmpty(GetUserDomainName()))
            {
                return null;
            }

            // Keeps only the part after the last backslash, so "CORP\\Alice " becomes "Alice ",
            // which is then normalised to the cache key "alice".
            var splitAccountName = accountName.Split('\\');
            var accountWithoutDomain = splitAccountName[splitAccountName.Length - 1];

            return GetUserInfoInternal(accountWithoutDomain.ToLowerInvariant().Trim());
        }

        /// <summary>
        /// Returns true only when the bind succeeds and a matching account is found; any exception,
        /// such as bad credentials, yields false.
        /// </summary>
        public bool Authenticate(string username, string password)
        {
            try
            {
                using (var directoryEntry = CreateNewDirectoryEntry(ConfigurationManager.AppSettings["ActiveDirectoryPath"], mSecureLookup, username, password))
                {
                    // Reading NativeObject forces the bind to happen now, so bad credentials fail
                    // here rather than later in the search.
                    var nativeObj = directoryEntry.NativeObject;

                    var searcher = new DirectorySearcher(directoryEntry) { Filter = "(SAMAccountName=" + EscapeLdapFilterValue(username) + ")" };

                    searcher.PropertiesToLoad.Add("cn");

                    var entry = searcher.FindOne();

                    return entry != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Setting the same value again does nothing. A change starts or stops the refresh timer
        /// through UpdateTimerState.
        /// </summary>
        public bool GroupIntegrationEnabled
        {
            get
            {
                return mGroupIntegrationEnabled;
            }

            set
            {
                if (mGroupIntegrationEnabled == value)
                {
                    return;
                }

                mGroupIntegrationEnabled = value;
                UpdateTimerState();
            }
        }

        /// <summary>
        /// Outside a refresh, or with integration off, reads the main cache and caches any direct
        /// hit. During a refresh the main cache is being cleared, so the snapshot is used instead.
        /// Misses are never cached, so an unknown name queries the directory on every call.
        /// </summary>
        private ActiveDirectoryUserInfo GetUserInfoInternal(string accountName)
        {
            ActiveDirectoryUserInfo info = null;

            if (!mRefreshing || !mGroupIntegrationEnabled)
            {
                if (mADUserInfo.TryGetValue(accountName, out info))
                {
                    return info;
                }

                info = GetUserInfoDirect(accountName);

                if (info != null)
                {
                    // Overwrites any entry another thread added meanwhile with this freshly
                    // queried record.
                    mADUserInfo.AddOrUpdate(accountName, info, (s, userInfo) => info);
                    return info;
                }
            }

            if (mRefreshing && mTempCache != null)
            {
                if (mTempCache.TryGetValue(accountName, out info))
                {
                    return info;
                }

                info = GetUserInfoDirect(accountName);

                if (info != null)
                {
                    mTempCache.AddOrUpdate(accountName, info, (s, userInfo) => info);
                    return info;
                }
            }

            return info;
        }

        /// <summary>
        /// Runs one directory query per call. It returns null when nothing matches or on any
        /// exception, including a missing ActiveDirectoryPath.
        /// </summary>
        private ActiveDirectoryUserInfo GetUserInfoDirect(string accountName)
        {
            try
            {
                using (var directoryEntry = CreateNewDirectoryEntry(ConfigurationManager.AppSettings["ActiveDirectoryPath"], mSecureLookup))
                {
                    using (var searcher = new DirectorySearcher(directoryEntry))
                    {
                        searcher.Filter = string.Format("(SAMAccountName={0})", EscapeLdapFilterValue(accountName));
                        searcher.PropertiesToLoad.Clear();
                        searcher.PropertiesToLoad.AddRange(new[] { "objectGUID", "sAMAccountName", "cn", "distinguishedName", "memberOf", "uid" }); // Note Groups doesn't work on nested group members.

                        var user = searcher.FindOne();
                        if (user != null)
                        {
                            var result = CreateADUserInfo(user);
                            AddUserGroups(user, result);
                            return result;
                        }

                        return null;
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Does nothing when integration is off or there is no domain. The snapshot is assigned
        /// before the flag is raised, and the flag is dropped before the snapshot is released.
        /// Readers that see the flag therefore normally find a snapshot, and GetUserInfoInternal
        /// still checks for null.
        /// </summary>
        protected override void OnTimer()
        {
            if (!mGroupIntegrationEnabled || string.IsNullOrEmpty(GetUserDomainName()))
            {
                return;
            }

            lock (mLockObject)
            {
                mTempCache = new ConcurrentDictionary<string, ActiveDirectoryUserInfo>(mADUserInfo);
                mRefreshing = true;

                try
                {
                    RefreshLookupValue();
                    RefreshCache();
                }
                finally
                {
                    mRefreshing = false;
                    mTempCache = null;
                }
            }
        }

        /// <summary>
        /// A missing, empty or unparsable value leaves secure lookup off.
        /// </summary>
        private void RefreshLookupValue()
        {
            var value = ConfigurationManager.AppSettings["ActiveDirectoryRequiresSSL"];
            bool requireAdSsl;

            if (!string.IsNullOrEmpty(value) && bool.TryParse(value, out requireAdSsl))
            {
                mSecureLookup = requireAdSsl;
                return;
            }

            mSecureLookup = false;
        }

        /// <summary>
        /// Clears the main cache first, so if enumeration throws partway, the cache holds only the
        /// users added before the failure. On success the error count resets and the interval steps
        /// up; on failure the interval resets and the error count grows. The event fires in both
        /// cases with the elapsed seconds.
        /// </summary>
        private void RefreshCache()
        {
            mADUserInfo.Clear();

            var queryTimer = new Stopwatch();
            queryTimer.Start();

            try
            {
                using (var directoryEntry = CreateNewDirectoryEntry(ConfigurationManager.AppSettings["ActiveDirectoryPath"], mSecureLookup))
                {
                    foreach (var user in GetAllUsers(directoryEntry))
                    {
                        var accountInfo = CreateADUserInfo(user);
                        AddUserGroups(user, accountInfo);

                        // Same normalisation as GetADUserInfo, so "Alice" is stored under "alice".
                        mADUserInfo.AddOrUpdate(accountInfo.AccountName.ToLowerInvariant().Trim(), accountInfo, (s, info) => accountInfo);
                    }

                    mErrorCount = 0;
                }

                IncrementInterval();
            }
            catch
            {
                ResetInterval();
                mErrorCount++;
                if (mErrorCount >= 3)
                {
                    Stop();
                }
            }

            queryTimer.Stop();
            OnCacheRefreshed(queryTimer.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Adds only direct memberships from memberOf, taking the first RDN value. For
        /// "CN=Sales,OU=Groups,DC=x", '=' is at 2 and ',' at 8, so Substring(3, 5) gives "Sales".
        /// Users without memberOf (matched case-insensitively) get no groups.
        /// </summary>
        private static void AddUserGroups(SearchResult user, ActiveDirectoryUserInfo accountInfo)
        {
            if (user == null || user.Properties == null || user.Properties.PropertyNames == null 
                || !(from string s in user.Properties.PropertyNames select s.ToLowerInvariant()).Contains("memberof"))
            {
                return;
            }

            for (var i = 0; i < user.Properties["memberOf"].Count; i++)
            {
                var groupStr = (string) user.Properties["memberOf"][i];

                var currentGroupLoc = groupStr.IndexOf("=", 1, StringComparison.Ordinal);
                var nextTokenLoc = groupStr.IndexOf(",", 1, StringComparison.Ordinal);
                var group = groupStr.Substring(currentGroupLoc + 1, nextTokenLoc - currentGroupLoc - 1);

                accountInfo.Groups.Add(group);
            }
        }

        /// <summary>
        /// The account name comes from whichever of sAMAccountName or uid appears first among the
        /// returned properties, and is empty if neither is present. cn and objectGUID are read
        /// without checks, so a result missing either throws.
        /// </summary>
        private static ActiveDirectoryUserInfo CreateADUserInfo(SearchResult user)
        {
            var userName = string.Empty;
            foreach (var property in user.Properties.PropertyNames.Cast<object>().Select(property => property.ToString().ToLowerInvariant()))
            {
                if (property.Equals("samaccountname"))
                {
                    userName = (string)user.Properties["sAMAccountName"][0];
                    break;
                }

                if (property.Equals("uid"))
                {
                    userName = (string)user.Properties["uid"][0];
                    break;
                }
            }

            return new ActiveDirectoryUserInfo(
                userName,
                (string)user.Properties["cn"][0],
                new Guid((byte[])user.Properties["objectguid"][0]));
        }

        /// <summary>
        /// Handlers receive the records in the main cache together with the elapsed time.
        /// </summary>
        private void OnCacheRefreshed(double queryTime)
        {
            if (CacheRefreshed == null)
            {
                return;
            }

            CacheRefreshed(this, new ActiveDirectoryCacheRefreshedArgs(mADUserInfo.Values, queryTime));
        }

        /// <summary>
        /// A blank path throws ArgumentNullException, which each caller's catch turns into null,
        /// false or a failed refresh. Null credentials leave the bind to the current security
        /// context.
        /// </summary>
        private static DirectoryEntry CreateNewDirectoryEntry(string directoryPath, bool ssl, string username = null, string password = null)
        {
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                throw new ArgumentNullException("directoryPath");
            }

            if (!ssl)
            {
                return new DirectoryEntry(directoryPath, username, password);
            }

            return new DirectoryEntry(directoryPath, username, password, AuthenticationTypes.Secure | AuthenticationTypes.Encryption);
        }

        /// <summary>
        /// Replaces the LDAP filter special characters with hex escapes, so "a*(b)" becomes
        /// "a\2a\28b\29". Null and empty strings come back unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var builder = new StringBuilder(value.Length);
            foreach (var character in value)
            {
                switch (character)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(character);
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// The visited lists are shared across the whole recursion, so each group is expanded once
        /// and each user is yielded once. Nothing is queried until the result is enumerated.
        /// </summary>
        private static IEnumerable<SearchResult> GetAllUsers(DirectoryEntry searchRoot)
        {
            var searchedGroups = new List<string>();
            var searchedUsers = new List<string>();

            return GetUsers(searchRoot, string.Empty, searchedGroups, searchedUsers);
        }

        /// <summary>
        /// With an empty groupDn, searches the whole subtree for groups and enabled users;
        /// otherwise it searches that group's members. It recurses into each unvisited group first,
        /// keyed by uppercased sAMAccountName, then yields unseen users. Users with neither
        /// sAMAccountName nor uid share the key "", so only the first of them is yielded.
        /// </summary>
        private static IEnumerable<SearchResult> GetUsers(DirectoryEntry searchRoot, string groupDn, ICollection<string> searchedGroups, ICollection<string> searchedUsers)
        {
            foreach (var group in GetMembers(searchRoot, groupDn, "group"))
            {
                var currentGroupSamAccountName = ((string)group.Properties["sAMAccountName"][0]).ToUpperInvariant();
                if (searchedGroups.Contains(currentGroupSamAccountName))
                {
                    continue;
                }

                searchedGroups.Add(currentGroupSamAccountName);

                var currentGroupDn = (string)group.Properties["distinguishedName"][0];
                foreach (var user in GetUsers(searchRoot, currentGroupDn, searchedGroups, searchedUsers))
                {
                    yield return user;
                }
            }

            foreach (var user in GetMembers(searchRoot, groupDn, "user"))
            {
                var samAccountName = string.Empty;
                foreach (var property in user.Properties.PropertyNames.Cast<object>().Select(property => property.ToString().ToLowerInvariant()))
                {
                    if (property.Equals("samaccountname"))
                    {
                        samAccountName = ((string)user.Properties["sAMAccountName"][0]).ToUpperInvariant();
                        break;
                    }

                    if (property.Equals("uid"))
                    {
                        samAccountName = ((string)user.Properties["uid"][0]).ToUpperInvariant();
                        break;
                    }
                }
                
                if (searchedUsers.Contains(samAccountName))
                {
                    continue;
                }

                searchedUsers.Add(samAccountName);

                yield return user;
            }
        }

        /// <summary>
        /// Both filters exclude computers. Only the top-level filter also drops disabled accounts,
        /// by applying the bitwise-AND matching rule to userAccountControl flag 2; the group-scoped
        /// filter selects by memberOf without that check.
        /// </summary>
        private static IEnumerable<SearchResult> GetMembers(DirectoryEntry searchRoot, string groupDn, string objectClass)
        {
            using (var searcher = new DirectorySearcher(searchRoot))
            {
                searcher.Filter = string.IsNullOrEmpty(groupDn) ? 
                    string.Format("(&(!(objectClass=computer))(!(UserAccountControl:1.2.840.113556.1.4.803:=2))(objectClass={0}))", objectClass) : 
                    string.Format("(&(!(objectClass=computer))(objectClass={0})(memberOf={1}))", objectClass, EscapeLdapFilterValue(groupDn));

                searcher.PropertiesToLoad.Clear();
                searcher.PropertiesToLoad.AddRange(new[] { "objectGUID", "sAMAccountName", "cn", "distinguishedName", "memberOf", "uid" }); // Note Groups doesn't work on nested group members.
                searcher.SearchScope = SearchScope.Subtree;
                // A non-zero page size turns on paged results, so more entries than the server's
                // per-query limit come back. A size limit of 0 sets no client-side cap.
                searcher.PageSize = 1000;
                searcher.SizeLimit = 0;

                // The searcher is disposed only when enumeration finishes or the enumerator is
                // disposed.
                foreach (SearchResult result in searcher.FindAll())
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// The first enable runs a full refresh synchronously on the caller's thread before
        /// starting the timer, so that call can block for the whole directory walk.
        /// </summary>
        private void UpdateTimerState()
        {
            if (mGroupIntegrationEnabled)
            {
                if (!mGroupIntegrationInitalised)
                {
                    OnTimer();
                    mGroupIntegrationInitalised = true;
                }

                Start();
                return;
            }

            Stop();
        }

        /// <summary>
        /// Returns a single 24-hour value, so ResetInterval and IncrementInterval both leave the
        /// interval at 24 hours. The base constructor calls this before this class's constructor
        /// body runs.
        /// </summary>
        protected override List<double> GetIntervals()
        {
            return new List<double>
            {
               new TimeSpan(24 /*hours*/, 0 /*min*/, 0 /*sec*/).TotalMilliseconds
            };
        }

        /// <summary>
        /// Treats a domain name equal to the machine name as a local, non-domain logon and returns
        /// empty; exceptions also return empty.
        /// </summary>
        private static string GetUserDomainName()
        {
            var result = string.Empty;
            try
            {
                result = Environment.UserDomainName;

                var machineName = Environment.MachineName;
                if (machineName.Equals(result, StringComparison.OrdinalIgnoreCase))
                {
                    result = string.Empty;
                }
            }
            catch
            {
                // Exceptions mean no domain.
            }
            return result;
        }

        /// <summary>
        /// Created when the type initialises, so the SSL setting is read at that moment.
        /// </summary>
        private static readonly ActiveDirectoryService mInstance = new ActiveDirectoryService();

        public static ActiveDirectoryService Instance
        {
            get
            {
                return mInstance;
            }
        }
    }
}
