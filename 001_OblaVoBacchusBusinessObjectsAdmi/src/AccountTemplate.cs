using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// The account template: the one row of the AccountTemplate table holding the password rules
	/// new and existing user accounts follow, and the static roles a new account starts with.
	/// </summary>
	[Serializable]
	public class AccountTemplate : BacchusBusinessBase
	{
		/// <summary>
		/// The template is the table's single row.
		/// </summary>
		private const int TemplateID = 1;

		private PasswordChangeCheckType mPasswordChangeCheck = PasswordChangeCheckType.CanBeAny;
		private bool mUseExpiry;
		private int mExpiresEveryXDays;
		private bool mAllowWeakPassword;
		private AccountTemplateStaticRoleCollection mStaticRoles = AccountTemplateStaticRoleCollection.NewAccountTemplateStaticRoleCollection();

		private AccountTemplate()
		{
		}

		/// <summary>
		/// Whether a new password may repeat an earlier one.
		/// </summary>
		public PasswordChangeCheckType PasswordChangeCheck
		{
			get { return mPasswordChangeCheck; }
		}

		/// <summary>
		/// Whether passwords expire, ExpiresEveryXDays after they are set.
		/// </summary>
		public bool UseExpiry
		{
			get { return mUseExpiry; }
		}

		public int ExpiresEveryXDays
		{
			get { return mExpiresEveryXDays; }
		}

		public bool AllowWeakPassword
		{
			get { return mAllowWeakPassword; }
		}

		public AccountTemplateStaticRoleCollection StaticRoles
		{
			get { return mStaticRoles; }
		}

		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		public static AccountTemplate GetAccountTemplate()
		{
			// Always asks for the row with ID TemplateID. The result is null when the session
			// returns anything that is not an AccountTemplate.
			return Session2.Instance().GetObject(new Criteria(TemplateID)) as AccountTemplate;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Fetch(((Criteria)criteria).mID);
		}

		private void Fetch(int fetchID)
		{
			// mOID keeps the requested ID even when no row is found and ID is set to -1.
			mOID = fetchID;
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectAccountTemplateByPK", fetchID)))
					{
						// With no row, ID becomes -1 and the method returns before the roles are
						// loaded and before MarkOld and RegisterToObjects run. The finally block
						// still closes the connection.
						if (!reader.Read())
						{
							SetID(-1);
							return;
						}
						SetID(reader.GetInt32("ID"));
						// The stored integer is cast to the enum without a check, so a value with
						// no named member is kept as it is.
						mPasswordChangeCheck = (PasswordChangeCheckType)reader.GetInt32("PasswordChangeCheck");
						mUseExpiry = reader.GetBoolean("UseExpiry");
						mExpiresEveryXDays = reader.GetInt32("ExpiresEveryXDays");
						mAllowWeakPassword = reader.GetBoolean("AllowWeakPassword");
					}
				}
				finally
				{
					cn.Close();
				}
			}
			// The roles load after the reader and connection are closed. The collection opens its
			// own connection and selects by this.ID, so SetID must come first.
			mStaticRoles = AccountTemplateStaticRoleCollection.GetAccountTemplateStaticRoleCollection(this);
			MarkOld();
			RegisterToObjects();
		}

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			// Only the static roles are saved as children; the template's own settings have no
			// setters.
			mStaticRoles.Update(this, args);
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
			Fetch(ID);
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID;

			public Criteria(int id) : base(typeof(AccountTemplate))
			{
				mID = id;
			}
		}
	}

	/// <summary>
	/// The static roles of the account template (xAccountTemplateStaticRole rows with their roles).
	/// </summary>
	[Serializable]
	public class AccountTemplateStaticRoleCollection : BacchusBusinessCollectionBase
	{
		private AccountTemplateStaticRoleCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		public AccountTemplateStaticRole this[int index]
		{
			get { return List[index] as AccountTemplateStaticRole; }
		}

		public new AccountTemplateStaticRole ItemByID(int id)
		{
			return base.ItemByID(id) as AccountTemplateStaticRole;
		}

		internal static AccountTemplateStaticRoleCollection NewAccountTemplateStaticRoleCollection()
		{
			return new AccountTemplateStaticRoleCollection();
		}

		internal static AccountTemplateStaticRoleCollection GetAccountTemplateStaticRoleCollection(AccountTemplate parent)
		{
			AccountTemplateStaticRoleCollection roles = new AccountTemplateStaticRoleCollection();
			using (IDbConnection cn = roles.CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(roles.Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, CommandType.Text,
						"SELECT r.ID, x.AccountTemplateID, x.StaticRoleID, r.Name, r.Description, r.CreatedDate, r.SortOrder, r.IsVisible, r.IsSystem, r.CreatedByPersonID, r.MapsToADGroup " +
						"FROM xAccountTemplateStaticRole x INNER JOIN StaticRole r ON r.ID = x.StaticRoleID WHERE x.AccountTemplateID = @AccountTemplateID",
						ConnectionFactory.GetParameter("@AccountTemplateID", parent.ID))))
					{
						while (reader.Read())
						{
							roles.List.Add(AccountTemplateStaticRole.GetAccountTemplateStaticRole(reader));
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
			return roles;
		}
	}
}
