using System;
using System.Collections;

namespace OblaVo.Metadata
{
	/// <summary>
	/// Metadata store for the classes
	/// </summary>
	[Serializable]
	public class ClassInfo
	{
		/// <summary>
		/// A parameterless construction starts with this placeholder name, so IsValid still reports
		/// false until the table and key column are set.
		/// </summary>
		const string EmptyClassName = "NewType";
		private string					mTypeName = string.Empty;
		private string					mMappingTable = string.Empty;
		private string					mPrimaryKeyColumn = string.Empty;
		/// <summary>
		/// Built lazily from mMembersList on first use of Members and rebuilt after an add or
		/// remove, so members renamed afterwards are missing from name lookups.
		/// </summary>
		private Hashtable				mMembers;
		private ArrayList				mMembersList;
		/// <summary>
		/// Built lazily from mClassInfosList on first use of ClassInfos and rebuilt after an add or
		/// remove, so later renames do not show up in GetClassInfo.
		/// </summary>
		private Hashtable				mClassInfos;
		private ArrayList				mClassInfosList;
		/// <summary>
		/// Left null until the class is attached to a store; while null, add, remove and rename
		/// raise no notifications.
		/// </summary>
		internal MetadataStore			mMetadataStore;

		/// <summary>
		/// Default constructor for a data store metadata class
		/// </summary>
		/// <param name="typeName">Object type name</param>
		/// <param name="table">Table in which instances of this object are stored</param>
		/// <param name="keyColumn">Primary key column</param>
		public ClassInfo(string typeName, string table, string keyColumn) : this()
		{
			mTypeName = typeName;
			mMappingTable = table;
			mPrimaryKeyColumn = keyColumn;
		}
	
		/// <summary>
		/// Empty construct the class
		/// </summary>
		public ClassInfo()
		{
			mTypeName = EmptyClassName;
			mMembersList = new ArrayList();
			mClassInfosList = new ArrayList();
		}

		/// <summary>
		/// Adds a child class info
		/// </summary>
		/// <param name="info">The new child class info</param>
		public void AddClassInfo(ClassInfo info)
		{
			// Contains uses the overridden Equals, so a second class info with the same TypeName
			// is treated as a duplicate and ignored.
			if (!mClassInfosList.Contains(info))
			{
				mClassInfosList.Add(info);
				mClassInfos = null;
				
				// Propagate the metadata store
				if (mMetadataStore != null)
				{
					// The store is handed to the child before the event fires, so handlers see the
					// child already attached; the child's own members and children are attached
					// with it.
					info.SetMetadataStore(mMetadataStore);
					mMetadataStore.NotifyClassInfoChanged(ChangeType.Added, this, info);
				}
			}
		}

		/// <summary>
		/// Removes a child class info
		/// </summary>
		/// <param name="info">The child class info to remove</param>
		public void RemoveClassInfo(ClassInfo info)
		{
			if (mClassInfosList.Contains(info))
			{
				mClassInfosList.Remove(info);
				mClassInfos = null;
				
				if (mMetadataStore != null)
				{
					mMetadataStore.NotifyClassInfoChanged(ChangeType.Removed, this, info);
				}
			}
		}
		
		/// <summary>
		/// Adds a property (member) to the current class
		/// </summary>
		/// <param name="member">The new property</param>
		public void AddMember(MemberInfo member)
		{
			// Membership is by Name, so adding a different member with an existing name does
			// nothing.
			if (!mMembersList.Contains(member))
			{
				mMembersList.Add(member);
				mMembers = null;
				
				// Propagate the metadata store
				if (mMetadataStore != null)
				{
					// Only this member is attached to the store before the Added event is raised.
					member.mMetadataStore = mMetadataStore;
					mMetadataStore.NotifyMemberInfoChanged(ChangeType.Added, member);
				}
			}
		}

		/// <summary>
		/// Removes a property (member) from the current class
		/// </summary>
		/// <param name="member">The property to remove</param>
		public void RemoveMember(MemberInfo member)
		{
			if (mMembersList.Contains(member))
			{
				mMembersList.Remove(member);
				mMembers = null;

				if (mMetadataStore != null)
				{
					mMetadataStore.NotifyMemberInfoChanged(ChangeType.Removed, member);
				}
			}
		}

		/// <summary>
		/// Retrieves a child class info
		/// </summary>
		/// <param name="name">The name of the class</param>
		/// <returns>It's class info object</returns>
		public ClassInfo GetClassInfo(string name)
		{
			// A missing name gives null from the Hashtable indexer rather than throwing.
			object info = ClassInfos[name];

			if (info != null)
			{
				return info as ClassInfo;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Retrieves a member from the current class info
		/// </summary>
		/// <param name="name">The name of the member to retrieve</param>
		/// <returns>A property</returns>
		public MemberInfo GetMember(string name)
		{
			object member = Members[name];

			// Returns null when no member has this name; callers that dereference the result must
			// expect that.
			return member as MemberInfo;
		}
		
		/// <summary>
		/// Determines whether the indeded class name is valid
		/// </summary>
		/// <returns></returns>
		public bool IsValid()
		{
			// Throws NullReferenceException if any of the three strings was set to null.
			return mTypeName.Trim().Length > 0 && mMappingTable.Trim().Length > 0 && mPrimaryKeyColumn.Trim().Length > 0;
		}

		/// <summary>
		/// Search the class members to see if there is one that references the passed type name. If there is then
		/// return the member info that refences that type.  If there multiple columns that refer to that type we cannot 
		/// return an absolute answer and thus will return the first one that references that type.  This needs to be
		/// revisited if we save these names to XML becuase we don't always write them in the correct order
		/// </summary>
		/// <param name="typeName">The type to seach the columns to see where it's referenced</param>
		/// <returns>Reference to the database table that contains a reference to the type</returns>
		public MemberInfo GetMemberReferencingType(string typeName)
		{
			MemberInfo memRef = null;
			// Hashtable order is unspecified, so the first match found here is not the declared
			// one; a second match defers to the list order instead.
			IDictionaryEnumerator enumerator =  Members.GetEnumerator();

			while (enumerator.MoveNext())
			{
				DictionaryEntry current = (DictionaryEntry)enumerator.Current;
				MemberInfo memInfo = current.Value as MemberInfo;

				if (memInfo != null && memInfo.ReferenceType == typeName)
				{
					// This may return more than one column and we need to get the column that matches the declared 
					// order of the class info classes.
					if (memRef != null)
					{
						// This should obtain the column that matches the declared order
						return GetFirstMemberReferencingType(typeName);
					}
					else
					{
						memRef = memInfo;
					}
				}
			}

			return memRef;
		}

		/// <summary>
		/// Searches the MembersList collection doing an explicit comparison to see which of the two 
		/// columns is the first one
		/// </summary>
		/// <param name="typeName">Name of the type to match</param>
		/// <returns>MemberInfo object of the first one that was declared</returns>
		private MemberInfo GetFirstMemberReferencingType(string typeName)
		{
			// MembersList keeps insertion order, unlike the Members hashtable.
			foreach(MemberInfo memRef in MembersList)
			{
				if (memRef.ReferenceType == typeName)
				{
					return memRef;
				}
			}

			return null;
		}

		/// <summary>
		/// Standard ToString override
		/// </summary>
		/// <returns>Human readable string</returns>
		public override string ToString()
		{
			return "ClassInfo/" + mTypeName.ToString();
		}
		
		#region Operator Overloads
		/// <summary>
		/// Standard equals override
		/// </summary>
		/// <param name="obj">Object to compare</param>
		/// <returns>Whether they are equal</returns>
		public override bool Equals(object obj)
		{
			// Two class infos are equal exactly when their TypeName strings are equal, which also
			// drives list Contains and Remove.
			if (obj == null || (obj as ClassInfo) == null)
			{
				return false;
			}

			// Compare the type names
			return this.TypeName.Equals((obj as ClassInfo).TypeName);
		}

		/// <summary>
		/// == operator
		/// </summary>
		/// <param name="classInfoA">The first class to compare</param>
		/// <param name="classInfoB">The second class to compare</param>
		/// <returns>Whether the two class infos are the same</returns>
		public static bool operator ==(ClassInfo classInfoA, ClassInfo classInfoB) 
		{
			// Routes through object.Equals so null on either side is handled without recursing
			// into this operator.
			return (object.Equals(classInfoA, classInfoB));
		}

		/// <summary>
		/// != Operator
		/// </summary>
		/// <param name="classInfoA">The first class to compare</param>
		/// <param name="classInfoB">The second class to compare</param>
		/// <returns>Whether the classes are different</returns>
		public static bool operator !=(ClassInfo classInfoA, ClassInfo classInfoB)
		{
			return !(classInfoA == classInfoB);
		}

		/// <summary>
		/// Standard GetHashCode override
		/// </summary>
		/// <returns>Hash for the class</returns>
		public override int GetHashCode ()
		{
			// Hash follows TypeName like Equals, so renaming a class info already stored in a
			// hashed collection leaves it under the old hash.
			return ("ClassInfo/" + mTypeName.ToString()).GetHashCode();
		}
		#endregion

		/// <summary>
		/// Sets the metadata store linkage
		/// </summary>
		/// <param name="metadataStore">The root metadata store object</param>
		internal void SetMetadataStore(MetadataStore metadataStore)
		{
			// Recursive, so every nested class info and member in the tree ends up pointing at the
			// same store.
			mMetadataStore = metadataStore;

			foreach(ClassInfo childInfo in ClassInfosList)
			{
				childInfo.SetMetadataStore(metadataStore);
			}

			foreach(MemberInfo member in MembersList)
			{
				member.mMetadataStore = metadataStore;
			}
		}
		#region Properties

		/// <summary>
		/// Child class infos
		/// </summary>
		public ArrayList ClassInfosList
		{
			get {return mClassInfosList;}
		}

		/// <summary>
		/// Collection of members (fields or columns) that this class has
		/// </summary>
		public ArrayList MembersList
		{
			get {return mMembersList;}
		}

		/// <summary>
		/// Type name or class name.  This is the names as it might appear in source
		/// </summary>
		public string TypeName
		{
			get {return mTypeName;}
			set 
			{
				if (value != mTypeName)
				{
					mTypeName = value;
				
					if (mMetadataStore != null)
					{
						// Parent is passed as null on a rename, so handlers cannot tell the parent
						// from this event.
						mMetadataStore.NotifyClassInfoChanged(ChangeType.Changed, null, this);
					}
				}
			}
		}
	
		/// <summary>
		/// The database table in which instances of this class are saved to
		/// </summary>
		public string MappingTable
		{
			get {return mMappingTable;}
			set {mMappingTable = value;}
		}

		/// <summary>
		/// Primary key column for the mapping table
		/// </summary>
		public string PrimaryKey
		{
			get {return mPrimaryKeyColumn;}
			set {mPrimaryKeyColumn = value;}
		}

		/// <summary>
		/// Child class infos for quick retrieval
		/// </summary>
		internal Hashtable ClassInfos
		{
			get
			{
				if (mClassInfos == null)
				{
					mClassInfos = new Hashtable();

					foreach (ClassInfo info in mClassInfosList)
					{
						// Duplicate type names keep the first entry; Add would otherwise throw on
						// the repeated key.
						if (mClassInfos[info.TypeName] == null)
						{
							mClassInfos.Add(info.TypeName, info);
						}
					}
				}

				return mClassInfos;
			}
		}

		/// <summary>
		/// Member infos for quick retrieval
		/// </summary>
		internal Hashtable Members
		{
			get
			{
				if (mMembers == null)
				{
					mMembers = new Hashtable();

					foreach (MemberInfo info in mMembersList)
					{
						// Duplicate member names keep the first in list order, since Hashtable.Add
						// throws on a repeated key.
						if (mMembers[info.Name] == null)
						{
							mMembers.Add(info.Name, info);
						}
					}
				}
				
				return mMembers;
			}
		}
		#endregion
	}
}
