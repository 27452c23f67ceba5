/*
 * Computes on the client which securable commands a user may run. It pulls permission data from
 * the security server through ApplicationServerClientProxy and evaluates dynamic role and state
 * definitions against the object in hand. Server results are kept in static dictionaries, each
 * guarded by its own lock object and keyed by concatenated strings, so every SecurityClient shares
 * them and they outlive Dispose. Instance checks run from GetInstanceSpecificPermissions through
 * GetDynamicRoleIDs and IsMatch, which reads object values through the GetProperty helpers, and
 * then add conditional, implied and deputised commands. Public permission results are passed
 * through LicenceRestrictions for the session's key type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.Security.Common;
using System.Globalization;
using ZenteRio;

namespace OblaVo.Bacchus.ServiceClient
{
    /// <summary>
    /// Only GetInstance creates objects, because the constructor is private. All working state
    /// lives in static fields, so any instance, including one built after Dispose, sees the same
    /// cached data.
    /// </summary>
    public sealed class SecurityClient : IDisposable
    {
        /// <summary>
        /// Assigned under padlock and read without a lock on the fast path in GetInstance. Being
        /// volatile, a thread that sees a non-null value gets the published reference. Dispose
        /// resets it to null, after which GetInstance builds a new object.
        /// </summary>
        private static volatile SecurityClient instance;
        private static object padlock = new Object();
        private readonly static object nispCacheSynchRoot = new Object();
        private readonly static object nisCacheSyncRoot = new Object();
        /// <summary>
        /// These memo tables hold server results for the life of the process, because nothing in
        /// this class removes an entry and ClearSecurityCache only calls the server. Keys are built
        /// by plain concatenation of the lookup arguments. For example, sessionID "S1" plus userID
        /// 42 gives "S142". deptPathCache is the exception and is keyed by the department ID alone.
        /// </summary>
        private readonly static Dictionary<string, CountableKeyType> keyTypeCache = new Dictionary<string, CountableKeyType>();
        private readonly static Dictionary<string, string> udpCache = new Dictionary<string, string>();
        private readonly static Dictionary<string, DynamicStateDefinition[]> statePermsCache = new Dictionary<string, DynamicStateDefinition[]>();
        private readonly static Dictionary<string, Hashtable> depCache = new Dictionary<string, Hashtable>();
        private readonly static Dictionary<string, List<SecurableCommandID>> uisCache = new Dictionary<string, List<SecurableCommandID>>();
        private readonly static Dictionary<string, List<SecurableCommandID>> nispCache = new Dictionary<string, List<SecurableCommandID>>();
        private readonly static Dictionary<string, SecurableCommandID[]> nisCache = new Dictionary<string, SecurableCommandID[]>();
        private readonly static Dictionary<string, string> hierPathCache = new Dictionary<string, string>();
        private readonly static Dictionary<int, string> deptPathCache = new Dictionary<int, string>();
        private readonly static Dictionary<string, Hashtable> drdCache = new Dictionary<string, Hashtable>();
        private readonly static Dictionary<string, List<int>> drteCache = new Dictionary<string, List<int>>();
        /// <summary>
        /// Each dictionary has its own lock object, so a slow server fetch for one table does not
        /// block lookups in another. Every check-fetch-add sequence for a table runs under its
        /// lock, so a key is fetched once even when threads race.
        /// </summary>
        private readonly static object keyTypeCacheSyncRoot = new Object();
        private readonly static object depCacheSynchRoot = new Object();
        private readonly static object statePermsCacheSyncRoot = new Object();
        private readonly static object uisCacheSynchRoot = new Object();
        private readonly static object udpCacheSyncRoot = new Object();
        private readonly static object mDynamicRoleDefinitionsSyncRoot = new Object();
        private readonly static object drteCacheSyncRoot = new Object();
        private readonly static object hierPathCacheSynchRoot = new Object();
        private readonly static object deptPathCacheSynchRoot = new Object();

        /// <summary>
        /// Set by Dispose(bool) whichever path calls it. Only the disposing path acts on it by
        /// clearing the static instance.
        /// </summary>
        private bool mDisposed;
        /// <summary>
        /// Each of these three maps holds compiled property getters keyed by the object's type name
        /// followed by the property name. They are split by the result type the caller expects:
        /// int, bool and string.
        /// </summary>
        private static Dictionary<string, GetHandler> intPropGetterCache = new Dictionary<string, GetHandler>();
        private static Dictionary<string, GetHandler> boolPropGetterCache = new Dictionary<string, GetHandler>();
        private static Dictionary<string, GetHandler> stringPropGetterCache = new Dictionary<string, GetHandler>();

        /// <summary>
        /// Gets the instance of the Client-side Security Manager.
        /// </summary>
        /// <returns>The Security Manager instance.</returns>
        public static SecurityClient GetInstance()
        {
            if (instance == null)
            {
                lock (padlock)
                {
                    // The check is repeated inside the lock because another thread may have
                    // created the instance between the unlocked test and taking padlock. Without
                    // it, two instances could be created and one of them lost.
                    if (instance == null)
                    {
                        instance = new SecurityClient();
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Creates an instance of the client-side Security Manager.
        /// </summary>
        private SecurityClient()
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes of any resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done the cleanup, so the finalizer is suppressed and will
            // not later run Dispose(false) for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When disposing is true, the shared static reference is dropped so the next GetInstance
        /// creates a fresh object. The finalizer path passes false and leaves the static field
        /// alone. The static caches are untouched on both paths.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    if (instance != null)
                    {
                        instance = null;
                    }
                }
            }

            mDisposed = true;
        }

        /// <summary>
        /// Destroys an instance of the Security manager instance.
        /// </summary>
        ~SecurityClient()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// This and the next three methods forward straight to the security server. Unlike the
        /// permission methods further down, they do no local caching and no licence filtering.
        /// </summary>
        public string GetLDAPCommonName(string windowsAccount)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetLDAPCommonName(windowsAccount);
        }

        public string GetLDAPAccountName(string windowsAccount)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetLDAPAccountName(windowsAccount);
        }

        public string LatestStaticPermissionsVersion(string sessionID)
        {
            return ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().LatestStaticPermissionsVersion(sessionID);
        }

        /// <summary>
        /// Only the server-side cache is cleared. Every static dictionary in this class keeps its
        /// entries, so already cached permissions, paths and definitions are still served
        /// afterwards.
        /// </summary>
        public void ClearSecurityCache()
        {
            ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().ClearSecurityCache();
        }

        /// <summary>
        /// Gets the permissions which are
        /// 1. Not instance specific
        /// 2. If dealing with a generic viewer, do not have any associated view conditions.
        /// </summary>
        /// <param name="sessionID">The ID of the session for which the permissions are needed</param>
        /// <param name="userID">The ID of the user</param>
        public SecurableCommandID[] GetNonInstanceSpecificPermissions(string sessionID, int userID)
        {
            lock (nisCacheSyncRoot)
            {
                // The key is sessionID with userID appended, so session "S1" and user 42 give
                // "S142". The session-only overload uses the same nisCache dictionary but keys by
                // sessionID alone.
                if (!nisCache.ContainsKey(sessionID + userID))
                {
                    // Cache client-side instance of session keytype as it won't change once booted
                    CountableKeyType keyType = ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(sessionID).SessionType;

                    // Add non-instance specific permissions so no need to fetch over and over
                    SecurableCommandID[] NISPerms = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetNISPermissions(sessionID, userID).ToArray();

                    // Check licence restrictions
                    NISPerms = LicenceRestrictions.FilterSecurableCommands(NISPerms, keyType);

                    // The fetch, the licence filtering and the insertion all run inside the lock,
                    // so concurrent callers for one key wait and the server is asked once. The
                    // stored array is already licence-filtered.
                    nisCache.Add(sessionID + userID, NISPerms);
                }
            }
            // Read after the lock is released. The entry exists because it was added above or by
            // an earlier call, and no code here removes entries.
            return nisCache[sessionID + userID];
        }

        /// <summary>
        /// Returns the server's list for the user without licence filtering. The list object itself
        /// is stored under sessionID plus userID in nispCache and handed back on later calls.
        /// </summary>
        private List<SecurableCommandID> GetNISPermissions_Cached(string sessionID, int userID)
        {
            List<SecurableCommandID> permissions;

            lock (nispCacheSynchRoot)
            {
                if (!nispCache.ContainsKey(sessionID + userID))
                {
                    permissions = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetNISPermissions(sessionID, userID);
                    nispCache.Add(sessionID + userID, permissions);
                }
                else
                {
                    permissions = nispCache[sessionID + userID];
                }
            }

            return permissions;
        }

        /// <summary>
        /// Gets the permissions which are
        /// 1. Not instance specific
        /// 2. If dealing with a generic viewer, do not have any associated view conditions.
        /// </summary>
        /// <param name="sessionID">The ID of the session for which the permissions are needed</param>
        public SecurableCommandID[] GetNonInstanceSpecificPermissions(string sessionID)
        {
            lock (nisCacheSyncRoot)
            {
                // The key is the bare sessionID. Permissions come from the session-level server
                // call, so no user ID is involved. The result is licence-filtered before storing,
                // exactly as in the user overload.
                if (!nisCache.ContainsKey(sessionID))
                {
                    // Cache client-side instance of session keytype as it won't change once booted
                    CountableKeyType keyType = ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(sessionID).SessionType;

                    // Add non-instance specific permissions so no need to fetch over and over
                    SecurableCommandID[] NISPerms = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetNISPermissions(sessionID).ToArray();

                    // Check licence restrictions
                    NISPerms = LicenceRestrictions.FilterSecurableCommands(NISPerms, keyType);

                    nisCache.Add(sessionID, NISPerms);
                }
            }
            return nisCache[sessionID];
        }

        /// <summary>
        /// Retrieves all the non-instance as well as the instance specific permissions that are not dependant on any view conditions.
        /// I.e. Dynamic State Definitions for which either no associated view conditions are available or all associated view conditions are satisfied.
        /// </summary>
        /// <param name="sessionID">The ID of the session for which the permissions are needed</param>
        /// <param name="objToExamine">The server side DataObject on which instance specific permissions are to be examined. This is a prerequisite</param>
        /// <param name="objectType">The SecurableObject of the object to be examined</param>
        /// <param name="userID">the ID of the user</param>
        /// <param name="instanceID">The ID of the instance / object the user wants to access</param>
        /// <returns>array of SecurableCommands that the user has permissions for.</returns>
        public SecurableCommandID[] GetInstanceSpecificPermissions(string sessionID, object objToExamine, SecurableObjectType objectType, int userID, int instanceID)
        {
            // Runs the full evaluation with deputies enabled, then applies licence filtering. The
            // key type is fetched once per session into keyTypeCache, which the connection-based
            // overload shares.
            SecurableCommandID[] perms = GetInstanceSpecificPermissions(sessionID, objToExamine, objectType, userID, instanceID, true);
            CountableKeyType keyType;
            lock (keyTypeCacheSyncRoot)
            {
                if (!keyTypeCache.ContainsKey(sessionID))
                {
                    // Cache client-side instance of session keytype as it won't change once booted
                    keyType = ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(sessionID).SessionType;
                    keyTypeCache.Add(sessionID, keyType);
                }
                else
                {
                    keyType = keyTypeCache[sessionID];
                }
            }

            // Check licence restrictions
            return LicenceRestrictions.FilterSecurableCommands(perms, keyType);
        }

        // This method of joining strings has been chosen for its simplicity and performance and is the fastest method I found.
        private string Join(List<int> list)
        {
            // Every ID is followed by a slash, so [2, 9] gives "2/9/" and [29] gives "29/". The
            // separator keeps role-ID lists distinct inside the permission cache keys.
            System.Text.StringBuilder r = new System.Text.StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                r.Append(list[i].ToString());
                r.Append("/");
            }

            return r.ToString();
        }

        /// <summary>
        /// Builds the unfiltered command list for one user and object. Matching dynamic role IDs
        /// select cached unconditional and conditional permissions. Conditional ones count only
        /// when their own conditions hold for the object. Implied commands are then added, and
        /// deputised commands are appended when checkDeputies is true. Licence filtering is left to
        /// the callers.
        /// </summary>
        private SecurableCommandID[] GetInstanceSpecificPermissions(string sessionID, object objToExamine, SecurableObjectType objectType, int userID, int instanceID, bool checkDeputies)
        {
            // The session supplies the ConnectionID used by IsMatch to key hierarchical path
            // lookups.
            SessionInfo session = ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(sessionID);

            // Cache all the department paths as they won't change from call to call
            string UserDepartmentPath = GetUserDepartmentPath_Cached(sessionID, userID);

            // Get all the relevant state definition IDs
            List<int> dynamicRoleIDs = GetDynamicRoleIDs(objToExamine, sessionID, session.ConnectionID, objectType, userID, UserDepartmentPath);

            // Cached by session, user, object type and matched role IDs, so different objects that
            // match the same roles reuse one server result. instanceID reaches the server only
            // when the cache misses.
            List<SecurableCommandID> perms = GetUnconditionalInstanceSpecificPermissions_Cached(sessionID, userID, objectType, dynamicRoleIDs, instanceID);
            // Distinct().ToList() makes a new list, so the additions below do not alter the list
            // held in uisCache.
            perms = perms.Distinct().ToList();

            // Evaluate all conditions to see which of these Unconditional permissions are restricted
            List<DynamicStateDefinition> conditionalDefs = new List<DynamicStateDefinition>(GetConditionalInstanceSpecificPermissions_Cached(sessionID, userID, objectType, dynamicRoleIDs, instanceID));

            // Each conditional definition is tested against the object with the user's department
            // path. A match grants its AppliedToSecurableCommand, and the Contains check keeps
            // that command from being listed twice.
            conditionalDefs.ForEach(p =>
                                    {
                                        if (IsMatch(objToExamine, p, sessionID, session.ConnectionID, userID, UserDepartmentPath))
                                        {
                                            if (!perms.Contains(p.AppliedToSecurableCommand))
                                            {
                                                perms.Add(p.AppliedToSecurableCommand);
                                            }
                                        }
                                    }
                );

            perms.ForEach(p =>
            {
                // Using OblaVo.Bacchus.Security.Common.ImpliedPermissions, fill out implied commands as well
                List<SecurableCommandID> impliedPerms = new List<SecurableCommandID>(ImpliedPermissions.GetImpliedPermissions(p));
                impliedPerms.ForEach(
                                        j =>
                                        {
                                            if (!perms.Contains(j))
                                            {
                                                perms.Add(j);
                                            }
                                        }
                                    );
            });

            // Only the outer call evaluates deputies. EvaluateDeputies passes false when it
            // computes a deputor's own permissions, so deputising does not chain on to the
            // deputors of deputors.
            if (checkDeputies)
            {
                EvaluateDeputies(sessionID, userID, objToExamine, objectType, instanceID, perms);
            }

            return perms.ToArray();

        }

        /// <summary>
        /// The deputy table maps each command to an ArrayList of deputor user IDs. Commands found
        /// this way are appended to perms in place, so the caller's list grows directly.
        /// </summary>
        private void EvaluateDeputies(string sessionID, int userID, object objToExamine, SecurableObjectType objectType, int instanceID, List<SecurableCommandID> perms)
        {
            // Add deputised IDs. Assume that if a user has permissions to a command, the command will be in the Extended Security List.
            Hashtable deputyInfo = GetDeputies(sessionID, userID);

            // If none, return
            if (deputyInfo.Count == 0)
            {
                // An empty table means nobody has deputised to this user. Returning here avoids
                // fetching any other user's permissions.
                return;
            }

            // Get list of all unique deputor UserIDs
            List<int> deputors = GetAllUniqueDeputors(deputyInfo, perms);

            // For each deputor, their non-instance and instance permissions on the same object are
            // gathered, and only commands the table lists for that deputor are added. Example: the
            // table maps EditDocument to [7], and deputor 7 holds EditDocument and ViewDocument.
            // EditDocument is added, but ViewDocument is not, because the table does not list it.
            foreach (int deputor in deputors)
            {
                // Get permissions
                List<SecurableCommandID> depPermsAndInstancePerms = new List<SecurableCommandID>();
                // This overload returns licence-filtered commands from nisCache. The instance part
                // below comes from the private overload and is unfiltered.
                depPermsAndInstancePerms.AddRange(GetNonInstanceSpecificPermissions(sessionID, deputor));
                depPermsAndInstancePerms.AddRange(GetInstanceSpecificPermissions(sessionID, objToExamine, objectType, deputor, instanceID, false));

                // Evaluate permissions
                for (int i = 0; i < depPermsAndInstancePerms.Count; i++)
                {
                    SecurableCommandID cmd = depPermsAndInstancePerms[i];
                    if (CommandDeputisedByDeputor(deputyInfo, deputor, cmd))
                    {
                        perms.Add(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when cmd is a key of the table and its ArrayList contains deputorID.
        /// ArrayList.Contains compares boxed ints by value, so the int argument matches the stored
        /// IDs.
        /// </summary>
        private bool CommandDeputisedByDeputor(Hashtable deputyInfo, int deputorID, SecurableCommandID cmd)
        {
            if (deputyInfo.Contains(cmd))
            {
                ArrayList deputors = (ArrayList)deputyInfo[cmd];
                if (deputors.Contains(deputorID))
                {
                    return true;
                }
                else
                {

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects deputor IDs only from commands the user does not already hold, without repeats,
        /// in Hashtable enumeration order. Example: {A: [3, 5], B: [5, 8]} with A already held
        /// gives [5, 8].
        /// </summary>
        private List<int> GetAllUniqueDeputors(Hashtable deputyInfo, List<SecurableCommandID> permissionsToIgnore)
        {
            List<int> uniqueDeputors = new List<int>();

            foreach (SecurableCommandID cmd in deputyInfo.Keys)
            {
                if (!permissionsToIgnore.Contains(cmd))
                {
                    ArrayList deputors = deputyInfo[cmd] as ArrayList;
                    // Cast<int> unboxes each ArrayList element, so entries must be boxed ints. The
                    // Where filter runs lazily as the loop adds IDs, so a repeat inside the same
                    // list is dropped as well.
                    foreach (int deputor in deputors.Cast<int>().Where(deputor => !uniqueDeputors.Contains(deputor)))
                    {
                        uniqueDeputors.Add(deputor);
                    }
                }
            }

            return uniqueDeputors;
        }

        /// <summary>
        /// Fetched once per session and user, with a key such as "S142", and reused for every
        /// object checked in that session.
        /// </summary>
        private Hashtable GetDeputies(string sessionID, int userID)
        {
            Hashtable deputies;
            lock (depCacheSynchRoot)
            {
                if (!depCache.ContainsKey(sessionID + userID))
                {
                    deputies = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetDeputisedPermissions(sessionID, userID);
                    depCache.Add(sessionID + userID, deputies);
                }
                else
                {
                    deputies = depCache[sessionID + userID];
                }
            }

            return deputies;
        }

        private DynamicStateDefinition[] GetConditionalInstanceSpecificPermissions_Cached(string sessionID, int userID, SecurableObjectType objectType, List<int> dynamicRoleIDs, int instanceID)
        {
            // Example: session "S1", user 5, object type Document and role IDs [2, 9] give
            // "S15Document2/9/". The enum contributes its name through string concatenation, and
            // instanceID is not part of the key.
            string hashString = sessionID + userID + objectType + Join(dynamicRoleIDs);

            DynamicStateDefinition[] permissions;
            lock (statePermsCacheSyncRoot)
            {
                if (!statePermsCache.ContainsKey(hashString))
                {
                    permissions = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetConditionalInstanceSpecificPermissions(sessionID, objectType,
                         userID, instanceID, dynamicRoleIDs);
                    // The array is stored as returned by the server. The caller copies it into a
                    // new list before use.
                    statePermsCache.Add(hashString, permissions);
                }
                else
                {
                    permissions = statePermsCache[hashString];
                }
            }

            return permissions;
        }

        private List<SecurableCommandID> GetUnconditionalInstanceSpecificPermissions_Cached(string sessionID, int userID, SecurableObjectType objectType, List<int> dynamicRoleIDs, int instanceID)
        {
            // Built the same way as the conditional key but stored in a separate dictionary, so
            // the two result kinds never share entries.
            string hashString = sessionID + userID + objectType + Join(dynamicRoleIDs);

            List<SecurableCommandID> permissions;
            lock (uisCacheSynchRoot)
            {
                if (!uisCache.ContainsKey(hashString))
                {
                    permissions = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetUnconditionalInstanceSpecificPermissions(sessionID, objectType,
                        userID, instanceID, dynamicRoleIDs);
                    uisCache.Add(hashString, permissions);
                }
                else
                {
                    permissions = uisCache[hashString];
                }
            }

            return permissions;
        }

        /// <summary>
        /// Static because it touches only static state. The path it returns is the prefix that
        /// department conditions in IsMatch and DepartmentMatchFound compare against.
        /// </summary>
        private static string GetUserDepartmentPath_Cached(string sessionID, int userID)
        {
            string UserDepartmentPath;
            lock (udpCacheSyncRoot)
            {
                if (!udpCache.ContainsKey(sessionID + userID))
                {
                    UserDepartmentPath = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetUserDepartmentPath(sessionID, userID);
                    udpCache.Add(sessionID + userID, UserDepartmentPath);
                }
                else
                {
                    UserDepartmentPath = udpCache[sessionID + userID];
                }
            }

            return UserDepartmentPath;
        }

        /// <summary>
        /// Determines whether the user of the session can view the given object.
        /// </summary>
        /// <param name="sessionID">The ID of the session for which the permissions are needed</param>
        /// <param name="objectToQuery">object of any class to query for permissions</param>
        /// <param name="viewCommand">The SecurableCommandID that represents the View command for this object</param>
        /// <returns>True if the user can view this object, otherwise false</returns>
        public bool CanView(string sessionID, object objectToQuery, SecurableCommandID viewCommand)
        {
            bool can = false;
            // Only the session-level overload is consulted, so this first test is made for the
            // session rather than for a given user ID.
            SecurableCommandID[] NISPerms = GetNonInstanceSpecificPermissions(sessionID);
            foreach (SecurableCommandID cmd in NISPerms)
            {
                if (cmd == viewCommand)
                {
                    can = true;
                    break;
                }
            }

            if (!can)
            {
                // Otherwise the decision comes from the object's own public HasSecurableCommand
                // method, called through reflection with the command. GetMethod looks the method
                // up by name only, so the type must expose a single public method with that name
                // and a bool result.
                System.Type t = objectToQuery.GetType();
                MethodInfo m = t.GetMethod("HasSecurableCommand");
                object[] args = new object[] { viewCommand };
                can = (bool)m.Invoke(objectToQuery, args);
            }

            if (can)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a list of Dynamic Role Definition IDs of all roles which are selected for evaluation in the UI, whose objectType and conditions match
        /// those of the object of the object to examine, as well as those of the user and/or userdeptpath to match.
        /// </summary>
        /// <param name="objToExamine">The server side object that is being examined</param>
        /// <returns>List of Dynamic Role Definition IDs that match the object.</returns>
        private List<int> GetDynamicRoleIDs(object objToExamine, string sessionID, string connectionID, SecurableObjectType objectType, int userIDToMatch, string userDeptPathToMatch)
        {
            // If two concurrent threads hit this at the same time, they end up causing collisions in DataObjectController, when adding a parameter to
            // a sql command.

            Hashtable drd;
            // Role definitions for the object type, cached per session and type under a key such
            // as "S1Document". The Hashtable is indexed by role ID in the loop below.
            lock (mDynamicRoleDefinitionsSyncRoot)
            {
                if (!drdCache.ContainsKey(sessionID + objectType))
                {
                    drd = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetDynamicRoleDefinitions(sessionID, objectType);
                    drdCache.Add(sessionID + objectType, drd);
                }
                else
                {
                    drd = drdCache[sessionID + objectType];
                }
            }

            // Get a list of all Dynamic Role Definitions to evaluate for this object type
            List<int> roleDefsToEvaluate;
            // Holds a second server list, the role IDs selected for evaluation. Only these IDs are
            // looked up in the definitions table, so definitions outside this list are never
            // matched.
            lock (drteCacheSyncRoot)
            {
                if (!drteCache.ContainsKey(sessionID + objectType))
                {
                    roleDefsToEvaluate = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().DynamicRolesToEvaluate(sessionID, objectType);
                    drteCache.Add(sessionID + objectType, roleDefsToEvaluate);
                }
                else
                {
                    roleDefsToEvaluate = drteCache[sessionID + objectType];
                }
            }

            // For each, preform matching logic
            List<int> RoleDefsThatMatch = new List<int>();

            // A role ID missing from the definitions table yields null from the Hashtable. IsMatch
            // returns false for null, so such IDs are skipped rather than failing.
            for (int i = 0; i < roleDefsToEvaluate.Count; i++)
            {
                // pop the roledef out
                DynamicStateDefinition rd = (DynamicStateDefinition)drd[roleDefsToEvaluate[i]];

                // Match roledef against object
                if (IsMatch(objToExamine, rd, sessionID, connectionID, userIDToMatch, userDeptPathToMatch))
                {
                    // The definition's own ID is collected. These IDs become part of both
                    // permission cache keys through Join, so the set of matched roles decides
                    // which cached results are reused.
                    RoleDefsThatMatch.Add(rd.ID);
                }
            }

            return RoleDefsThatMatch;
        }

        /// <summary>
        /// This is just a wrapper around a call to the Security Server WCF method
        /// </summary>
        /// <param name="sessionID">The session ID of the current session</param>
        /// <param name="connectionID">The Connection ID of the Server connection being used</param>
        /// <param name="sourceTable">The source table for the object to check</param>
        /// <param name="objectID">The ID of the object to obtain the hierarchical path of</param>
        private static string GetHierarchicalPath(string sessionID, string connectionID, string sourceTable, int objectID)
        {
            // Cache the key
            string hashString = connectionID + ":" + sourceTable + ":" + objectID;

            string hierPath;
            // The key joins connection, table and object ID, for example "C1:yDepartment:12".
            // sessionID is not part of it, so sessions on the same connection share cached paths.
            lock (hierPathCacheSynchRoot)
            {
                if (!hierPathCache.ContainsKey(hashString))
                {
                    hierPath = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetHierarchicalPath(sessionID, sourceTable, objectID);
                    hierPathCache.Add(hashString, hierPath);
                }
                else
                {
                    hierPath = hierPathCache[hashString];
                }
            }

            return hierPath;
        }

        /// <summary>
        /// This method evaluates the view conditions.
        /// The object to check may be a class derived from DataObject, or a SecurityGraphNode
        /// </summary>
        /// <param name="userDeptPathToMatch">Pass empty string if not matching on UserDepartmentPath</param>
        private bool IsMatch(object objToCheck, DynamicStateDefinition stateDef, string sessionID, string connectionID, int userIDToMatch, string userDeptPathToMatch)
        {
            // Set return match variable.
            bool matchFound = false;
            // matchFound records that any condition held, and NoMismatches that none failed. The
            // return picks one of them by OrOperator. Example: one matching and one failing
            // condition give true under Or and false under And. With zero conditions the result is
            // false under Or and true under And.
            bool NoMismatches = true;

            // A null definition or a null condition list never matches. GetDynamicRoleIDs relies
            // on this for role IDs missing from its table.
            if (stateDef == null || stateDef.MatchConditions == null)
            {
                return false;
            }

            // Check what operator is to be used. May be Or, or And
            foreach (DynamicStateDefinition.MatchCondition match in stateDef.MatchConditions)
            {
                // Conditions on DepartmentID and RaisedAgainstDepartmentID are turned into
                // hierarchical matches against yDepartment. The flags are written onto the
                // condition object itself, so the change stays on that definition, including
                // definitions held in drdCache. They steer evaluation only when MatchUserID and
                // MatchDepartmentID are both false.
                if (match.PropertyName == "DepartmentID" || match.PropertyName == "RaisedAgainstDepartmentID")
                {
                    match.MatchHierarchicalField = true;
                    match.HierarchicalFieldSourceTable = "yDepartment";
                }

                // Check if we are to match a User ID
                if (match.MatchUserID)
                {
                    // -1 is returned when the property cannot be read, so an object without it
                    // matches only a user ID of -1.
                    int userChecking = -1;
                    userChecking = GetPropertyInt(objToCheck, match.PropertyName, userChecking);

                    if (userChecking.Equals(userIDToMatch))
                    {
                        matchFound = true;
                    }
                    else
                    {
                        NoMismatches = false;
                    }

                }

                // Check if we are to match a User Dept Path
                else if (match.MatchDepartmentID)
                {
                    // DepartmentID match, use UserPath. This can either be a DepartmentID by itself, or a comma seperated list of IDs
                    // Used in techincal / scientific computer scope.
                    string checkDeptIDs = string.Empty;
                    // MatchDepartmentID compares the object's departments with the user's own
                    // department path, userDeptPathToMatch. MatchValue is not consulted in this
                    // branch.
                    switch (match.PropertyName)
                    {
                        // The property holds a comma-separated list of department IDs. The
                        // condition holds if any of them lies under the user's department path.
                        case "DocumentRelatedDepartmentID":
                            // Easy case, but can be multiple
                            checkDeptIDs = GetPropertyString(objToCheck, match.PropertyName, checkDeptIDs);

                            // Simply has the object this user or is deputising that user is responsible for
                            // Need to grab all dept IDs for this user in a comma seperated list. And then do one check.
                            // Easier to reverse the order of things.
                            if (DepartmentMatchFound(checkDeptIDs, userDeptPathToMatch, sessionID, connectionID) == true)
                            {
                                matchFound = true;
                            }
                            else
                            {
                                NoMismatches = false;
                            }
                            break;
                        // Uses the same test as the case above but reads the scope list property.
                        case "ScopeDepartmentID":
                            // The search portion of the code has built up a list of the user's scope. This is released much the same as the complaint
                            // records above.
                            checkDeptIDs = GetPropertyString(objToCheck, match.PropertyName, checkDeptIDs);

                            // Run through and check each result. If any
                            if (DepartmentMatchFound(checkDeptIDs, userDeptPathToMatch, sessionID, connectionID) == true)
                            {
                                matchFound = true;
                            }
                            else
                            {
                                NoMismatches = false;
                            }

                            break;
                        // Any other property is read as a single department ID, resolved to its
                        // hierarchical path and compared with the user's path.
                        default:
                            int departmentGettingChecked = -1;
                            string hierPath = "";

                            // If that call failed, the dept is not set therefore simply suceed on finding it
                            departmentGettingChecked = GetPropertyInt(objToCheck, match.PropertyName, departmentGettingChecked);

                            // -1 means the property was missing or unreadable. hierPath then stays
                            // blank and cannot match a non-blank user path in either mode below.
                            if (departmentGettingChecked != -1)
                            {
                                hierPath = GetHierarchicalPath(sessionID, connectionID, "yDepartment", departmentGettingChecked);
                            }

                            string userDeptPath = userDeptPathToMatch;

                            // A blank user department path counts as a mismatch, so a user without
                            // a department never satisfies this condition.
                            if (!userDeptPath.Equals(""))
                            {
                                // Using behavior expected by scheduler
                                if (match.UseFullPath)
                                {
                                    // user dept path has to match exactly
                                    if (userDeptPath == hierPath)
                                    {
                                        matchFound = true;
                                    }
                                    else
                                    {
                                        NoMismatches = false;
                                    }
                                }
                                else
                                {
                                    // Append a terminator so that only complete matches are found when using string.Contains()
                                    hierPath = hierPath + "\\";
                                    // Example: "Quality\Director\Lab\" begins with
                                    // "Quality\Director\" at index 0, so an object in a
                                    // sub-department matches its parent department path.
                                    userDeptPath = userDeptPath + "\\";

                                    if (hierPath.IndexOf(userDeptPath) == 0) // need to check the index, it is case-sensistive so "Quality\Director general" -> "Quality\Director" does not .Contains()
                                    {
                                        matchFound = true;
                                    }
                                    else
                                    {
                                        NoMismatches = false;
                                    }
                                }
                            }
                            else
                            {
                                NoMismatches = false;
                            }
                            break;
                    }
                }

                // Check a Hierarchical structure
                else if (match.MatchHierarchicalField)
                {
                    // Matches the object's position in a tree. The object's ID property is
                    // resolved to its path in the condition's source table, and MatchValue names
                    // the configured node to compare against.
                    int objectID = -1;
                    objectID = GetPropertyInt(objToCheck, match.PropertyName, objectID);
                    string hierPath = "";

                    if (objectID != -1)
                    {
                        hierPath = GetHierarchicalPath(sessionID, connectionID, match.HierarchicalFieldSourceTable, objectID);
                    }
                    // MatchValue must be numeric here. int.Parse throws FormatException otherwise,
                    // and that exception propagates out of IsMatch. The configured node's path is
                    // served from the hierarchical path cache after the first lookup.
                    string ObseleteObject = GetHierarchicalPath(sessionID, connectionID, match.HierarchicalFieldSourceTable, int.Parse(match.MatchValue));


                    // Using behavior expected by scheduler
                    if (match.UseFullPath)
                    {
                        // user dept path has to match exactly
                        if (hierPath.Equals(ObseleteObject))
                        {
                            matchFound = true;
                        }
                        else
                        {
                            NoMismatches = false;
                        }
                    }
                    else
                    {
                        // Append a terminator so that only complete matches are found when using string.Contains()
                        hierPath = hierPath + "\\";
                        // With both terminators in place, a prefix at index 0 means the object is
                        // the configured node or lies anywhere beneath it. Example:
                        // "Sites\North\Plant2\" matches a configured "Sites\North\".
                        ObseleteObject = ObseleteObject + "\\";

                        if (hierPath.IndexOf(ObseleteObject) == 0) // need to check the index, it is case-sensistive so "Quality\Director general" -> "Quality\Director" does not .Contains()
                        {
                            matchFound = true;
                        }
                        else
                        {
                            NoMismatches = false;
                        }
                    }
                }

                // Check hard-coded conditions
                else
                {
                    // Fixed-value conditions: MatchValue is compared with the object's property
                    // according to the property name or the ValueType text.
                    string objValue = string.Empty;
                    // Unlike the MatchDepartmentID branch, the target path comes from the fixed
                    // department ID in MatchValue rather than from the user.
                    if (match.PropertyName == "DocumentRelatedDepartmentID")
                    {
                        // Get the department ID of the object to match with, and get the full path
                        int deptID = -1;
                        string depPath = "";
                        // A non-numeric MatchValue is swallowed here and leaves deptID at -1, so
                        // no path is fetched.
                        try
                        {
                            deptID = int.Parse(match.MatchValue);
                        }
                        catch { }

                        if (deptID != -1)
                        {
                            depPath = GetHierarchicalPath(sessionID, connectionID, "yDepartment", deptID);
                        }

                        objValue = GetPropertyString(objToCheck, match.PropertyName, objValue);

                        if (DepartmentMatchFound(objValue, depPath, sessionID, connectionID) == true)
                        {
                            matchFound = true;
                        }
                        else
                        {
                            NoMismatches = false;
                        }

                    }
                    else if (match.PropertyName == "ScopeDepartmentID")
                    {
                        // Works like the related-department case above, reading the scope list
                        // property against the department named by MatchValue.
                        int ObseleteObject = -1;
                        string depPath = "";
                        try
                        {
                            ObseleteObject = int.Parse(match.MatchValue);
                        }
                        catch { }

                        if (ObseleteObject != -1)
                        {
                            depPath = GetHierarchicalPath(sessionID, connectionID, "yDepartment", ObseleteObject);
                        }


                        objValue = GetPropertyString(objToCheck, match.PropertyName, objValue);

                        if (DepartmentMatchFound(objValue, depPath, sessionID, connectionID) == true)
                        {
                            matchFound = true;
                        }
                        else
                        {
                            NoMismatches = false;
                        }
                    }
                    else
                    {
                        bool ObseleteObject;
                        // ValueType is lowered with the invariant culture, so "Int" and "INT" both
                        // select the int case. Any unknown type falls to the default case, which
                        // sets neither flag, so that condition neither satisfies an Or nor breaks
                        // an And.
                        switch (match.ValueType.ToLower(CultureInfo.InvariantCulture))
                        {
                            case "string":
                                objValue = GetPropertyString(objToCheck, match.PropertyName, objValue);

                                // Plain equality with MatchValue. Operator is ignored for strings.
                                if (objValue.Equals(match.MatchValue))
                                {
                                    matchFound = true;
                                }
                                else
                                {
                                    NoMismatches = false;
                                }
                                break;
                            case "int":
                                int intVal = -1;
                                // CompareMethod.Equals tests equality, and every other operator is
                                // treated as not-equal. Example: a property value of 3 with
                                // MatchValue "3" matches under Equals and mismatches under any
                                // other operator.
                                if (match.Operator == CompareMethod.Equals)
                                {
                                    intVal = GetPropertyInt(objToCheck, match.PropertyName, intVal);
                                    if (intVal == int.Parse(match.MatchValue))
                                    {
                                        matchFound = true;
                                    }
                                    else
                                    {
                                        NoMismatches = false;
                                    }
                                }
                                else
                                {
                                    intVal = GetPropertyInt(objToCheck, match.PropertyName, intVal);
                                    if (intVal != int.Parse(match.MatchValue))
                                    {
                                        matchFound = true;
                                    }
                                    else
                                    {
                                        NoMismatches = false;
                                    }
                                }
                                break;
                            case "bool":
                                // A missing or unreadable property reads as false, so Equals with
                                // MatchValue "false" matches objects that lack the property.
                                if (match.Operator == CompareMethod.Equals)
                                {
                                    ObseleteObject = GetPropertyBool(objToCheck, match.PropertyName, false).Equals(bool.Parse(match.MatchValue));
                                }
                                else
                                {
                                    ObseleteObject = !GetPropertyBool(objToCheck, match.PropertyName, false).Equals(bool.Parse(match.MatchValue));
                                }


                                if (ObseleteObject)
                                {
                                    matchFound = true;
                                }
                                else
                                {
                                    NoMismatches = false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            if (stateDef.OrOperator)
            {
                return matchFound;
            }
            else
            {
                return NoMismatches;
            }
        }

        /// <summary>
        /// Tests whether any department in the comma-separated list has a hierarchical path that
        /// starts with departmentPathToMatch.
        /// </summary>
        private bool DepartmentMatchFound(string DepartmentIDsOnObject, string departmentPathToMatch, string sessionID, string connectionID)
        {
            char[] splitter = { ',' };
            // Example: "3,7" yields "3" and "7", and each is resolved and tested in turn.
            string[] ids = DepartmentIDsOnObject.Split(splitter);

            foreach (string id in ids)
            {
                int deptToCheckID = -1;
                string deptToCheck = "";
                try
                {
                    // -1 doubles as the marker for an unparsed entry, so blank, non-numeric and
                    // literal -1 entries are all skipped.
                    deptToCheckID = int.Parse(id);
                }
                catch { }

                if (deptToCheckID != -1)
                {
                    // deptPathCache is keyed by department ID only and is filled through
                    // GetHierarchicalPath, which has its own connection-keyed cache. The first
                    // fetch for an ID decides the path stored here for every later call.
                    lock (deptPathCacheSynchRoot)
                    {
                        if (!deptPathCache.ContainsKey(deptToCheckID))
                        {
                            deptToCheck = GetHierarchicalPath(sessionID, connectionID, "yDepartment", deptToCheckID);
                            deptPathCache.Add(deptToCheckID, deptToCheck);
                        }
                        else
                        {
                            deptToCheck = deptPathCache[deptToCheckID];
                        }
                    }

                    // The first department whose path is non-blank and starts with
                    // departmentPathToMatch ends the search with true. If no entry qualifies, the
                    // method returns false.
                    if (deptToCheck != "" && deptToCheck.IndexOf(departmentPathToMatch) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// SecurityGraphNode values come from its Properties dictionary and must already be boxed
        /// ints. Other objects are read through a compiled getter cached under type name plus
        /// property name, for example "Incident" and "DepartmentID" give "IncidentDepartmentID".
        /// Any exception while building or calling the getter, or unboxing its result, returns
        /// defaultValue.
        /// </summary>
        private int GetPropertyInt(object obj, string fieldName, int defaultValue)
        {
            if (obj is SecurityGraphNode)
            {
                SecurityGraphNode Node = (SecurityGraphNode)obj;
                if (Node.Properties.ContainsKey(fieldName) && Node.Properties[fieldName] is int)
                {
                    return (int)Node.Properties[fieldName];
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                try
                {
                    GetHandler getHandler;
                    // Each type-and-property pair compiles its getter once, and later calls for
                    // the same pair reuse it from intPropGetterCache.
                    if (!intPropGetterCache.ContainsKey(obj.GetType().Name + fieldName))
                    {
                        PropertyInfo pInfo = obj.GetType().GetProperty(fieldName);
                        getHandler = DynamicMethodCompiler.CreateGetHandler(obj.GetType(), pInfo);
                        intPropGetterCache.Add(obj.GetType().Name + fieldName, getHandler);
                    }
                    else
                    {
                        getHandler = intPropGetterCache[obj.GetType().Name + fieldName];
                    }

                    return (int)getHandler(obj);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Follows the same scheme as GetPropertyInt. Graph nodes must hold a boxed bool, other
        /// objects go through a getter cached in boolPropGetterCache, and any failure returns
        /// defaultValue.
        /// </summary>
        private bool GetPropertyBool(object obj, string fieldName, bool defaultValue)
        {
            if (obj is SecurityGraphNode)
            {
                SecurityGraphNode Node = (SecurityGraphNode)obj;
                if (Node.Properties.ContainsKey(fieldName) && Node.Properties[fieldName] is bool)
                {
                    return (bool)Node.Properties[fieldName];
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                try
                {
                    GetHandler getHandler;
                    if (!boolPropGetterCache.ContainsKey(obj.GetType().Name + fieldName))
                    {
                        PropertyInfo pInfo = obj.GetType().GetProperty(fieldName);
                        getHandler = DynamicMethodCompiler.CreateGetHandler(obj.GetType(), pInfo);
                        boolPropGetterCache.Add(obj.GetType().Name + fieldName, getHandler);
                    }
                    else
                    {
                        getHandler = boolPropGetterCache[obj.GetType().Name + fieldName];
                    }

                    return (bool)getHandler(obj);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Follows the same scheme for strings. For a graph node, any value present under the key
        /// is cast straight to string, and other objects use getters cached in
        /// stringPropGetterCache.
        /// </summary>
        private string GetPropertyString(object obj, string fieldName, string defaultValue)
        {
            if (obj is SecurityGraphNode)
            {
                SecurityGraphNode Node = (SecurityGraphNode)obj;
                if (Node.Properties.ContainsKey(fieldName))
                {
                    return (string)Node.Properties[fieldName];
                }
                else
                {
                    return defaultValue;
                }
            }
            else
            {
                try
                {
                    GetHandler getHandler;
                    if (!stringPropGetterCache.ContainsKey(obj.GetType().Name + fieldName))
                    {
                        PropertyInfo pInfo = obj.GetType().GetProperty(fieldName);
                        getHandler = DynamicMethodCompiler.CreateGetHandler(obj.GetType(), pInfo);
                        stringPropGetterCache.Add(obj.GetType().Name + fieldName, getHandler);
                    }
                    else
                    {
                        getHandler = stringPropGetterCache[obj.GetType().Name + fieldName];
                    }

                    return (string)getHandler(obj);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Returns the view conditions of every state definition attached to the given static permission
        /// </summary>
        public List<List<ViewCondition>> GetViewConditions(string sessionID, SecurableCommandID securableCommandID)
        {
            // The server returns each state definition as a string, which the
            // DynamicStateDefinition constructor parses. Null entries are skipped, and every other
            // definition yields one inner list.
            string[] allDefs = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetStateDefForStaticPermission(sessionID, securableCommandID);
            List<List<ViewCondition>> conditions = new List<List<ViewCondition>>();
            foreach (string def in allDefs)
            {
                if (def != null)
                {
                    DynamicStateDefinition stateDef = new DynamicStateDefinition(def);
                    List<ViewCondition> condition = BuildViewCondition(stateDef);
                    conditions.Add(condition);
                }
            }

            return conditions;
        }

        /// <summary>
        /// A flattened, serializable form of one match condition for display. -1 means an ID is
        /// unset. Conditions that BuildViewCondition does not map leave every field at its default.
        /// </summary>
        [Serializable]
        public class ViewCondition
        {
            public bool MatchTypeRule = false;
            public int MatchTypeConditionID1 = -1;
            public int MatchTypeConditionID2 = -1;

            public bool MatchUserDeptRule = false;
            public bool MatchRelatedDepartment = false;
            public int RelatedDepartmentID = -1;
        }

        /// <summary>
        /// One ViewCondition is built per match condition, in order, including conditions that map
        /// to nothing. Example: PropertyName "StatusID" with MatchValue "4" sets MatchTypeRule and
        /// MatchTypeConditionID2 = 4. In the mapped cases, a non-numeric MatchValue makes int.Parse
        /// throw.
        /// </summary>
        private static List<ViewCondition> BuildViewCondition(DynamicStateDefinition stateDef)
        {
            List<ViewCondition> vCs = new List<ViewCondition>();
            foreach (DynamicStateDefinition.MatchCondition mc in stateDef.MatchConditions)
            {
                ViewCondition vc = new ViewCondition();
                switch (mc.PropertyName)
                {
                    case "DocumentTypeID":
                        vc.MatchTypeRule = true;
                        vc.MatchTypeConditionID1 = int.Parse(mc.MatchValue);
                        break;
                    case "StatusID":
                        vc.MatchTypeRule = true;
                        vc.MatchTypeConditionID2 = int.Parse(mc.MatchValue);
                        break;
                    case "IncidentSourceTypeID":
                        vc.MatchTypeRule = true;
                        vc.MatchTypeConditionID1 = int.Parse(mc.MatchValue);
                        break;
                    case "AuditCategoryID":
                        vc.MatchTypeRule = true;
                        vc.MatchTypeConditionID1 = int.Parse(mc.MatchValue);
                        break;
                    case "DocumentRelatedDepartmentID":
                    case "RaisedAgainstDepartmentID":
                    case "ScopeDepartmentID":
                        // MatchDepartmentID means the comparison is with the user's own
                        // department, so no ID is stored. Otherwise MatchValue names a fixed
                        // department.
                        if (mc.MatchDepartmentID)
                        {
                            vc.MatchUserDeptRule = true;
                        }
                        else
                        {
                            vc.MatchRelatedDepartment = true;
                            vc.RelatedDepartmentID = int.Parse(mc.MatchValue);
                        }
                        break;
                    default:
                        break;
                }

                vCs.Add(vc);
            }

            return vCs;
        }

        /// <summary>
        /// Forwards to the server with no local caching and no licence filtering.
        /// </summary>
        public int[] GetDynamicRolesWithPermission(string sessionID, SecurableCommandID cmd)
        {
            // this is just a call back to the server to do the heavy lifting.
            List<int> roles = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetDynamicRolesWithPermission(sessionID, cmd);

            return roles.ToArray();
        }

        public int[] GetActiveDeputorIDs(string sessionID, SecurableCommandID cmd, int userID)
        {
            List<int> deputors = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetActiveDeputorIDs(sessionID, userID, cmd);

            return deputors.ToArray();
        }

        public int[] GetDepartmentsToEvaluate(string sessionID, int deptID)
        {
            // The given department comes first, followed by the server's child IDs. Example:
            // department 10 with children [11, 12] gives [10, 11, 12].
            List<int> deptsToFire = new List<int>() { deptID };
            int[] childDepts = ApplicationServerClientProxy.DefaultInstance().GetSecurityServer().GetChildDepartmentIDs(sessionID, deptID);
            deptsToFire.AddRange(childDepts);


            return deptsToFire.ToArray();
        }

        public SecurableCommandID[] AddChildPermissions(SecurableCommandID[] extendedSecurityList, SecurableCommandID[] childObjectExtendedSecurityList)
        {
            // Union already drops duplicates, so Distinct adds nothing. Example: [A, B] and [B, C]
            // give [A, B, C].
            return extendedSecurityList.Union(childObjectExtendedSecurityList).Distinct().ToArray();
        }

        /// <summary>
        /// Retrieves all the non-instance as well as the instance specific permissions that are not dependant on any view conditions.
        /// I.e. Dynamic State Definitions for which either no associated view conditions are available or all associated view conditions are satisfied.
        /// </summary>
        /// <param name="sessionID">The ID of the session for which the permissions are needed</param>
        /// <param name="objectType">The SecurableObject of the object to be examined</param>
        /// <param name="userID">the ID of the user</param>
        /// <param name="instanceID">The ID of the instance / object the user wants to access</param>
        /// <param name="connectionID">The ID of the connection to use</param>
        /// <returns>array of SecurableCommands that the user has permissions for.</returns>
        public SecurableCommandID[] GetInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceID, string connectionID)
        {
            // Cache client-side instance of session keytype as it won't change once booted
            CountableKeyType keyType;
            // Shares keyTypeCache with the object-based overload, so the session's key type is
            // fetched at most once.
            lock (keyTypeCacheSyncRoot)
            {
                if (!keyTypeCache.ContainsKey(sessionID))
                {
                    keyType = ApplicationServerClientProxy.DefaultInstance().GetSessionInfo(sessionID).SessionType;
                    keyTypeCache.Add(sessionID, keyType);
                }
                else
                {
                    keyType = keyTypeCache[sessionID];
                }
            }

            // Get the instance specific data for that object, and also the type I need to create.
            ServicedConnectionInfo sci = ApplicationServerClientProxy.DefaultInstance().GetConnection(connectionID);
            // The node is loaded through the connection's connection string. IsMatch then reads
            // its values from node.Properties instead of through compiled getters.
            SecurityGraphNode objToExamine = SecurityGraphNodeFactory.GetNode(objectType, instanceID, sci.ConnectionString);

            // Permissions on the node itself come first. GetPermissionsFromChildren then merges in
            // what the user holds on every descendant.
            SecurableCommandID[] perms = GetInstanceSpecificPermissions(sessionID, objToExamine, objectType, userID, instanceID, true);

            // Get any nisp as well from children
            perms = GetPermissionsFromChildren(sessionID, sci.ConnectionString, objToExamine, userID, perms);

            // Check all parents too
            while (!objToExamine.IsRoot)
            {
                // Get next node
                SecurableObjectType cType = objToExamine.ParentSecurableObjectType;
                // Each iteration moves one level up the parent chain and replaces objToExamine, so
                // the loop ends when a node reports IsRoot.
                int cID = objToExamine.ParentID;
                objToExamine = SecurityGraphNodeFactory.GetNode(cType, cID, sci.ConnectionString);

                // The parent is evaluated with its own object type but with the original
                // instanceID. That ID reaches the server only on cache misses in the permission
                // lookups.
                SecurableCommandID[] instancePerms = GetInstanceSpecificPermissions(sessionID, objToExamine, cType, userID, instanceID, true);
                perms = perms.Union(instancePerms).Distinct().ToArray();

                // Also get all Instance specific permissions from children of parent, filtered to return only parent SecurableObjectType relevant cmds
                SecurableCommandID[] childPerms = GetPermissionsFromChildren(sessionID, sci.ConnectionString, objToExamine, userID, new SecurableCommandID[0]);
                // Commands gathered from the parent's children are kept only when
                // GetSecurableObjectType maps them to the parent's own type. Commands mapped to
                // another type, or to None, do not climb upward.
                List<SecurableCommandID> InstancePermsFromChildren = new List<SecurableCommandID>();
                foreach (SecurableCommandID cmd in childPerms)
                {
                    if (GetSecurableObjectType(cmd) == objToExamine.SecurableObjectType)
                    {
                        InstancePermsFromChildren.Add(cmd);
                    }
                }

                // Each union keeps perms free of repeats, so repeated parent levels add only
                // commands not yet present.
                perms = perms.Union(InstancePermsFromChildren.ToArray()).Distinct().ToArray();
            }

            // Check licence restrictions
            return LicenceRestrictions.FilterSecurableCommands(perms, keyType);
        }

        public static SecurableObjectType GetSecurableObjectType(SecurableCommandID cmdID)
        {
            // Maps each command to the object type it acts on. Walking the parent chain uses this
            // to choose which children's commands belong to a parent.
            switch (cmdID)
            {
                case SecurableCommandID.DeleteAuditSchedule:
                case SecurableCommandID.ViewAuditSchedule:
                case SecurableCommandID.DeleteCalendarApprovals:
                case SecurableCommandID.CreateCalendarApprovals:
                case SecurableCommandID.EditCalendarApprovals:
                case SecurableCommandID.ERPPIQQuery:
                case SecurableCommandID.ConfigureTargetCollections:
                    return SecurableObjectType.SecurityRole;
                case SecurableCommandID.ViewDepartment:
                case SecurableCommandID.DeleteDepartment:
                case SecurableCommandID.EditDepartment:
                case SecurableCommandID.CreateDepartment:
                case SecurableCommandID.CreatePosition:
                case SecurableCommandID.EditPosition:
                case SecurableCommandID.DeletePosition:
                case SecurableCommandID.EditEmployeeBasicDetails:
                case SecurableCommandID.ManageEmployeeAppraisal:
                case SecurableCommandID.ManageTrainingRelatedDocument:
                case SecurableCommandID.ManageObjectiveDocuments:
                case SecurableCommandID.EditTrainingDocument:
                case SecurableCommandID.ViewTrainingDocument:
                case SecurableCommandID.EditUserProperties:
                case SecurableCommandID.EmailUser:
                case SecurableCommandID.ESignUser:
                case SecurableCommandID.EditOwnEmployeeDetails:
                    return SecurableObjectType.Department;
                case SecurableCommandID.EditDocumentMetaData:
                case SecurableCommandID.ViewDocumentMetaData:
                    return SecurableObjectType.DocumentMetaData;
                case SecurableCommandID.EditHazardArea:
                case SecurableCommandID.CreateHazardArea:
                case SecurableCommandID.ViewHazardArea:
                case SecurableCommandID.DeleteHazardArea:
                    return SecurableObjectType.HazardArea;
                case SecurableCommandID.DeleteProcess:
                case SecurableCommandID.EditProcess:
                case SecurableCommandID.CreateProcess:
                case SecurableCommandID.ManageProcessToSubmit:
                case SecurableCommandID.ApproveProcessRelatedDocuments:
                case SecurableCommandID.ManageProcessInputOutputTypes:
                case SecurableCommandID.ManageAssociateProcInputTypeToProc:
                    return SecurableObjectType.Process;
                case SecurableCommandID.AbandonDocument:
                case SecurableCommandID.DeleteDocument:
                case SecurableCommandID.EditDocument:
                case SecurableCommandID.FollowUpDocument:
                case SecurableCommandID.ApprovalTask:
                case SecurableCommandID.PrintDocument:
                case SecurableCommandID.SubmitDocument:
                case SecurableCommandID.UploadDocument:
                case SecurableCommandID.AbandonDocument_ReturnedVersion:
                case SecurableCommandID.ViewDocumentMyTasks:
                case SecurableCommandID.ArchiveDocument:
                case SecurableCommandID.SubmitDocument_Resigning:
                case SecurableCommandID.FollowUpDocAEResignQAS:
                case SecurableCommandID.FollowUpDocAESubmit:
                case SecurableCommandID.ResignDocument:
                case SecurableCommandID.ViewProcessDocumentContentForMap:
                case SecurableCommandID.AbandonProcessDocument:
                case SecurableCommandID.EditProcessDocument:
                case SecurableCommandID.FollowUpProcessDocument:
                case SecurableCommandID.ApprovalTaskProcessDocument:
                case SecurableCommandID.ProcessDocumentMyTasks:
                case SecurableCommandID.SubmitProcessDocument:
                case SecurableCommandID.ProcessDocumentUploadDocument:
                case SecurableCommandID.AbandonProcessDoc_ReturnedVersion:
                case SecurableCommandID.FollowUpProcessAESubmit:
                case SecurableCommandID.FollowUpProcessAEResignQAS:
                case SecurableCommandID.FollowsUpProcessResign:
                case SecurableCommandID.MapProcessDocument:
                case SecurableCommandID.EditDocumentCheckList:
                case SecurableCommandID.ViewDocumentCheckList:
                case SecurableCommandID.DocumentIgnoreProcessDependency:
                    return SecurableObjectType.Document;
                case SecurableCommandID.AddHazardToProcess:
                case SecurableCommandID.EditProcessHazard:
                case SecurableCommandID.DeleteHazard:
                case SecurableCommandID.ViewProcessHazard:
                    return SecurableObjectType.ProcessHazard;
                case SecurableCommandID.CreateEditProcessInterdeptDependency:
                case SecurableCommandID.ViewProcessInterdeptDependency:
                case SecurableCommandID.DeleteProcessInterdeptDependency:
                    return SecurableObjectType.ProcessInterDeptDependency;
                case SecurableCommandID.EditDocumentFormat:
                case SecurableCommandID.ViewDocumentFormat:
                    return SecurableObjectType.DocumentFormat;
                case SecurableCommandID.EditDocumentSection:
                case SecurableCommandID.ViewDocumentSection:
                    return SecurableObjectType.DocumentSection;
                case SecurableCommandID.CommenceAudit:
                case SecurableCommandID.FollowUpAudit:
                case SecurableCommandID.EditPostAuditScores:
                case SecurableCommandID.PrintAuditForm:
                case SecurableCommandID.SubmitAudit:
                case SecurableCommandID.ViewMyAudits:
                case SecurableCommandID.AbandonAudit:
                case SecurableCommandID.AEResignQASAudit:
                case SecurableCommandID.ResignAudit:
                    return SecurableObjectType.Audit;
                case SecurableCommandID.RapidAction:
                    return SecurableObjectType.AuditChecklistItem;
                case SecurableCommandID.ViewRelatedActionPlans:
                    return SecurableObjectType.AuditChecklistItem;
                case SecurableCommandID.EditIncidentBasicDetails:
                case SecurableCommandID.ConductInvestigation:
                case SecurableCommandID.ViewIncidentBasicDetails:
                case SecurableCommandID.CloseIncident:
                case SecurableCommandID.ManageIncidentToSubmit:
                case SecurableCommandID.ViewClosedIncidents:
                case SecurableCommandID.ViewIncidentReports:
                case SecurableCommandID.CreateIncident:
                case SecurableCommandID.DeleteIncident:
                case SecurableCommandID.MapIncidentUser:
                    return SecurableObjectType.Incident;
                case SecurableCommandID.EditIncidentUser:
                    return SecurableObjectType.IncidentUser;
                case SecurableCommandID.DeleteIncidentUser:
                    return SecurableObjectType.IncidentUser;
                case SecurableCommandID.DeleteCustomerComplaint:
                case SecurableCommandID.EditCustomerComplaint:
                case SecurableCommandID.CloseCustomerComplaint:
                case SecurableCommandID.CreateCustomerComplaint:
                case SecurableCommandID.ViewCustomerComplaint:
                case SecurableCommandID.ManageComplaintToSubmit:
                case SecurableCommandID.ViewClosedCustomerComplaint:
                case SecurableCommandID.SubmitCustomerComplaint:
                case SecurableCommandID.UseSaveAndClose:
                case SecurableCommandID.CreatePortalComplaint:
                case SecurableCommandID.ViewCustomerPortal:
                case SecurableCommandID.EditCustomer:
                    return SecurableObjectType.CustomerComplaint;
                case SecurableCommandID.EditCustomerVisit:
                case SecurableCommandID.CreateCustomerVisit:
                case SecurableCommandID.ViewCustomerVisit:
                    return SecurableObjectType.CustomerVisit;
                case SecurableCommandID.EditProductRecall:
                case SecurableCommandID.ViewProductRecall:
                    return SecurableObjectType.ProductRecall;
                case SecurableCommandID.EditProductComment:
                case SecurableCommandID.ViewProductComment:
                    return SecurableObjectType.ProductComment;
                case SecurableCommandID.ViewCustomer:
                    return SecurableObjectType.Customer;
                case SecurableCommandID.EditCustomerContact:
                case SecurableCommandID.ViewCustomerContact:
                    return SecurableObjectType.CustomerContact;
                case SecurableCommandID.DeleteActionPlan:
                case SecurableCommandID.UserDeleteOwnActionPlan:
                case SecurableCommandID.EditActionPlan:
                case SecurableCommandID.ViewActionPlan:
                case SecurableCommandID.CreateActionPlan:
                case SecurableCommandID.ViewActionPlanExecutionsForDashboard:
                case SecurableCommandID.ManageActionPlanToSubmit:
                case SecurableCommandID.DeleteActionPlanTask:
                case SecurableCommandID.UserDeleteOwnActionPlanTask:
                case SecurableCommandID.EditActionPlanTask:
                case SecurableCommandID.ViewActionPlanTask:
                case SecurableCommandID.CreateActionPlanTask:
                    return SecurableObjectType.ActionPlan;
                case SecurableCommandID.EditStandard:
                case SecurableCommandID.ViewStandard:
                case SecurableCommandID.EditStandardSections:
                    return SecurableObjectType.Standard;
                case SecurableCommandID.EditStandardSection:
                case SecurableCommandID.ViewStandardSection:
                    return SecurableObjectType.StandardSection;
                case SecurableCommandID.EditAuditChecklist:
                case SecurableCommandID.ViewAuditChecklist:
                case SecurableCommandID.MapAuditChecklist:
                    return SecurableObjectType.AuditChecklist;
                case SecurableCommandID.EditGlobalValues:
                case SecurableCommandID.ViewGlobalValues:
                    return SecurableObjectType.GlobalValues;
                case SecurableCommandID.DeleteProcessConstituent:
                case SecurableCommandID.EditProcessConstituent:
                case SecurableCommandID.CreateProcessConstituent:
                case SecurableCommandID.ViewProcessConstituent:
                case SecurableCommandID.EditProcessConstituentAssocs:
                case SecurableCommandID.ManageProcessControlPointToSubmit:
                case SecurableCommandID.CreateProcessControlPoint:
                case SecurableCommandID.EditProcessControlPoint:
                case SecurableCommandID.ViewProcessControlPoint:
                case SecurableCommandID.DeleteProcessControlPoint:
                    return SecurableObjectType.ProcessConstituent;
                case SecurableCommandID.ViewNews:
                    return SecurableObjectType.NewsItem;
                case SecurableCommandID.UserEditOwnPositions:
                case SecurableCommandID.UserViewOwnUserDetails:
                    return SecurableObjectType.CorporateUser;
                case SecurableCommandID.GenerateTraceabilityReport:
                case SecurableCommandID.ViewAuditReport:
                    return SecurableObjectType.AuditChecklistAudit;
                case SecurableCommandID.DeleteDocumentType:
                case SecurableCommandID.EditDocumentType:
                case SecurableCommandID.ViewDocumentType:
                case SecurableCommandID.CreateDocumentType:
                case SecurableCommandID.CreateProcessDocumentType:
                case SecurableCommandID.EditProcessDocumentType:
                case SecurableCommandID.DeleteProcessDocumentType:
                case SecurableCommandID.ViewProcessDocumentType:
                case SecurableCommandID.DeleteDocumentRestriction:
                case SecurableCommandID.EditDocumentRestriction:
                case SecurableCommandID.ViewDocumentRestriction:
                case SecurableCommandID.CreateDocumentRestriction:
                case SecurableCommandID.DeleteDocumentSection:
                case SecurableCommandID.CreateDocumentSection:
                    return SecurableObjectType.DocumentType;
                case SecurableCommandID.CreateIT:
                case SecurableCommandID.DeleteIT:
                case SecurableCommandID.EditIT:
                case SecurableCommandID.ViewIT:
                case SecurableCommandID.EditITData:
                case SecurableCommandID.ViewITData:
                case SecurableCommandID.UseClauseWizard:
                case SecurableCommandID.EditClauseHandler:
                case SecurableCommandID.ViewClauseHandler:
                case SecurableCommandID.DeleteClause:
                case SecurableCommandID.EditClause:
                case SecurableCommandID.CreateClause:
                case SecurableCommandID.CreateDSpecialArea:
                case SecurableCommandID.EditDSpecialArea:
                case SecurableCommandID.ViewDSpecialArea:
                case SecurableCommandID.DeleteDSpecialArea:
                case SecurableCommandID.DeleteDynamicRole:
                    return SecurableObjectType.ITRequest;
                case SecurableCommandID.CreateMachine:
                case SecurableCommandID.DeleteMachine:
                case SecurableCommandID.EditMachine:
                case SecurableCommandID.ViewMachine:
                case SecurableCommandID.EditMachineData:
                case SecurableCommandID.ViewMachineData:
                case SecurableCommandID.DeleteScheduledStateFireAction:
                case SecurableCommandID.EditScheduledStateFireAction:
                case SecurableCommandID.ViewScheduledStateFireAction:
                case SecurableCommandID.MapScheduledStateFireAction:
                case SecurableCommandID.CreateScheduledStateFireAction:
                case SecurableCommandID.EditDynamicRole:
                case SecurableCommandID.CreateDynamicRole:
                    return SecurableObjectType.EngineeringRequest;
                case SecurableCommandID.DeleteScheduledCommand:
                case SecurableCommandID.EditScheduledCommand:
                case SecurableCommandID.ViewScheduledCommand:
                case SecurableCommandID.MapScheduledCommand:
                case SecurableCommandID.CreateScheduledCommand:
                    return SecurableObjectType.ScheduledCommand;
                case SecurableCommandID.EditIncidentSourceType:
                case SecurableCommandID.ViewIncidentSourceType:
                    return SecurableObjectType.IncidentSourceType;
                case SecurableCommandID.DeleteIncidentSourceType:
                case SecurableCommandID.CreateIncidentSourceType:
                    return SecurableObjectType.ProcessConstituentType;
                case SecurableCommandID.SaveDashboardAsDefault:
                    return SecurableObjectType.Dashboard;
                // Commands not listed map to None. That type matches only a node that itself
                // reports None.
                default:
                    return SecurableObjectType.None;
            }
        }



        /// <summary>
        /// Returns all the non instance specific permissions this user has on all the children of the input SecurityGraphNode. This is aggregated.
        /// </summary>
        /// <param name="sessionID">The SessionID of the current session</param>
        /// <param name="sqlConnectionString">the connection string to access the database</param>
        /// <param name="objToExamine">the SecurtyGraphNode whose children you want to examine</param>
        /// <param name="userID">The user making the request</param>
        /// <returns>All the permissions the user has on children of the object to examine, that we display on the client</returns>
        private SecurableCommandID[] GetPermissionsFromChildren(string sessionID, string sqlConnectionString, SecurityGraphNode objToExamine, int userID, SecurableCommandID[] instancePerms)
        {
            // With no child collection types, recursion ends and the accumulated commands come
            // back unchanged. Otherwise every child of every collection type is evaluated
            // depth-first.
            if (objToExamine.ChildCollectionTypes == null)
            {
                return instancePerms;
            }
            else
            {
                // For all child collections
                foreach (SecurableObjectType child in objToExamine.ChildCollectionTypes)
                {
                    // Get all child nodes
                    foreach (SecurityGraphNode node in SecurityGraphNodeFactory.GetChildNodes(child, objToExamine, sqlConnectionString))
                    {
                        // Each child goes through the public object-based overload. Its commands
                        // are therefore licence-filtered and include deputised ones before they
                        // are merged.
                        SecurableCommandID[] childInstancePerms = GetInstanceSpecificPermissions(sessionID, node, child, userID, node.ID);
                        instancePerms = instancePerms.Union(childInstancePerms).Distinct().ToArray();

                        // The accumulator is passed down and returned, so a child's descendants
                        // are merged before the next sibling. Every node in the subtree gets a
                        // full permission evaluation.
                        instancePerms = GetPermissionsFromChildren(sessionID, sqlConnectionString, node, userID, instancePerms);
                    }
                }

                return instancePerms;
            }
        }
    }
}
