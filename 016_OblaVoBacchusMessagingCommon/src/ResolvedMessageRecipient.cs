/*
 * ResolvedMessageRecipient pairs a MessageRecipient with person data read from a data reader
 * (display name, three e-mail addresses, default e-mail index, archived flag) and picks the
 * address to send to from the recipient type. ResolvedMessageRecipientsList sorts these objects
 * into To, CC and BCC lists by NotifyType. It can drop repeated addresses within each list and
 * across lists, and it joins a list into a semicolon-separated address string. ListToEmailString
 * joins whatever the lists hold, so repeats stay unless Consolidate has run first.
 */
using System;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Summary description for ResolvedMessageRecipients.
	/// </summary>	
	[Serializable]
	public class ResolvedMessageRecipient : ICloneable
	{
		#region Fields, Constructors
		private int mDefaultEmailIndex;
		private int mPersonID;
		private bool mPersonIsArchived;
		private string mDisplayName = string.Empty;
		private string mEmail1 = string.Empty;
		private string mEmail2 = string.Empty;
		private string mEmail3 = string.Empty;
		/// <summary>
		/// Created up front so Populate with readRecipient true has an object to fill, and so
		/// NotifyType and DispatchAddress can read it without a null check.
		/// </summary>
		private MessageRecipient mMessageRecipient = new MessageRecipient();
		/// <summary>
		/// Set only through SetRecipientType; while it equals Undefined, NotifyType falls back to
		/// the wrapped recipient's own notify type.
		/// </summary>
		private RecipientNotifyType mNotifyType;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ResolvedMessageRecipient()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">The source to copy from.</param>
		public ResolvedMessageRecipient(ResolvedMessageRecipient source) : this()
		{
			// The wrapped recipient is cloned, so changing the copy's recipient leaves the source
			// untouched; the string fields are immutable and can be shared.
			mMessageRecipient = (MessageRecipient)source.mMessageRecipient.Clone();
			mDefaultEmailIndex = source.mDefaultEmailIndex;			
			mPersonID = source.mPersonID;
			mPersonIsArchived = source.mPersonIsArchived;
			mNotifyType = source.mNotifyType;
			mDisplayName = source.mDisplayName;
			mEmail1 = source.mEmail1;
			mEmail2 = source.mEmail2;
			mEmail3 = source.mEmail3;
			IsDynamicRecipient = source.IsDynamicRecipient;
			IsConditionalRecipient = source.IsConditionalRecipient;
		}

		public ResolvedMessageRecipient(CSLA.Data.SafeDataReader reader) : this()
		{
			Populate(reader, true);
		}

		/// <summary>
		/// The given recipient is stored as is, not cloned, and the reader is read with
		/// readRecipient false, so only the person columns come from the row. The two flags are
		/// copied here, once, so callers must set them on the recipient before constructing.
		/// </summary>
		public ResolvedMessageRecipient(MessageRecipient recipient, CSLA.Data.SafeDataReader reader) : this()
		{
			this.mMessageRecipient = recipient;
			IsDynamicRecipient = recipient.IsDynamicRecipient;
			IsConditionalRecipient = recipient.IsConditionalRecipient;
			this.Populate(reader, true, false);
		}
		#endregion

		#region Non-Abstract Implementations
		internal MessageRecipient Recipient
		{
			get
			{
				return mMessageRecipient;
			}
		}

		public void Populate(string displayName, int emailIndex, string email1, string email2, string email3)
		{
			this.mDisplayName = displayName;
			this.mDefaultEmailIndex = emailIndex;
			this.mEmail1 = email1;
			this.mEmail2 = email2;
			this.mEmail3 = email3;
		}

		internal void SetRecipientType(RecipientNotifyType type)
		{
			mNotifyType = type;
		}

		public void Populate(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			Populate(reader, textBased, true);
		}

		/// <summary>
		/// With textBased true, columns are read by name. Otherwise they are read by fixed
		/// position: 3 for PersonID, 9 for DisplayName, 10 to 12 for the e-mails and 13 for the
		/// default index. The ordinal path never reads the archived flag, which keeps its earlier
		/// value.
		/// </summary>
		public void Populate(CSLA.Data.SafeDataReader reader, bool textBased, bool readRecipient)
		{
			if (readRecipient)
			{
				this.mMessageRecipient.Populate(reader, textBased);	
			}

			if (textBased)
			{							
				mPersonID = reader.GetInt32("PersonID");				
				mDisplayName = reader.GetString("DisplayName");
				mEmail1 = reader.GetString("EMail1");
				mEmail2 = reader.GetString("EMail2");
				mEmail3 = reader.GetString("EMail3");
				mDefaultEmailIndex = reader.GetInt32("DefaultEmailIndex");
				// The archived flag is read only for a positive PersonID; otherwise it keeps its
				// earlier value, which is false on a new instance.
				if (mPersonID > 0)
					mPersonIsArchived = reader.GetBoolean("PersonIsArchived");

			}
			else
			{
				mPersonID = reader.GetInt32(3);				
				mDisplayName = reader.GetString(9);
				mEmail1 = reader.GetString(10);
				mEmail2 = reader.GetString(11);
				mEmail3 = reader.GetString(12);
				mDefaultEmailIndex = reader.GetInt32(13);
			}

		}
				
		#endregion

		#region Properties/Methods

		public string DefaultEmailAddress
		{
			get 
			{
				// Both -1 and 0 select Email1, 1 selects Email2 and 2 selects Email3. Any other
				// index throws, and the exception surfaces through DispatchAddress, Consolidate
				// and ListToEmailString.
				switch (mDefaultEmailIndex)
				{
					case -1:
					case 0:
						return Email1;					
					case 1:
						return Email2;
					case 2:
						return Email3;					
					default:
						throw new NotSupportedException(String.Format("DefaultEmailAddress: {0}", mDefaultEmailIndex));
					
				}
			}
		}

		public string DispatchAddress
		{
			get 
			{
				// The wrapped recipient's RecipientType decides the address. Default defers to
				// DefaultEmailAddress, and MobileNumber always throws.
				RecipientType type = mMessageRecipient.RecipientType;

				switch(type)
				{
					case RecipientType.Default:
						return DefaultEmailAddress;					
					case RecipientType.EmailOne:
						return Email1;					
					case RecipientType.EmailTwo:
						return Email2;						
					case RecipientType.EmailThree:
						return Email3;						
					case RecipientType.MobileNumber:
						throw new NotImplementedException(RecipientType.MobileNumber.ToString());						
					default:
						throw new ArgumentOutOfRangeException("RecipientType");
				}
			}
		}

		/// <summary>
		/// Display name of the recipient.
		/// </summary>
		public string DisplayName
		{
			get 
			{
				return mDisplayName;
			}
		}

		/// <summary>
		/// Email 1 of the resolved recipient.
		/// </summary>
		public string Email1
		{
			get 
			{
				return mEmail1;
			}
		}

		/// <summary>
		/// Email 2 of the resolved recipient.
		/// </summary>
		public string Email2
		{
			get 
			{
				return mEmail2;
			}
		}

		/// <summary>
		/// Email 3 of the resolved recipient.
		/// </summary>
		public string Email3
		{
			get 
			{
				return mEmail3;
			}
		}

		/// <summary>
		/// The person ID to whom this resolved recipient refers.
		/// </summary>
		public int PersonID
		{
			get 
			{
				return mPersonID;
			}
		}

		public bool PersonIsArchived
		{
			get
			{
				return mPersonIsArchived;
			}
		}

		public bool IsDynamicRecipient { get; set; }

		public bool IsConditionalRecipient { get; internal set; }

		public RecipientNotifyType NotifyType
		{
			get 
			{
				if (mNotifyType == RecipientNotifyType.Undefined)
				{
					return mMessageRecipient.NotifyType;
				}
				else
				{
					return mNotifyType;
				}
			}
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new ResolvedMessageRecipient(this);
		}
		#endregion

	}

	#region ResolvedMessageRecipients

	public class ResolvedMessageRecipientsList
	{
		private System.Collections.ArrayList mToList;
		private System.Collections.ArrayList mCCList;
		private System.Collections.ArrayList mBCCList;
		private string mReplyTo = string.Empty;

		public ResolvedMessageRecipientsList()
		{
			mToList = new System.Collections.ArrayList();	
			mCCList = new System.Collections.ArrayList();	
			mBCCList = new System.Collections.ArrayList();	
		}

		private void AddCollection( System.Collections.ICollection collection)
		{
			foreach(ResolvedMessageRecipient recipient in collection)
			{
				Add(recipient);
			}
		}

		private void ConsolidateList(System.Collections.ArrayList list)
		{						
			// A fixed culture with user overrides disabled makes the lower-casing independent of
			// the current thread culture.
			System.Globalization.CultureInfo invariantCultureInfo = new System.Globalization.CultureInfo("en-US", false);			
			System.Collections.ArrayList consolidateAddresses = new System.Collections.ArrayList();
			// Walking backwards keeps RemoveAt from shifting entries not yet visited, and it keeps
			// the last occurrence of each address. For example, [A@x, b, a@X] keeps index 2 and
			// index 1, then removes index 0, giving [b, a@X].
			for (int i = list.Count-1; i >= 0; i--)
			{
				ResolvedMessageRecipient recipient = (ResolvedMessageRecipient)list[i];
				if (consolidateAddresses.Contains(recipient.DispatchAddress.ToLower(invariantCultureInfo)))
				{
					list.RemoveAt(i);
				}
				else
				{
					consolidateAddresses.Add(recipient.DispatchAddress.ToLower(invariantCultureInfo));
				}
			}
		}
		private bool ListContains(ResolvedMessageRecipient item, System.Collections.ArrayList list)
		{
			foreach (ResolvedMessageRecipient recipient in list)
			{
				// This comparison is exact and case-sensitive, unlike ConsolidateList, so "A@x" in
				// To does not remove "a@x" from CC.
				if (recipient.DispatchAddress == item.DispatchAddress)
				{
					return true;				
				}
			}

			return false;
		}

		private string ListToEmailString(System.Collections.ArrayList list)
		{
			string ret = string.Empty;

			foreach(ResolvedMessageRecipient recipient in list)
			{
				// Entries with an empty address or an archived person are skipped. For example,
				// addresses "a", "" and "b" build ";a;b", and the removal below turns it into
				// "a;b".
				if (recipient.DispatchAddress != string.Empty && !recipient.PersonIsArchived)
				{
					ret = string.Format("{0};{1}", ret, recipient.DispatchAddress);							
				}
			}

			if (ret != string.Empty)
			{
				ret = ret.Remove(0, 1);
			}

			return ret;
		}
		private void RemoveFromList(ResolvedMessageRecipient item, System.Collections.ArrayList list)
		{
			for (int i = list.Count-1; i >= 0; i--)
			{	
				if ((list[i] as ResolvedMessageRecipient).DispatchAddress == item.DispatchAddress)
				{
					list.RemoveAt(i);
				}
			}
		}
		
		public void Add(ResolvedMessageRecipient item)
		{
			// NotifyType may come from the wrapped recipient. Any type other than the three list
			// types, including Undefined on both objects, throws, which also aborts AddList
			// partway through.
			switch(item.NotifyType)
			{
				case RecipientNotifyType.Recipient:
					mToList.Add(item);
					break;
				case RecipientNotifyType.CCRecipient:
					mCCList.Add(item);
					break;
				case RecipientNotifyType.BCCRecipient:
					mBCCList.Add(item);
					break;
				default:
					throw new NotSupportedException(item.NotifyType.ToString());
			}
		}

		public void AddList(ResolvedMessageRecipientsList list)
		{
			AddCollection(list.mToList);
			AddCollection(list.mCCList);
			AddCollection(list.mBCCList);
		}

		public void Consolidate()
		{
			ConsolidateList(mToList);
			ConsolidateList(mCCList);
			ConsolidateList(mBCCList);
		
			// Each To address is removed from CC and BCC, then each CC address from BCC. An
			// address therefore ends up only in the highest-priority list: To, then CC, then BCC.
			// These cross-list checks compare case-sensitively.
			foreach(ResolvedMessageRecipient recipient in mToList)
			{
				if (ListContains(recipient, mCCList))
				{
					RemoveFromList(recipient, mCCList);
				}
					
				if (ListContains(recipient, mBCCList))
				{
					RemoveFromList(recipient, mBCCList);
				}
			}

			foreach(ResolvedMessageRecipient recipient in mCCList)
			{
				if (ListContains(recipient, mBCCList))
				{
					RemoveFromList(recipient, mBCCList);
				}		
			}
		}

		/// <summary>
		/// Gets a list of message recipients by notify type.
		/// </summary>
		/// <param name="type">The notify type for which to get the list.</param>
		/// <returns></returns>
		public System.Collections.ArrayList List(RecipientNotifyType type)
		{
			switch(type)
			{
				case RecipientNotifyType.Recipient:
					// A shallow copy is returned, so callers may add to it
					// (RecipientsResolver.FetchDeputies appends CC and BCC entries) without
					// changing this list. The recipient objects themselves are shared.
					return mToList.Clone() as System.Collections.ArrayList;
				case RecipientNotifyType.CCRecipient:
					return mCCList.Clone() as System.Collections.ArrayList;
				case RecipientNotifyType.BCCRecipient:
					return mBCCList.Clone() as System.Collections.ArrayList;
				default:
					throw new NotImplementedException(type.ToString());
			}
		}
		
		/// <summary>
		/// Gets a consolidated and unshared list of recipients.
		/// </summary>
		/// <returns></returns>
		public System.Collections.ArrayList ConsolidatedList()
		{
			// The lists are merged in To, CC, BCC order, then repeated addresses are dropped.
			// Because ConsolidateList keeps the last occurrence, an address present in both To and
			// BCC survives as its BCC entry. The three lists themselves are left unchanged.
			System.Collections.ArrayList consolidateList = new System.Collections.ArrayList();

			consolidateList.AddRange(mToList);
			consolidateList.AddRange(mCCList);
			consolidateList.AddRange(mBCCList);

			this.ConsolidateList(consolidateList);

			return consolidateList;
		}

		public string ListToEmailString(RecipientNotifyType type)
		{
			switch(type)
			{
				case RecipientNotifyType.Recipient:
					return this.ListToEmailString(mToList);
				case RecipientNotifyType.CCRecipient:
					return this.ListToEmailString(mCCList);
				case RecipientNotifyType.BCCRecipient:
					return this.ListToEmailString(mBCCList);
				default:
					throw new NotImplementedException(type.ToString());
			}
		}

		public string ReplyTo
		{
			get 
			{
				return mReplyTo;
			}
			set
			{
				mReplyTo = value;
			}
		}
	}
	#endregion
}
