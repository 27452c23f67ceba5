using System;
using System.Collections;
using OblaVo.Bacchus.Messaging.ServerInterface;


namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Base class for all module message triggers.
	/// </summary>
	public abstract class ModuleMessageTriggers
	{
		#region Fields (mMessageSettings, mConnection)

		/// <summary>
		/// Keyed by MessageID.Name, so a later setting with the same name replaces the earlier one.
		/// </summary>
		private Hashtable mMessageSettings;
		private ConnectionInfo mConnectionInfo;

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ModuleMessageTriggers()
		{			
			mMessageSettings = new Hashtable();
		}

		#region Public Methods

		/// <summary>
		/// Configures the tree.
		/// </summary>
		/// <param name="settings">Message settings that should be created in the tree.</param>
		public virtual void ApplySettings(ModuleMessageSettings settings)
		{
			// Every setting must be stored before SetSecurableCommandIDs runs, because
			// SetSecurableCommandID only affects names already present.
			for (int i = 0; i < settings.SettingsCount; i ++)
			{
				SetMessageSettings(settings.GetMessageSetting(i).MessageId);
			}

			SetSecurableCommandIDs();
		}

		/// <summary>
		/// Applies module message triggers to a unit of work.
		/// </summary>
		/// <param name="unitOfWork">The unit of wprk being saved.</param>
		/// <returns>List of message recipients to be notified.</returns>
		public abstract ArrayList Process(object unitOfWork);
		#endregion

		#region Protected Properties

		/// <summary>
		/// The ID of this module.
		/// </summary>
		public abstract short ModuleID { get; }
		/// <summary>
		/// IMessageTree message settings.
		/// </summary>
		protected Hashtable MessageSettings
		{
			get
			{
				return mMessageSettings;
			}
		}
		#endregion

		#region Protected Methods
		
		/// <summary>
		/// Adds A message setting definition to the trigger tree.
		/// </summary>
		/// <param name="messageID">The setting to add.</param>
		protected void AddMessageSetting(MessageID messageID)
		{
			MessageSettings[messageID.Name] = messageID;
		}
		
		/// <summary>
		/// Retrieves a message setting object from the tree.
		/// </summary>
		/// <param name="messageName">The name of the message setting to retrieve.</param>
		/// <returns>Null if the message setting was not found.</returns>
		protected MessageID MessageSetting(string messageName)
		{
			MessageID messageID = MessageSettings[messageName] as MessageID;
			if (messageID == null)
			{
				return null;
			}
			return messageID.Clone() as MessageID;
		}

		/// <summary>
		/// Requests a setting from another module.
		/// </summary>
		/// <param name="moduleID">The ID of the module to ask for the setting.</param>
		/// <param name="settingName">The name of the setting for which to ask.</param>
		/// <returns></returns>
		protected MessageSetting RequestCrossModuleSetting(int moduleID, string settingName)
		{
            // With no handler attached the result is null. With several handlers, only the last
            // one's return value is used.
            if (this.CrossModuleSettingRequested != null)
            {
                return CrossModuleSettingRequested(moduleID, settingName);
            }
            return null;
		}

		/// <summary>
		/// Names with no stored setting are skipped silently.
		/// </summary>
		protected virtual void SetSecurableCommandID(string[] messageNames, Enum commandID)
		{
			foreach(string messageName in messageNames)
			{
				MessageID messageID = this.MessageSetting(messageName);
				if (messageID != null)
				{
					messageID.AddSecurableCommand(commandID);
				}
			}
		}

		/// <summary>
		/// Empty hook for derived modules. ApplySettings calls it once, after all settings are
		/// stored.
		/// </summary>
		protected virtual void SetSecurableCommandIDs()
		{
		}

		/// <summary>
		/// Gets a setting by name and adds message recipients to it.
		/// </summary>
		/// <param name="messageID"></param>
		protected void SetMessageSettings(MessageID messageID)
		{
			MessageSettings[messageID.Name] = messageID;
		}
		#endregion

		#region Events

		public event RequestMessageSettingEventHandler CrossModuleSettingRequested;

		#endregion

		/// <summary>
		/// Gets our connection helper and transaction.
		/// </summary>
		public OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo ConnectionInfo
		{
			get 
			{
				return mConnectionInfo;
			}
			set
			{
				mConnectionInfo = value;
			}
		}
	}
}
