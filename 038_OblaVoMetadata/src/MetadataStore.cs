using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace OblaVo.Metadata
{
	/// <summary>
	/// Metadata class.  This class stores all of the metadata required 
	/// to map object to the database and other important attributes
	/// </summary>
	[Serializable]
	public class MetadataStore
	{
		// Singleton asignment
		public static readonly MetadataStore 	Instance = new MetadataStore();
		/// <summary>
		/// Lookup cache is not serialised and is rebuilt lazily from the list.
		/// </summary>
		[NonSerialized]
		private Hashtable						mClassInfos;
		private ArrayList						mClassInfosList;
		/// <summary>
		/// Subscribers are excluded from serialisation, so a deserialised store starts with no
		/// handlers.
		/// </summary>
		[NonSerialized]
		private MetadataClassInfoChangedHandler mMetadataClassInfoChangedHandlers;
		[NonSerialized]
		private MetadataMemberInfoChangedHandler mMetadataMemberInfoChangedHandlers;

		/// <summary>
		/// Delegate for handling MetadataClassInfoChangedHandler
		/// </summary>
		public delegate void MetadataClassInfoChangedHandler( object sender, MetadataClassInfoChangedEventArgs e );

		/// <summary>
		/// Delegate for handling MetadataMemberInfoChangedHandler
		/// </summary>
		public delegate void MetadataMemberInfoChangedHandler( object sender, MetadataMemberInfoChangedEventArgs e );

		/// <summary>
		/// Metadata class info changed event publisher
		/// </summary>
		public event MetadataClassInfoChangedHandler MetadataClassInfoChanged
		{
			add {mMetadataClassInfoChangedHandlers += value;}
			remove {mMetadataClassInfoChangedHandlers -= value;}
		}

		/// <summary>
		/// Metadata member info changed event publisher
		/// </summary>
		public event MetadataMemberInfoChangedHandler MetadataMemberInfoChanged
		{
			add {mMetadataMemberInfoChangedHandlers += value;}
			remove {mMetadataMemberInfoChangedHandlers -= value;}
		}
		
		/// <summary>
		/// Default constructor 
		/// </summary>
		public MetadataStore()
		{
			mClassInfosList = new ArrayList();
		}

		/// <summary>
		/// Adds a root class info.  Root class infos are actual business objects
		/// all others are sub ojects to the root object
		/// </summary>
		/// <param name="info">Class info for the root object</param>
		public void AddClassInfo(ClassInfo info)
		{
			if (!mClassInfosList.Contains(info))
			{
				mClassInfosList.Add(info);
				mClassInfos = null;
				// Only the root gets the store here; AddReferences or SetMetadataStore is needed
				// to attach its nested infos.
				info.mMetadataStore = this;
				NotifyClassInfoChanged(ChangeType.Added, null, info);
			}
		}

		/// <summary>
		/// Removes a root class info from the metadata
		/// </summary>
		/// <param name="info">Class info for the root object</param>
		public void RemoveClassInfo(ClassInfo info)
		{
			if (mClassInfosList.Contains(info))
			{
				mClassInfosList.Remove(info);
				mClassInfos = null;
				NotifyClassInfoChanged(ChangeType.Removed, null, info);
			}
		}

		/// <summary>
		/// The metadata has been loaded from file.  Perform initialisation
		/// </summary>
		public void AddReferences()
		{
			foreach (ClassInfo info in mClassInfosList)
			{
				info.SetMetadataStore(this);
			}
		}
		
		/// <summary>
		/// Retrieves a child class info
		/// </summary>
		/// <param name="name">The name of the class</param>
		/// <returns>It's class info object</returns>
		public ClassInfo GetClassInfo(string name)
		{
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
		/// Helps us notify metadata class info changed event notifications
		/// </summary>
		/// <param name="changeType">The change type</param>
		/// <param name="parent">The parent class raising the event</param>
		/// <param name="changedInfo">The changed class info</param>
		internal void NotifyClassInfoChanged(ChangeType changeType, ClassInfo parent, ClassInfo changedInfo)
		{
			OnMetadataClassInfoChanged(new MetadataClassInfoChangedEventArgs(changeType,parent, changedInfo));
		}
		
		/// <summary>
		/// Raises the metadata changed event
		/// </summary>
		/// <param name="eventArgs"></param>
		private void OnMetadataClassInfoChanged(MetadataClassInfoChangedEventArgs eventArgs)
		{
			if (mMetadataClassInfoChangedHandlers != null)
			{
				mMetadataClassInfoChangedHandlers(this, eventArgs);
			}
		}

		/// <summary>
		/// Helps us notify metadata member info change event notifications
		/// </summary>
		/// <param name="changeType">Type of change (Added, Removed, or Changed)</param>
		/// <param name="member">Member info that's changed</param>
		internal void NotifyMemberInfoChanged(ChangeType changeType, MemberInfo member)
		{
			OnMetadataMemberInfoChanged(new MetadataMemberInfoChangedEventArgs(changeType,member));
		}
		
		/// <summary>
		/// Raises the meatadata member info changed event
		/// </summary>
		/// <param name="eventArgs">The event args to pass</param>
		private void OnMetadataMemberInfoChanged(MetadataMemberInfoChangedEventArgs eventArgs)
		{
			if (mMetadataMemberInfoChangedHandlers != null)
			{
				mMetadataMemberInfoChangedHandlers(this, eventArgs);
			}
		}

		#region Properties bro
		/// <summary>
		/// String form of data, specifically to support remoting of the data when
		/// it is being used.  Actually deserialises the metadata store from xml
		/// as the transmission medium.
		/// </summary>
		public string Metadata
		{
			// Write only in effect: reading always gives null.
			get {return null;}
			set
			{
				// Ignored once the store has data, so metadata can only be loaded into an empty
				// store.
				if (!HasData)
				{
					string content = value;
					MetadataStore store = null;
					
					// Load the metadata content
					XmlSerializer serializer = new XmlSerializer(typeof(MetadataStore), 
						new Type[] {typeof(ClassInfo), typeof(MemberInfo)});
					
					byte[] contentBytes = System.Text.UTF8Encoding.UTF8.GetBytes(content);
					
					using(MemoryStream necStream = new MemoryStream(contentBytes))
					{
						store = (MetadataStore)serializer.Deserialize(necStream);
					}
					
					if (store != null && store.HasData)
					{
						mClassInfosList = store.ClassInfosList;
						mClassInfos = null;
						AddReferences();
					}
				}
			}
		}

		/// <summary>
		/// Returns a list of the root class infos
		/// </summary>
		public ArrayList ClassInfosList
		{
			get {return mClassInfosList;}
		}

		/// <summary>
		/// Determines whether the metadata store has been populated yet
		/// </summary>
		public bool HasData
		{
			get
			{
				// A store with no root class infos counts as not loaded, even if empty by design.
				return mClassInfosList.Count > 0;
			}
		}

		/// <summary>
		/// Root class infos for quick retrieval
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
						// The cache is rebuilt on the next lookup after a root is added or removed.
						if (mClassInfos[info.TypeName] == null)
						{
							mClassInfos.Add(info.TypeName, info);
						}
					}
				}

				return mClassInfos;
			}
		}
		#endregion
	}
}
