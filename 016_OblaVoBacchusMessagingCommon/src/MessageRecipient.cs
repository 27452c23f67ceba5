using System;
using CSLA;
using CSLA.Data;
using System.Data;
using System.Security.Principal;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// MessageRecipient is a business object class.
	/// </summary>
	[Serializable()]
	public class MessageRecipient: ICloneable
	{

		#region Private fields

		RecipientType mRecipientType;

		/// <summary>
		/// -1 marks an id that is not set; a new recipient has -1 for every id until assigned or
		/// loaded.
		/// </summary>
		int mID = -1;
		int mPersonID = -1;
		int mStaticRoleID = -1;
		int	mDynamicRoleID = -1;
		int mGroupID = -1;
		RecipientNotifyType mNotifyType = RecipientNotifyType.Recipient;
		string mData = "";

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public MessageRecipient()
		{
		}

		/// <summary>
		/// Constructor for datareader
		/// </summary>
		/// <param name="reader"></param>
		public MessageRecipient(SafeDataReader reader)
			: this()
		{
			Populate(reader,true);
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source"></param>
		private MessageRecipient(MessageRecipient source)
			: this()
		{
			// Copies every field, including IsManagerRecipient, but not IsDynamicRecipient or
			// IsConditionalRecipient, so a clone starts with both false.
			this.mID = source.mID;
			this.mPersonID = source.mPersonID;
			this.mStaticRoleID = source.mStaticRoleID;
			this.mDynamicRoleID = source.mDynamicRoleID;
			this.mGroupID = source.mGroupID;
			this.mNotifyType = source.mNotifyType;
			this.mRecipientType = source.mRecipientType;
			this.mData = source.mData;
			this.IsManagerRecipient = source.IsManagerRecipient;
		}

		#endregion

		#region Properties

		public int ID
		{
			get
			{
				return mID;
			}
			set
			{
				mID = value;
			}
		}

		public int PersonID
		{
			get
			{
				return mPersonID;
			}
			set
			{
				if (value != mPersonID)
				{
					mPersonID = value;
				}
			}
		}

		public int StaticRoleID
		{
			get
			{
				return mStaticRoleID;
			}
			set
			{
				if (value != mStaticRoleID)
				{
					mStaticRoleID = value;
				}
			}
		}

		public int DynamicRoleID
		{
			get
			{
				return mDynamicRoleID;
			}
			set
			{
				if (value != mDynamicRoleID)
				{
					mDynamicRoleID = value;
				}
			}
		}

		public int GroupID
		{
			get
			{
				return mGroupID;
			}
			set
			{
				mGroupID = value;
			}
		}

		public RecipientNotifyType NotifyType
		{
			get
			{
				return mNotifyType;
			}
			set
			{
				if (value != mNotifyType)
				{
					mNotifyType = value;
				}
			}
		}

		public RecipientType RecipientType
		{
			get
			{
				return mRecipientType;
			}
			set
			{
				if (value != mRecipientType)
				{
					mRecipientType = value;
				}
			}
		}

		public string Data
		{
			get
			{
				return mData;
			}
			set
			{
				if (value != mData)
				{
					mData = value;
				}
			}
		}

		public bool IsManagerRecipient
		{
			get;
			set;
		}

		public bool IsDynamicRecipient
		{
			get;
			internal set;
		}
		public bool IsConditionalRecipient
		{
			get;
			internal set;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Populate the recipient's fields with data from a database
		/// </summary>
		public void Populate(SafeDataReader reader, bool textBased)
		{
			// The text-based path reads columns by name, so column order in the result set does
			// not matter; the other path reads by ordinal and depends on the exact layout of the
			// query's columns.
			if (textBased)
			{
				mID = reader.GetInt32("ID");
				mPersonID = reader.GetInt32("PersonID");
				mStaticRoleID = reader.GetInt32("StaticRoleID");
				mDynamicRoleID = reader.GetInt32("DynamicRoleID");
				mNotifyType = (RecipientNotifyType)reader.GetInt16("NotifyType");
				mRecipientType = (RecipientType)reader.GetInt16("RecipientType");
				mData = reader.GetString("Data");
				mGroupID = reader.GetInt32("GroupID");
				IsManagerRecipient = reader.GetBoolean("IsManagerRecipient");
				// The column is optional, so older result sets without it still load; when absent,
				// IsConditionalRecipient keeps its prior value. Note the column named
				// IsDynamicRecipient feeds IsConditionalRecipient, not IsDynamicRecipient.
				if (reader.HasColumn("IsDynamicRecipient"))
				    IsConditionalRecipient = reader.GetBoolean("IsDynamicRecipient");

			}
			else
			{
				// Ordinals 1 and 9 to 13 are skipped, and the conditional flag is never read on
				// this path, so it stays unchanged.
				mID = reader.GetInt32(0);
				mPersonID = reader.GetInt32(2);
				mStaticRoleID = reader.GetInt32(3);
				mDynamicRoleID = reader.GetInt32(4);
				mRecipientType = (RecipientType)reader.GetInt16(5);
				mData = reader.GetString(6);
				mNotifyType = (RecipientNotifyType)reader.GetInt16(7);
				mGroupID = reader.GetInt32(8);
				IsManagerRecipient = reader.GetBoolean(14);
			}
		}

		#endregion
		#region ICloneable Members

		/// <summary>
		/// Returns a separate recipient; changing the clone's fields does not affect the source.
		/// </summary>
		public object Clone()
		{
			return new MessageRecipient(this);
		}

		#endregion
	}

	/// <summary>
	/// MessageRecipientList is a collection of simple MessageRecipient
	/// objects that are part of a Message. 
	/// It wraps an ArrayList and exposes it for enumeration.
	/// Its also Serializable so it can be marshalled by value.
	/// </summary>
	[Serializable()]
	public class MessageRecipientsList : System.Collections.IEnumerable
	{
		#region Attributes

		private System.Collections.ArrayList mList;

		#endregion

		#region Accessor methods

		private System.Collections.ArrayList List
		{
			get
			{
				return mList;
			}
		}

		/// <summary>
		/// Implement Item property to get to objects in collection list directly
		/// </summary>
		public MessageRecipient this[int index]
		{
            get
            {
                return List[index] as MessageRecipient;
            }
		}

		#endregion

		#region Collection methods

		/// <summary>
		/// Add item to list
		/// </summary>
		/// <param name="item"></param>
		public void Add(MessageRecipient item)
		{
			// Contains compares by Equals, which MessageRecipient does not override, so this only
			// skips the same instance; two recipients with equal field values are both added.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Create new MessageRecipient object and add to list
		/// </summary>
		/// <returns>Newly created MessageRecipient</returns>
		public MessageRecipient AddNewMessageRecipient()
		{
			// A new recipient is never already in the list, so Add always appends it.
			MessageRecipient newMessageRecipient = new MessageRecipient();
			Add(newMessageRecipient);
			return newMessageRecipient;
		}

		/// <summary>
		/// Returns a MessageRecipient object from the list
		/// </summary>
		public MessageRecipient ItemByID(int ID)
		{
			foreach (MessageRecipient item in List)
			{
				// Returns the first match; after Add, ids need not be unique, and several new
				// recipients can all share id -1.
				if (item.ID.Equals(ID))
				{
					return item;
				}
			}
			return null;
		}

		public MessageRecipient ItemByPersonID(int personID)
		{
			foreach (MessageRecipient item in List)
			{
				// Returns the first recipient for this person; role and group recipients all have
				// PersonID -1 and match a search for -1.
				if (item.PersonID == personID)
				{
					return item;
				}
			}
			return null;
		}

		public void Remove(MessageRecipient item)
		{
			// If ItemByID found nothing, null is passed here and the list is left unchanged.
			List.Remove(item);
		}

		public void Remove(int ID)
		{
			this.Remove(ItemByID(ID));
		}

		/// <summary>
		/// True if list contains the given object
		/// </summary>
		public bool Contains(MessageRecipient item)
		{
			// Stops at the first match; an empty list returns false.
			foreach (MessageRecipient MessageRecipient in List)
			{
				if (MessageRecipient.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if list already contains an object with the given ID
		/// </summary>
		public bool Contains(int ID)
		{
			foreach (MessageRecipient MessageRecipient in List)
			{
				if (MessageRecipient.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public MessageRecipientsList()
		{
			mList = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Constructor for datareader
		/// </summary>
		/// <param name="reader"></param>
		public MessageRecipientsList(SafeDataReader reader)
			: this()
		{
			Populate(reader);
		}

		#endregion
		/// <summary>
		/// Populate the list with the data from the database
		/// </summary>
		/// <param name="reader"></param>
		private void Populate(SafeDataReader reader)
		{
			while (reader.Read())
			{
				// Rows from the reader bypass Add and its duplicate check, so repeated rows all
				// appear in the list.
				List.Add(new MessageRecipient(reader));
			}
		}
		/// <summary>
		/// Use of IEnumerable
		/// </summary>
		/// <returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}
}
