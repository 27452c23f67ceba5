namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// IDs of the training rows of the DynamicRole table, in the numbering the other modules' lists use
	/// (incidents 3-10, audits 11-14 and 30, documents 15-23, suppliers 24, 25, 32, customers 26, 27, 33,
	/// people 28, 29, 35, equipment 36-41, occurrences 47-62): training takes the free 42-45.
	/// </summary>
	public enum DynamicRoleDef
	{
		TrainingEvents_CreatedBy = 42,
		TrainingEvents_Attendees = 43,
		TrainingEvents_Trainer = 44,
		TrainingEvents_AddViewsNotes = 45
	}
}
