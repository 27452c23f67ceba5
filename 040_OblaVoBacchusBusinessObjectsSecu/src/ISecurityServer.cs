/*
 * Declares the contract of a security service, with most lookups keyed by a session ID. It covers
 * static, deputised and instance-specific permissions, LDAP name lookup and authentication,
 * department and hierarchy paths, dynamic role queries and security cache clearing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
  public interface ISecurityServer
  {
    void ClearSecurityCache();
    string LatestStaticPermissionsVersion(string sessionID);
    List<SecurableCommandID> GetNISPermissions(string sessionID);
    /// <summary>
    /// Same as the session-only overload, but takes an explicit user ID.
    /// </summary>
    List<SecurableCommandID> GetNISPermissions(string sessionID, int userID);

    string GetLDAPCommonName(string windowsAccount);
    string GetLDAPAccountName(string windowsAccount);
    bool AuthenticateLDAP(string windowsAccount, string password);

    /// <summary>
    /// Instance permissions come in two forms from the same inputs: unconditional commands here and
    /// conditional dynamic state definitions below.
    /// </summary>
    List<SecurableCommandID> GetUnconditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs);
    DynamicStateDefinition[] GetConditionalInstanceSpecificPermissions(string sessionID, SecurableObjectType objectType, int userID, int instanceKey, List<int> dynamicRoleIDs);
    string GetUserDepartmentPath(string sessionID, int userID);

    Hashtable GetDeputisedPermissions(string sessionID, int userID);
    List<int> GetDynamicRolesWithPermission(string sessionID, SecurableCommandID command);
    List<int> GetActiveDeputorIDs(string sessionID, int userID, SecurableCommandID command);

    string[] GetStateDefForStaticPermission(string sessionID, SecurableCommandID command);

    int[] GetChildDepartmentIDs(string sessionID, int parentDepartmentID);
    string GetHierarchicalPath(string sessionID, string tableName, int foundID);

    Hashtable GetDynamicRoleDefinitions(string sessionID, SecurableObjectType objectType);
    List<int> DynamicRolesToEvaluate(string sessionID, SecurableObjectType objectType);

    /// <summary>
    /// As in the metadata contract, these mirror MarshalByRefObject's members. The LinkDemand
    /// applies only to the direct caller.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
    object GetLifetimeService();
    [SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
    System.Runtime.Remoting.ObjRef CreateObjRef(System.Type requestedType);
  }
}
