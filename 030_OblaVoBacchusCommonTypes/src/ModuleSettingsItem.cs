/*
 * Read-only pairing of a module settings object with the integer key used to find it in
 * ModuleSettingsList.
 */
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	public class ModuleSettingsItem
	{
		#region Members
		private ModuleSettingsBase mModuleSettings;	
		private int mModuleKey;
		#endregion

		#region Properties
		public ModuleSettingsBase ModuleSettings
		{
			get
			{
				return mModuleSettings;
			}
		}

		public int ModuleKey
		{
			get
			{
				return mModuleKey;
			}
		}
		#endregion

		#region Constructors
		public ModuleSettingsItem(ModuleSettingsBase moduleSettings, int moduleKey)
		{
			// The settings reference is stored as given, null included.
			mModuleSettings = moduleSettings;
			mModuleKey = moduleKey;
		}
		#endregion
	}
}
