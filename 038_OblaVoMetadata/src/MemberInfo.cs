using System;

namespace OblaVo.Metadata
{
	/// <summary>
	/// Stores the metadata for a member variable of a class.  It is basically as one to one mapping
	/// of members in the class to columns in the database
	/// </summary>
	[Serializable]
	public class MemberInfo
	{
		/// <summary>
		/// Default name given to a member built with the empty constructor.
		/// </summary>
		const string EmptyMemberName = "NewMember";
		internal MetadataStore	mMetadataStore;
		private string			mName = string.Empty;
		private string			mDbTable = string.Empty;
		private string			mDbColumn = string.Empty;
		private string			mReferenceType = string.Empty;
		private string			mDisplayFieldName = string.Empty;
		/// <summary>
		/// New members default to String until set otherwise.
		/// </summary>
		private DataType		mDataType = DataType.String;
		
		/// <summary>
		/// Empty constructor
		/// </summary>
		public MemberInfo()
		{
			mName = MemberInfo.EmptyMemberName;
		}

		/// <summary>
		/// Name of the the member as defined in the source code
		/// </summary>
		public string Name
		{
			get {return mName;}
			set 
			{
				// Raises Changed only for an actual change, and only once the member is attached
				// to a store.
				if (value != mName)
				{
					mName = value;

					if (mMetadataStore != null)
					{
						mMetadataStore.NotifyMemberInfoChanged(ChangeType.Changed, this);
					}
				}
			}
		}

		/// <summary>
		/// Name of the db table in which the column is to be saved
		/// </summary>
		public string DbTable
		{
			get {return mDbTable;}
			set {mDbTable = value;}
		}

		/// <summary>
		/// Name of the db column in which the member's value is to be saved
		/// </summary>
		public string DbColumn
		{
			get {return mDbColumn;}
			set {mDbColumn = value;}
		}

		/// <summary>
		/// Name of the class this member references if it does
		/// </summary>
		public string ReferenceType
		{
			get {return mReferenceType;}
			set {mReferenceType = value;}
		}

		/// <summary>
		/// Name of the field to display when this member is used in a lookup.  For example this would 
		/// be the column used when showing the client user interface
		/// </summary>
		public string DisplayFieldName
		{
			get {return mDisplayFieldName;}
			set {mDisplayFieldName = value;}
		}

		/// <summary>
		/// The type of data this member represents.  Determines how it is to be mapped both to the 
		/// database and where appropriate to the user interface
		/// </summary>
		public DataType DataType
		{
			get {return mDataType;}
			set {mDataType = value;}
		}

		/// <summary>
		/// Standard ToString override
		/// </summary>
		/// <returns>String for displaying</returns>
		public override string ToString()
		{
			return "MemberInfo/" + mName.ToString();
		}

		#region Operator Overloads
		/// <summary>
		/// Standard equals override
		/// </summary>
		/// <param name="obj">Object to compare</param>
		/// <returns>Whether they are equal</returns>
		public override bool Equals(object obj)
		{
			// Members compare by Name only, so two members of different classes with the same name
			// are equal.
			if (obj == null || (obj as MemberInfo) == null)
			{
				return false;
			}

			// Compare the member names
			return this.Name.Equals((obj as MemberInfo).Name);
		}

		/// <summary>
		/// == operator
		/// </summary>
		/// <param name="memberInfoA">A Member to compare</param>
		/// <param name="memberInfoB">B Member to compare</param>
		/// <returns>Whether the member info is the same</returns>
		public static bool operator ==(MemberInfo memberInfoA, MemberInfo memberInfoB) 
		{
			return (object.Equals(memberInfoA, memberInfoB));
		}

		/// <summary>
		/// != Operator
		/// </summary>
		/// <param name="memberInfoA">A Member to compare</param>
		/// <param name="memberInfoB">B Member to compare</param>
		/// <returns>Whether the member info is different</returns>
		public static bool operator !=(MemberInfo memberInfoA, MemberInfo memberInfoB)
		{
			return !(memberInfoA == memberInfoB);
		}

		/// <summary>
		/// Standard GetHashCode override
		/// </summary>
		/// <returns>Hash for the member</returns>
		public override int GetHashCode ()
		{
			// Hash follows Name, so renaming a member held in a hashed collection leaves it under
			// its old hash.
			return ("MemberInfo/" + mName.ToString()).GetHashCode();
		}
		#endregion
	}
}
