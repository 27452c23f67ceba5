/*
 * Describes one managed list: its display name, object type, list type, module scope, a generic
 * flag, a list type ID and whether deletion is allowed. Only DisplayName and CanDelete can change
 * after construction.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class ManagedListDescriptor
	{
		private string mDisplayName;
		private Type mType;
		private Type mListType;
		private ModuleKey mModuleScopeID;
		private bool mIsGenericType;
		private bool mCanDelete;
		private Int32 mListTypeID = -1;

		public ManagedListDescriptor(string displayName, Type type, Type managedListType, ModuleKey moduleScopeId, bool isGenericType, Int32 listTypeID, bool canDelete)
		{
			mDisplayName = displayName;
			mType = type;
			mListType = managedListType;
			mModuleScopeID = moduleScopeId;
			mIsGenericType = isGenericType;
			mCanDelete = canDelete;
			mListTypeID = listTypeID;
		}

		/// <summary>
		/// The short form sets ListTypeID to -1 and CanDelete to false.
		/// </summary>
		public ManagedListDescriptor(string displayName, Type type, Type managedListType, ModuleKey moduleScopeId, bool isGenericType)
			: this(displayName, type, managedListType, moduleScopeId, isGenericType, -1, false)
		{
		}

		public string DisplayName
		{
			get
			{
				return mDisplayName;
			}
			set
			{
				mDisplayName = value;
			}
		}

		public string TypeName
		{
			get
			{
				// Reads the type's simple name, so a null type passed to the constructor makes
				// this throw.
				return mType.Name.ToString();
			}
		}

		public Type ObjectType
		{
			get
			{
				return mType;
			}
		}

		public Type ListType
		{
			get
			{
				return mListType;
			}
		}

		public ModuleKey ModuleScopeID
		{
			get
			{
				return mModuleScopeID;
			}
		}

		public bool IsGenericType
		{
			get
			{
				return mIsGenericType;
			}
		}

		public bool CanDelete
		{
			get
			{
				return mCanDelete;
			}
			set
			{
				mCanDelete = value;
			}
		}

		public Int32 ListTypeID
		{
			get
			{
				return mListTypeID;
			}
		}
	}
}
