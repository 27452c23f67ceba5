namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// The audit log subtypes (<see cref="AdminActionSubTypes"/> bits) that the user account's
	/// properties record through ActionSubTypeAttribute.
	/// </summary>
	public static class ActionSubType
	{
		public const int CanSignIn = (int)AdminActionSubTypes.IsUserChanged;
		public const int PasswordHistory = (int)AdminActionSubTypes.UserPasswordChanged;
		public const int LockedOut = (int)AdminActionSubTypes.UserLockOutReset;
	}
}
