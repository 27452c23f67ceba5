/*
 * Kinds of audited action for the traceability log, numbered by position from None = 0.
 */
namespace OblaVo.Bacchus.Traceability
{
	public enum ActionType
	{
		None = 0,
		/// Security
		AccountCreated,
		AccountDeleted,
		AccountLockOut,
		AccountReset,
		PasswordChanged,
		PasswordExpiryRuleChanged,
		SignatureConfigurationChanged,
        SingleSignOnConfigurationChanged,
		AccountLockOutConfigurationChanged,
		VersionChange,
		LicenseChange,
		AccountLogOnSuccess,
		AccountLogOff,
		FailedSignatureAccountLogOff,
		SystemForcedAccountLogOff,
		UserForcedAccountLogOff,
		
		/// <summary>
		/// Record actions start here at 17, and AccountLogOnFail (20) comes after them rather than
		/// next to AccountLogOnSuccess.
		/// </summary>
		CreateRecord,
		ModifyRecord,
		DeleteRecord,
		AccountLogOnFail,
        Signature,
        ServerShutdown,
		Create,
		DataCreate,
		DataDelete,
		Delete,
		ESignature,
		Edit,
		Lookup,
		New,
		ObjectCreated,
		ObjectDeleted,
		ObjectModified,
		Occurrence,
		Reassign,
	}
}
