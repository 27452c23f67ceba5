using System;

namespace OblaVo.Metadata
{
	/// <summary>
	/// Event args class for supporting MetadataInfoChanged events
	/// </summary>
	public class MetadataMemberInfoChangedEventArgs
	{
		/// <summary>
		/// The member that was added, removed or renamed.
		/// </summary>
		private MemberInfo		mChangedMemberInfo;
		private ChangeType		mChangeType;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="type">The type of change that has been made</param>
		/// <param name="changed">The member that has been changed, added or removed</param>
		public MetadataMemberInfoChangedEventArgs(ChangeType type, MemberInfo changed)
		{
			mChangeType = type;
			mChangedMemberInfo = changed;
		}

		/// <summary>
		/// Type of change that has been made to the collection (eg Added, Removed, Changed)
		/// </summary>
		public ChangeType ChangeType
		{
			get {return mChangeType;}
		}
		
		/// <summary>
		/// The member info that has been changed
		/// </summary>
		public MemberInfo ChangedMemberInfo
		{
			get {return mChangedMemberInfo;}
		}
	}
}
