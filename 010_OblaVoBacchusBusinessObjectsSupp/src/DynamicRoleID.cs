namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// IDs of the supplier rows of the DynamicRole table, in the numbering the other modules' lists use
	/// (documents 15-23, customers 26, 27 and note recorder 33, document note creator 31).
	/// </summary>
	public enum DynamicRoleID
	{
		Suppliers_Provider = 24,
		Suppliers_AccountManager = 25,
		Suppliers_NoteRecorder = 32
	}
}
