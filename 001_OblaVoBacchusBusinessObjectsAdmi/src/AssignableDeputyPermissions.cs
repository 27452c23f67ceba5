namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	///Delegate permissions. Admin have the ability to delegate roles and perform some functions 
	///in more than one auditee department.
	/// </summary>
	public class AssignableDeputyPermissions
	{
		/// <summary>
		/// The private constructor and lack of members mean this type cannot be created.
		/// </summary>
		private AssignableDeputyPermissions()
		{
		}
	}
}
