namespace OblaVo.Metadata
{
	/// <summary>
	/// Changed event args class for supporting metadata class info changed events
	/// </summary>
	public class MetadataClassInfoChangedEventArgs
	{
		private ChangeType		mChangeType;
		/// <summary>
		/// Null for root class infos and for renames.
		/// </summary>
		private ClassInfo		mParentClassInfo;
		private ClassInfo		mChangedClassInfo;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="changeType">The type of change that was made</param>
		/// <param name="parentClassInfo">The parent class of the changed class info</param>
		/// <param name="changedClassInfo">The class that was added/updated/deleted</param>
		public MetadataClassInfoChangedEventArgs(ChangeType changeType, 
												  ClassInfo parentClassInfo,
												  ClassInfo changedClassInfo)
		{
			mChangeType = changeType;
			mParentClassInfo = parentClassInfo;
			mChangedClassInfo = changedClassInfo;
		}

		/// <summary>
		/// The type of change that was made
		/// </summary>
		public ChangeType ChangeType
		{
			get {return mChangeType;}
		}

		/// <summary>
		/// Gets the parent class info of the changed class info
		/// </summary>
		public ClassInfo ParentClassInfo
		{
			get {return mParentClassInfo;}
		}

		/// <summary>
		/// Gets the changed or added class info
		/// </summary>
		public ClassInfo ChangedClassInfo
		{
			get {return mChangedClassInfo;}
		}
	}
}
