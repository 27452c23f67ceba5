namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// The per-user client settings that GlobalSettingsLocal keeps on this machine.
	/// </summary>
	public interface IGlobalSettingsLocal
	{
		bool StartLorbeLia { get; set; }
		string LastDatabase { get; set; }
		string LastUserName { get; set; }
		string LastSignatureUserName { get; set; }
		bool LoginDialogExpanded { get; set; }
		int NumDetails { get; set; }
		int NumList { get; set; }
		int WindowHeight { get; set; }
		int WindowWidth { get; set; }
		int WindowTop { get; set; }
		int WindowLeft { get; set; }
		bool WindowMaximized { get; set; }

		/// <summary>
		/// Changes to the properties are only persisted when Save is called.
		/// </summary>
		void Save();
		/// <summary>
		/// Toolbar settings are loaded and saved separately from Save.
		/// </summary>
		void LoadToolbarSettings();
		void SaveToolbarSettings();
		IGlobalSettingsLocal Clone();
		void ResetToDefaults();
	}
}
