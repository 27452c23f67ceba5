/*
 * Loads the permissions that apply to one user from a database session and stores each one in one
 * of three lists, split by RoleType: static-role, dynamic-role and person. It also loads, per
 * command, the users this user currently stands in for as deputy. LoadPermissions clears all
 * state, then finds the user's static role IDs. These come from direct assignments or static group
 * items, from roles mapped to directory groups, and in the full mode from every ancestor role. It
 * builds one filter from these IDs and from the constructor's command, object type and dynamic
 * role, then reads the deputy rows. The lists are reused across loads and the properties expose
 * them directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using OblaVo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using OblaVo.Bacchus.Security.Common;
using IPermission = OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities.IPermission;

namespace Garnoro.BusinessObjects.XPO.Security
{
	public class XpoPermissionProvider : IPermissionProvider
	{
		#region Constants

		private const int DynamicRoleTypeID = 1;
		private const int PersonRoleTypeID = 2;
		private const int StaticRoleTypeID = 3;

		#endregion

		#region Fields

		private readonly IList<IPermission> mUserPermissions;
		private readonly IList<IPermission> mDynamicPermissions;
		private readonly IList<IPermission> mStaticPermissions;
		private readonly IDictionary<int, ICollection<int>> mDeputyCommands;

		#endregion

		#region .ctor

		public XpoPermissionProvider(SecurableCommandID command, int userId) : this(SecurableObjectType.None, command, DynamicRoleEnum.None, userId, false)
		{
		}

		public XpoPermissionProvider(SecurableCommandID command, int userId, bool isGetStaticPermissionsByCommandIdOnly) : this(SecurableObjectType.None, command, DynamicRoleEnum.None, userId, isGetStaticPermissionsByCommandIdOnly)
		{
		}

		public XpoPermissionProvider(SecurableObjectType objectType, int userId) : this(objectType, SecurableCommandID.None, DynamicRoleEnum.None, userId, false)
		{
		}

		public XpoPermissionProvider(DynamicRoleEnum role, int userId) : this(SecurableObjectType.None, SecurableCommandID.None, role, userId, false)
		{
		}

		/// <summary>
		/// A value of None for command, object type or role means that value does not narrow the
		/// query. The command-only flag takes effect only when a command is also given; otherwise
		/// the full filter is built.
		/// </summary>
		public XpoPermissionProvider(SecurableObjectType objectType, SecurableCommandID command, DynamicRoleEnum role, int userId, bool isGetStaticPermissionsByCommandIdOnly)
		{
			Command = command;
			CurrentUserID = userId;
			ObjectType = objectType;
			Role = role;
			IsGetStaticPermissionsByCommandIdOnly = isGetStaticPermissionsByCommandIdOnly;

			mStaticPermissions = new List<IPermission>();
			mDynamicPermissions = new List<IPermission>();
			mUserPermissions = new List<IPermission>();
			mDeputyCommands = new Dictionary<int, ICollection<int>>();
		}

		#endregion

		#region IPermissionProvider Members

		public void LoadPermissions(ISessionProvider database, ISessionProvider memory)
		{
			// The lists and the deputy map are only ever appended to while loading, so they must
			// be emptied first or a second load would duplicate entries.
			ClearPermissions();
			LoadPermissionsInternal(database, memory);
			LoadDeputyCommands(database);
		}

		#endregion

		#region Load Permissions

		private void LoadPermissionsInternal(ISessionProvider database, ISessionProvider memory)
		{
			IList<int> staticRoles = GetStaticRoles(database);
			CriteriaOperator criteria = GetPermissionCriteira(staticRoles);

			// The collection is enumerated once for each of the three RoleType values. A row whose
			// RoleType is not 1, 2 or 3 matches none of the passes and is dropped. Each kept row
			// is passed through CopyToSession with the memory session, and the returned object is
			// what gets stored.
			using (var permissions = new XPCollection<Permission>(database.Session, criteria))
			{
				permissions.Where(p => p.RoleType == StaticRoleTypeID).ForEach(p => mStaticPermissions.Add(p.CopyToSession(memory.Session)));
				permissions.Where(p => p.RoleType == DynamicRoleTypeID).ForEach(p => mDynamicPermissions.Add(p.CopyToSession(memory.Session)));
				permissions.Where(p => p.RoleType == PersonRoleTypeID).ForEach(p => mUserPermissions.Add(p.CopyToSession(memory.Session)));
			}
		}

		private void LoadDeputyCommands(ISessionProvider database)
		{
			CriteriaOperator criteria = GetDeputyCriteira();

			// The result maps a command ID to a list of deputor IDs. The list keeps duplicates, so
			// two deputy rows with the same command and deputor add that ID twice.
			using (var deputies = new XPCollection<Deputy>(database.Session, criteria))
			{
				foreach (Deputy deputy in deputies)
				{
					if (mDeputyCommands.ContainsKey(deputy.SecurableCommandID))
					{
						mDeputyCommands[deputy.SecurableCommandID].Add(deputy.DeputorID);
					}
					else
					{
						mDeputyCommands.Add(deputy.SecurableCommandID, new List<int>{deputy.DeputorID});
					}
				}
			}
		}

		#endregion

		#region Load Roles

		private IList<int> GetStaticRoles(ISessionProvider database)
		{
			var roles = new List<int>();

			// Command-only mode takes the person's roles from static group list items instead of
			// PersonStaticRole rows, and does not add parent roles. The full mode adds every
			// ancestor of the direct and directory roles. Both results are de-duplicated before
			// they are returned.
			if (IsGetStaticPermissionsByCommandIdOnly)
			{
				roles.AddRange(GetPersonStaticRoleIdsFromStaticGroup(database.Session));
				roles.AddRange(GetADStaticRoleIds(database.Session));
			}
			else
			{
				roles.AddRange(GetPersonStaticRoleIds(database.Session));
				roles.AddRange(GetADStaticRoleIds(database.Session));
				roles.AddRange(GetParentRoleIds(database.Session, roles.Distinct()));
			}

			return roles.Distinct().ToList();
		}

		private IEnumerable<int> GetPersonStaticRoleIds(Session databaseSession)
		{
			var roleIDs = new List<int>();
			CriteriaOperator criteria = new BinaryOperator("Person.ID", CurrentUserID);
			using (var roles = new XPCollection<PersonStaticRole>(databaseSession, criteria))
			{
				roles.Select(r => r.StaticRole.ID).ForEach(roleIDs.Add);
			}

			return roleIDs;
		}
		private IEnumerable<int> GetPersonStaticRoleIdsFromStaticGroup(Session databaseSession)
		{
			// The IDs returned are those of the group list items linked to the current person.
			return (from x in new XPQuery<StaticGroupListItemPersonId>(databaseSession).Where(x => x.PersonId.ID == CurrentUserID) select x.GroupListItem).ToList().Select(x => x.ID).ToList();
		}

		/// <summary>
		/// Returns an empty list in three cases: integration is off, the person has no directory
		/// alias, or the application server returns no info or no groups. Otherwise it returns the
		/// static roles whose MapsToADGroup value is one of the user's group names.
		/// </summary>
		private IEnumerable<int> GetADStaticRoleIds(Session databaseSession)
		{
			var roleIDs = new List<int>();

			bool isGroupIntegrationEnabled = GetDirectoryGroupIntegrationEnabled(databaseSession);

			if (!isGroupIntegrationEnabled)
			{
				return roleIDs;
			}

			string userDirectoryName = GetUserDirectoryName(databaseSession);

			if (string.IsNullOrEmpty(userDirectoryName))
			{
				return roleIDs;
			}

			IActiveDirectoryUserInfo adInfo = OblaVo.Bacchus.ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetActiveDirectoryUserInfo(userDirectoryName);

			if (adInfo == null || !adInfo.Groups.Any())
			{
				return roleIDs;
			}
			CriteriaOperator criteria =  new InOperator("MapsToADGroup", adInfo.Groups);

			using (var roles = new XPCollection<StaticRole>(databaseSession, criteria))
			{
				roles.Select(r => r.ID).ForEach(roleIDs.Add);
			}

			return roleIDs;
		}

		private IEnumerable<int> GetParentRoleIds(Session session, IEnumerable<int> staticRoleIds)
		{
			var staticRolesIds = new List<int>();

			if (!staticRoleIds.Any())
			{
				return staticRolesIds;
			}

			// All role membership rows are loaded once and searched in memory. One visited list is
			// shared across every start role, so a role already expanded from an earlier start
			// role is not expanded again.
			using (var roleMembers = new XPCollection<XpoStaticRoleMember>(session))
			{
				var visitedIds = new List<int>();

				foreach (int staticRoleId in staticRoleIds)
				{
					staticRolesIds.AddRange(GetParentRoleIds(roleMembers, staticRoleId, visitedIds));
				}
			}

			return staticRolesIds;
		}

		/// <summary>
		/// Walks up from the given role through every membership row that lists it as the contained
		/// role. Example: if 5 is contained in 7 and 7 is in 9, starting at 5 adds 5 to visited,
		/// recurses on 7, which recurses on 9 and finds nothing, then returns [9, 7].
		/// </summary>
		private IEnumerable<int> GetParentRoleIds(IEnumerable<XpoStaticRoleMember> roleMembers, int currentId, ICollection<int> visited)
		{
			var staticRolesIds = new List<int>();
			List<XpoStaticRoleMember> roles = roleMembers.Where(r => !visited.Contains(currentId) && r.Key.ContainedStaticRoleID == currentId).ToList();
			if (!roles.Any())
			{
				return staticRolesIds;
			}

			visited.Add(currentId);
			IEnumerable<int> ids = roles.Select(r => r.Key.ParentStaticRoleID);
			foreach (int parentId in ids)
			{
				staticRolesIds.AddRange(GetParentRoleIds(roleMembers, parentId, visited));
			}

			staticRolesIds.AddRange(ids);

			return staticRolesIds;
		}
		private string GetUserDirectoryName(Session databaseSession)
		{
			Person person = databaseSession.GetObjectByKey<Person>(CurrentUserID);
			return person != null ? person.ActiveDirectoryAlias : string.Empty;
		}
		private static bool GetDirectoryGroupIntegrationEnabled(Session databaseSession)
		{
			// The flag is read from the template stored under key 1. If that template is missing
			// or its flag is off, group integration counts as disabled.
			AccountTemplate template = databaseSession.GetObjectByKey<AccountTemplate>(1);
			return (template == null || !template.ActiveDirectorySecurityIntegrationEnabled) ? false : true;
		}
		#endregion

		#region Utility

		/// <summary>
		/// In command-only mode the filter is the command, RoleType static and the role list. In
		/// full mode, rows of the current person and all dynamic rows are always allowed, and
		/// static rows only for the given role IDs. Any command, object type or dynamic role that
		/// was given then narrows the whole set.
		/// </summary>
		private CriteriaOperator GetPermissionCriteira(IList<int> staticRoles)
		{
			var baseCriteria = new GroupOperator(GroupOperatorType.And);
			var groupedTypeCriteria = new GroupOperator(GroupOperatorType.Or);

			bool isCommandIdSpecified = Command != SecurableCommandID.None;
			if (IsGetStaticPermissionsByCommandIdOnly && isCommandIdSpecified)
			{
				baseCriteria.Operands.Add(new BinaryOperator("ObjectFunctionID", (int)Command));
				baseCriteria.Operands.Add(new BinaryOperator("RoleType", StaticRoleTypeID));
				// With no static roles an always-false operand is added, so the filter matches no
				// static permission for the command.
				if (staticRoles.Any())
				{
					groupedTypeCriteria.Operands.Add(new GroupOperator(new BinaryOperator("RoleType", StaticRoleTypeID), new InOperator("AppliesToStaticRoleID", staticRoles)));
					baseCriteria.Operands.Add(groupedTypeCriteria);
				}
				else
				{
					baseCriteria.Operands.Add(new BinaryOperator(new ConstantValue(1), new ConstantValue(0), BinaryOperatorType.Equal));
				}
			}
			else
			{
				groupedTypeCriteria.Operands.Add(new GroupOperator(new BinaryOperator("RoleType", PersonRoleTypeID), new BinaryOperator("AppliesToPersonID", CurrentUserID)));
				if (staticRoles.Any())
				{
					groupedTypeCriteria.Operands.Add(new GroupOperator(new BinaryOperator("RoleType", StaticRoleTypeID), new InOperator("AppliesToStaticRoleID", staticRoles)));
				}

				groupedTypeCriteria.Operands.Add(new BinaryOperator("RoleType", DynamicRoleTypeID));

				if (Command != SecurableCommandID.None)
				{
					baseCriteria.Operands.Add(new BinaryOperator("ObjectFunctionID", (int)Command));
				}

				if (ObjectType != SecurableObjectType.None)
				{
					baseCriteria.Operands.Add(new BinaryOperator("SecurableObjectTypeID", (int)ObjectType));
				}

				if (Role != DynamicRoleEnum.None)
				{
					baseCriteria.Operands.Add(new BinaryOperator("AppliesToDynamicRoleID", (int)Role));
				}

				baseCriteria.Operands.Add(groupedTypeCriteria);
			}

			return baseCriteria;
		}

		private CriteriaOperator GetDeputyCriteira()
		{
			var baseCriteria = new GroupOperator(GroupOperatorType.And);
			baseCriteria.Operands.Add(new BinaryOperator("DeputeeID", CurrentUserID));
			// A deputy row counts only while the current time lies within its StartDate and
			// EndDate, both ends included.
			baseCriteria.Operands.Add(new BetweenOperator(DateTime.Now, new OperandProperty("StartDate"), new OperandProperty("EndDate")));
			return baseCriteria;
		}

		#endregion
		#region Clear Methods

		private void ClearPermissions()
		{
			mUserPermissions.Clear();
			mDynamicPermissions.Clear();
			mStaticPermissions.Clear();
			mDeputyCommands.Clear();
		}

		#endregion
		#region Properties

		public IEnumerable<IPermission> StaticPermissions { get { return mStaticPermissions; } }
		public IEnumerable<IPermission> DynamicPermissions { get { return mDynamicPermissions; } }
		public IEnumerable<IPermission> UserPermissions { get { return mUserPermissions; } }
		/// <summary>
		/// Built on each read by chaining static, dynamic and person permissions in that order, so
		/// it reflects the lists as they are at that moment.
		/// </summary>
		public IEnumerable<IPermission> Permissions { get { return mStaticPermissions.Concat(mDynamicPermissions).Concat(mUserPermissions); } }
		public IDictionary<int, ICollection<int>> DeputyCommands { get { return mDeputyCommands; } }
		public SecurableCommandID Command { get; private set; }
		public SecurableObjectType ObjectType { get; private set; }
		public DynamicRoleEnum Role { get; private set; }
		public int CurrentUserID { get; private set; }
		public bool IsGetStaticPermissionsByCommandIdOnly { get; private set; }

		#endregion
	}
}
