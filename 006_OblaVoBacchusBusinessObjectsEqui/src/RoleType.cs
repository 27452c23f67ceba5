namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// The dynamic roles of the equipment module, by the IDs the security server gives them
	/// (GetDynamicRolesWithPermission): each links a person to an equipment item through one of
	/// its person fields.
	/// </summary>
	public enum RoleType
	{
		EquipmentItemResponsiblePerson = 36,
		EquipmentItemCreator = 37,
		EquipmentItemNoteAuthor = 38,
		EquipmentItemAssignee = 39,
		EquipmentItemActivityExecutor = 40,
		EquipmentRelatedActivityDefinitionResponsible = 41
	}
}
