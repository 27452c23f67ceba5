using System;
using System.Collections;
using CSLA.Data;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Identifies a message setting (a row of MessageSettings): ID, names, module and status, plus
	/// the securable commands whose deputies also receive the message.
	/// </summary>
	[Serializable]
	public class MessageID : ICloneable
	{
		/// <summary>
		/// Bits of the Status column.
		/// </summary>
		private const short CEnabled = 0x1;
		private const short CUseReplyTo = 0x2;

		private int mID = -1;
		private string mName = string.Empty;
		private string mDisplayName = string.Empty;
		private short mStatus;
		private short mAssocModule;
		private ArrayList mAssociatedSecurableCommandIDs = new ArrayList();

		public int ID
		{
			get { return mID; }
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public string DisplayName
		{
			get { return mDisplayName; }
			set { mDisplayName = value; }
		}

		public bool Enabled
		{
			get { return (mStatus & CEnabled) != 0; }
			set { mStatus = (short)(value ? mStatus | CEnabled : mStatus & ~CEnabled); }
		}

		public bool UseReplyTo
		{
			get { return (mStatus & CUseReplyTo) != 0; }
		}

		/// <summary>
		/// The Status column as stored, Enabled and UseReplyTo included.
		/// </summary>
		public short RawStatus
		{
			get { return mStatus; }
		}

		public short AssocModule
		{
			get { return mAssocModule; }
			set { mAssocModule = value; }
		}

		/// <summary>
		/// Enum values of the securable commands, each once.
		/// </summary>
		public IList AssociatedSecurableCommandIDs
		{
			get { return mAssociatedSecurableCommandIDs; }
		}

		public void AddSecurableCommand(Enum commandID)
		{
			if (!mAssociatedSecurableCommandIDs.Contains(commandID))
				mAssociatedSecurableCommandIDs.Add(commandID);
		}

		/// <summary>
		/// Reads ID, DisplayName, Name, Status and AssocModule: by name, or at ordinals 0 to 4.
		/// </summary>
		public void Fetch(SafeDataReader reader, bool textBased)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (textBased)
			{
				mID = reader.GetInt32("ID");
				mDisplayName = reader.GetString("DisplayName");
				mName = reader.GetString("Name");
				mStatus = Convert.ToInt16(reader.GetValue("Status"));
				mAssocModule = reader.GetInt16("AssocModule");
			}
			else
			{
				mID = reader.GetInt32(0);
				mDisplayName = reader.GetString(1);
				mName = reader.GetString(2);
				mStatus = Convert.ToInt16(reader.GetValue(3));
				mAssocModule = reader.GetInt16(4);
			}
		}

		/// <summary>
		/// A shallow copy: the securable command list is shared, so commands added through a copy
		/// (ModuleMessageTriggers.SetSecurableCommandID) reach the stored ID.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
