namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// Gives the current user's person ID and department ID to code below the business objects.
	/// </summary>
	public interface IBacchusIdentityProvider
	{
		int GetCurrentUserID();

		int GetCurrentUserDepartmentID();
	}
}
