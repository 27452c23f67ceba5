using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// A role whose members are worked out per record: one row of the DynamicRole table (the
	/// record type it applies to and its condition, StateDef) with the permissions it grants.
	/// </summary>
	[Serializable]
	public class DynamicRole : BacchusBusinessBase, IPermissionAssignable
	{
		private SecurableObjectType mSecurableObjectType;
		private string mStateDef = string.Empty;

		[AutoObserve]
		[AutoDispose]
		private PermissionCollection mPermissions = PermissionCollection.NewPermissionCollection();

		private ROEffectivePermissionCollection mEffectivePermissions = ROEffectivePermissionCollection.NewROEffectivePermissionCollection();

		private DynamicRole()
		{
			RegisterToObjects();
		}

		public SecurableObjectType SecurableObjectType
		{
			get { return mSecurableObjectType; }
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

		public string DisplayName
		{
			// This is the enum's name for the record type, or its number if it has no named
			// member.
			get { return mSecurableObjectType.ToString(); }
		}

		public PermissionCollection Permissions
		{
			get { return mPermissions; }
			set { mPermissions = value; }
		}

		public ROEffectivePermissionCollection EffectivePermissions
		{
			get { return mEffectivePermissions; }
		}

		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		public static DynamicRole GetDynamicRole(int id)
		{
			return Session2.Instance().GetObject(new Criteria(id)) as DynamicRole;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Fetch(((Criteria)criteria).mID);
		}

		private void Fetch(int fetchID)
		{
			mOID = fetchID;
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, CommandType.Text,
						"SELECT ID, SecurableObjectType, StateDef FROM DynamicRole WHERE ID = @ID",
						ConnectionFactory.GetParameter("@ID", fetchID))))
					{
						if (!reader.Read())
						{
							// With no row, ID becomes -1 and the method returns before MarkOld,
							// the permission loads and RegisterToObjects.
							SetID(-1);
							return;
						}
						SetID(reader.GetInt32("ID"));
						mSecurableObjectType = (SecurableObjectType)reader.GetInt32("SecurableObjectType");
						mStateDef = reader.GetString("StateDef");
					}
				}
				finally
				{
					cn.Close();
				}
			}
			// MarkOld runs before the permission collections are loaded. Both read by this role's
			// ID after the connection is closed.
			MarkOld();
			mPermissions = PermissionCollection.GetPermissionCollection(this);
			mEffectivePermissions = ROEffectivePermissionCollection.GetROEffectivePermissionCollection(this);
			RegisterToObjects();
		}

		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			// The security cache is cleared before the role and its permissions are written, so
			// permissions cached from the old rows are not reused.
			SecurityClient.GetInstance().ClearSecurityCache();
			base.DoBeforeUpdate(args);
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			mPermissions.Update(this, args);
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
			// The record type is always sent as its integer, with no null value.
			parameters.Add(ConnectionFactory.GetParameter("@SecurableObjectType", (int)mSecurableObjectType));
			parameters.Add(ConnectionFactory.GetParameter("@StateDef", mStateDef, string.Empty));
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
			// Reloads the row and both permission collections.
			Fetch(ID);
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID;

			public Criteria(int id) : base(typeof(DynamicRole))
			{
				mID = id;
			}
		}
	}
}
