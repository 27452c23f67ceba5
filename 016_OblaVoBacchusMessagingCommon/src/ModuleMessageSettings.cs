using System.Collections;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Represents the chararteristics of an "Allow-Deny" message node.
	/// </summary>
	public class ModuleMessageSettings
	{
		/// <summary>
		/// Kept in insertion order. Duplicates are allowed, and the lookups below return the first
		/// match.
		/// </summary>
		private ArrayList mMessageSettings;
		private short mModuleID;

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="module">The module encapsulated by these settings.</param>
		public ModuleMessageSettings(short module)
		{
			mModuleID = module;
			mMessageSettings = new ArrayList();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a message setting to the list of settings returned by this class.
		/// </summary>
		/// <param name="setting">The message setting to add.</param>
		public void AddSetting(MessageSetting setting)
		{
			mMessageSettings.Add(setting);
		}

		/// <summary>
		/// Gets a message setting.
		/// </summary>
		/// <param name="index">The index of the setting to return.</param>
		/// <returns></returns>
		public MessageSetting GetMessageSetting(int index)
		{
			// The index must be 0 to SettingsCount - 1; otherwise ArrayList throws
			// ArgumentOutOfRangeException.
			return mMessageSettings[index] as MessageSetting;
		}

		/// <summary>
		/// Finds a message setting by ID.
		/// </summary>
		/// <param name="id">The ID of this message setting.</param>
		/// <returns>Null if the message setting was not found.</returns>
		public MessageSetting GetMessageSetingByID(int id)
		{
			// Linear scan over all settings; returns null when no ID matches.
			foreach (MessageSetting setting in mMessageSettings)
			{
				if (setting.MessageId.ID == id)
				{
					return setting;
				}
			}

			return null;
		}

		/// <summary>
		/// Finds a message setting by Name.
		/// </summary>
		/// <param name="name">The name of the message setting to find.</param>
		/// <returns>Null if the message setting was not found.</returns>
		public MessageSetting GetMessageSettingByName(string name)
		{
			foreach (MessageSetting setting in mMessageSettings)
			{
				// Ordinal, case-sensitive comparison. A null name matches only a setting whose
				// name is null.
				if (setting.MessageId.Name == name)
				{
					return setting;
				}
			}

			return null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The ID of the module to which these settings apply.
		/// </summary>
		public short ModuleID
		{
			get 
			{
				return mModuleID;
			}
		}

		/// <summary>
		/// The amount of messages in this settings collection.
		/// </summary>
		public int SettingsCount
		{
			get
			{
				return mMessageSettings.Count;
			}
		}

		#endregion
	}
}
