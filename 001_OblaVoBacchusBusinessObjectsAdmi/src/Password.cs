using System;
using System.Security.Cryptography;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// A user's password, for changing it: the current password must match the stored hash and
	/// the new one must be given twice. Saving writes the new password, expiry and expiry date
	/// to the user's account (UserAccount), whose own rules (e.g. a password used before) apply.
	/// </summary>
	[Serializable]
	public class Password : BacchusBusinessBase
	{
		private UserAccount mAccount;
		private string mUserName = string.Empty;
		private string mCurrentPassword = string.Empty;
		private string mNewPassword = string.Empty;
		private string mNewPasswordConfirm = string.Empty;

		private Password()
		{
		}

		public static Password GetPassword(int userID)
		{
			Password password = new Password();
			password.mAccount = UserAccount.GetUserAccount(userID);
			password.SetID(userID);
			password.mUserName = password.mAccount.UserName;
			password.MarkOld();
			return password;
		}

		public string UserName
		{
			get { return mUserName; }
			set
			{
				if (value != mUserName)
				{
					mUserName = value;
					MarkDirty();
				}
			}
		}

		public string CurrentPassword
		{
			get { return mCurrentPassword; }
			set
			{
				if (value != mCurrentPassword)
				{
					mCurrentPassword = value ?? string.Empty;
					MarkDirty();
				}
			}
		}

		public string NewPassword
		{
			get { return mNewPassword; }
			set
			{
				if (value != mNewPassword)
				{
					mNewPassword = value ?? string.Empty;
					MarkDirty();
				}
			}
		}

		public string NewPasswordConfirm
		{
			get { return mNewPasswordConfirm; }
			set
			{
				if (value != mNewPasswordConfirm)
				{
					mNewPasswordConfirm = value ?? string.Empty;
					MarkDirty();
				}
			}
		}

		public bool UseExpiry
		{
			get { return mAccount.UseExpiry; }
			set
			{
				if (value != mAccount.UseExpiry)
				{
					mAccount.UseExpiry = value;
					MarkDirty();
				}
			}
		}

		/// <summary>
		/// The expiry date as text (empty for none).
		/// </summary>
		public string PasswordExpires
		{
			get { return mAccount.PasswordExpires; }
			set
			{
				if (value != mAccount.PasswordExpires)
				{
					mAccount.PasswordExpires = value;
					MarkDirty();
				}
			}
		}

		/// <summary>
		/// True when the password expires and its expiry date has passed.
		/// </summary>
		public bool HasExpired
		{
			get
			{
				SmartDate expires = new SmartDate(PasswordExpires);
				return UseExpiry && !expires.IsEmpty && expires.Date < DateTime.Now;
			}
		}

		public override string FriendlyName
		{
			get { return mUserName; }
		}

		protected override void CheckSimpleRules()
		{
			base.CheckSimpleRules();
			BrokenRules.Assert("NewPasswordRequired", "The new password is required", "NewPassword",
							   mNewPassword.Length == 0);
			BrokenRules.Assert("NewPasswordConfirm", "The new password and its confirmation differ", "NewPasswordConfirm",
							   mNewPassword != mNewPasswordConfirm);
			BrokenRules.Assert("CurrentPassword", "The current password is not correct", "CurrentPassword",
							   Cryptography.GetHash<SHA512Managed>(mCurrentPassword) != mAccount.PasswordHash);
		}

		/// <summary>
		/// Saves through the user's account; if the account's rules refuse the new password, its
		/// broken rules become this object's and nothing is saved.
		/// </summary>
		protected override BusinessBase DoSave()
		{
			mAccount.Password = mNewPassword;
			mAccount.ServerValidatePassword = true;
			UserAccount saved = mAccount.Save() as UserAccount;
			if (saved == null || !saved.IsValid || saved.IsDirty)
			{
				BrokenRules.Assert("AccountRules", mAccount.BrokenRulesString, "NewPassword", true);
				return this;
			}
			mAccount = saved;
			MarkOld();
			return this;
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		protected override void ReFetch()
		{
			mAccount = UserAccount.GetUserAccount(ID);
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID;

			public Criteria(int id) : base(typeof(Password))
			{
				mID = id;
			}
		}
	}
}
