namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// Registry keys and value names the client settings use.
	/// </summary>
	public sealed class RegistryTypes
	{
		/// <summary>
		/// The current user's key of programs started when Windows starts.
		/// </summary>
		public const string KEY_WindowsRun = @"Software\Microsoft\Windows\CurrentVersion\Run";

		/// <summary>
		/// The value under KEY_WindowsRun that holds the client's command line.
		/// </summary>
		public const string VALUE_StartLorbeLia = "LorbeLia";
	}
}
