using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// A command granted directly to a user account, a static role or a dynamic role: one row of
	/// the Permission table (ObjectFunctionID = the command, RoleType 1 dynamic role, 2 person,
	/// 3 static role, with the holder in the matching AppliesTo column).
	/// </summary>
	[Serializable]
	public class Permission : BacchusBusinessBase, IPermission
	{
		private SecurableCommandID mCommandID = SecurableCommandID.None;
		private string mStateDef = string.Empty;
		private int mSecurableObjectTypeID = -1;
		private int mRoleType = -1;
		private string mHolderColumn;
		private int mHolderID = -1;

		private Permission()
		{
			MarkAsChild();
		}

		public SecurableCommandID CommandID
		{
			get { return mCommandID; }
		}

		public string StateDef
		{
			get { return mStateDef; }
			set
			{
				if (value != mStateDef)
				{
					mStateDef = value;
					MarkDirtyNotify("StateDef", mStateDef);
				}
			}
		}

		public int SecurableObjectTypeID
		{
			get { return mSecurableObjectTypeID; }
			set
			{
				if (value != mSecurableObjectTypeID)
				{
					mSecurableObjectTypeID = value;
					MarkDirtyNotify("SecurableObjectTypeID", mSecurableObjectTypeID);
				}
			}
		}

		public string DisplayName
		{
			get { return SecurableCommandUIInfo.GetSecurableCommandDisplayName(mCommandID); }
		}

		public override string FriendlyName
		{
			get { return DisplayName; }
		}

		internal static Permission NewPermission(SecurableCommandID commandID)
		{
			Permission permission = new Permission();
			permission.SetID(Session2.NewID);
			// The command is fixed at creation; CommandID has no setter.
			permission.mCommandID = commandID;
			return permission;
		}

		internal static Permission GetPermission(SafeDataReader reader)
		{
			Permission permission = new Permission();
			permission.SetID(reader.GetInt32("ID"));
			permission.mCommandID = (SecurableCommandID)reader.GetInt32("ObjectFunctionID");
			permission.mStateDef = reader.GetString("StateDef");
			permission.mSecurableObjectTypeID = reader.GetInt32("SecurableObjectTypeID");
			// mOID mirrors the loaded ID.
			permission.mOID = permission.ID;
			permission.MarkOld();
			return permission;
		}

		/// <summary>
		/// The RoleType and AppliesTo column that hold a permission of the given parent.
		/// </summary>
		internal static void GetHolderColumn(BacchusBusinessBase parent, out int roleType, out string column)
		{
			// Only DynamicRole and UserAccount are tested. Every other parent, whatever its type,
			// is treated as a static role with RoleType 3.
			if (parent is DynamicRole)
			{
				roleType = 1;
				column = "AppliesToDynamicRoleID";
			}
			else if (parent is UserAccount)
			{
				roleType = 2;
				column = "AppliesToPersonID";
			}
			else
			{
				roleType = 3;
				column = "AppliesToStaticRoleID";
			}
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// GetPermission does not load the holder, so it is set from the saving parent before
			// both insert and modify. Without it, the modify parameters would carry a RoleType of
			// -1 and a parameter named only "@".
			SetHolder(args.Parent);
			base.DoInsertUpdate(helper, args);
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetHolder(args.Parent);
			base.DoModifyUpdate(helper, args);
		}

		private void SetHolder(BacchusBusinessBase holder)
		{
			GetHolderColumn(holder, out mRoleType, out mHolderColumn);
			mHolderID = holder.ID;
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			IPermissionAssignable holder = parentServerObject as IPermissionAssignable;
			// A parent that does not hold permissions gives null.
			return holder == null ? null : holder.Permissions.ItemByID(ID);
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			ArrayList parameters = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			}
			// ObjectFunctionID is the column that holds the command.
			parameters.Add(ConnectionFactory.GetParameter("@ObjectFunctionID", (int)mCommandID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@RoleType", mRoleType, -1));
			// The parameter name follows the holder, for example @AppliesToPersonID for a user
			// account. Only one of the three AppliesTo parameters is ever sent.
			parameters.Add(ConnectionFactory.GetParameter("@" + mHolderColumn, mHolderID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@SecurableObjectTypeID", mSecurableObjectTypeID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@StateDef", mStateDef, string.Empty));
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		/// <summary>
		/// Does nothing, because a permission is not reloaded on its own.
		/// </summary>
		protected override void ReFetch()
		{
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID;

			public Criteria(int id) : base(typeof(Permission))
			{
				mID = id;
			}
		}
	}

	/// <summary>
	/// The permissions granted directly to one user account, static role or dynamic role; saved
	/// with its owner.
	/// </summary>
	[Serializable]
	public class PermissionCollection : BacchusBusinessCollectionBase
	{
		private PermissionCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		public Permission this[int index]
		{
			get { return List[index] as Permission; }
		}

		public bool Contains(SecurableCommandID commandID)
		{
			foreach (Permission permission in List)
			{
				if (permission.CommandID == commandID)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Grants the command, or hands back the permission already granting it.
		/// </summary>
		public Permission AddNewPermission(SecurableCommandID commandID)
		{
			// A collection holds one permission per command, so a second request for the same
			// command returns the first.
			foreach (Permission permission in List)
			{
				if (permission.CommandID == commandID)
				{
					return permission;
				}
			}
			Permission newPermission = Permission.NewPermission(commandID);
			List.Add(newPermission);
			return newPermission;
		}

		internal static PermissionCollection NewPermissionCollection()
		{
			return new PermissionCollection();
		}

		internal static PermissionCollection GetPermissionCollection(BacchusBusinessBase parent)
		{
			PermissionCollection permissions = new PermissionCollection();
			permissions.Fetch(parent);
			return permissions;
		}

		private void Fetch(BacchusBusinessBase parent)
		{
			int roleType;
			string column;
			// Load and save use the same holder mapping. The column name put into the SQL text is
			// always one of the three fixed names GetHolderColumn returns.
			Permission.GetHolderColumn(parent, out roleType, out column);
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, CommandType.Text,
						"SELECT ID, ObjectFunctionID, StateDef, SecurableObjectTypeID FROM Permission WHERE RoleType = @RoleType AND " + column + " = @HolderID",
						ConnectionFactory.GetParameter("@RoleType", roleType),
						ConnectionFactory.GetParameter("@HolderID", parent.ID))))
					{
						while (reader.Read())
						{
							List.Add(Permission.GetPermission(reader));
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}
	}
}
