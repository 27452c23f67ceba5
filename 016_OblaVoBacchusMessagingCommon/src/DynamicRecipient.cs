using System;
using CSLA.Data;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// A dynamic role (a row of DynamicRecipient): the persons it stands for are read from the
	/// business object a message fires for, along ObjectPath (e.g. "Route.Targets.[RouteTarget]")
	/// and then the person-ID property named by Properties (e.g. "PersonID").
	/// </summary>
	[Serializable]
	public class DynamicRecipient
	{
		private int mID;
		private string mName;
		private string mObjectPath;
		private string mProperties;
		private short mApplyTo;
		private int mModuleID;
		private string mCondition;
		private bool mIsManagerRecipient;

		public DynamicRecipient(SafeDataReader reader)
		{
			mID = reader.GetInt32("ID");
			mName = reader.GetString("Name");
			mObjectPath = reader.GetString("ObjectPath");
			mProperties = reader.GetString("Properties");
			mApplyTo = reader.GetInt16("ApplyTo");
			mModuleID = reader.GetInt32("ModuleID");
			mCondition = reader.GetString("Condition");
			mIsManagerRecipient = reader.GetBoolean("IsManagerRecipient");
		}

		public int ID					{ get { return mID; } }
		public string Name				{ get { return mName; } }
		public string ObjectPath		{ get { return mObjectPath; } }
		public string Properties		{ get { return mProperties; } }
		public short ApplyTo			{ get { return mApplyTo; } }
		public int ModuleID				{ get { return mModuleID; } }
		public string Condition			{ get { return mCondition; } }
		public bool IsManagerRecipient	{ get { return mIsManagerRecipient; } }

		/// <summary>
		/// ApplyTo is a MessageDataState bit mask; the role applies when any bit of the state is in
		/// it, e.g. ApplyTo 11 (Messaging | New | Old) applies to New but not to TriggerContext.
		/// </summary>
		public bool AppliesTo(MessageDataState dataState)
		{
			return (mApplyTo & (int)dataState) != 0;
		}
	}
}
