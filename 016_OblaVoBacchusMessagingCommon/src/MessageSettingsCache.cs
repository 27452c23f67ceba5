/*
 * Caches one DBMessageSettings per ConnectionInfo in a Hashtable, keyed by ConnectionInfo's own
 * equality and hash code, behind a shared default instance. AcquireMessageSettings creates the
 * entry on first request, loads it once, and throws if it did not end up loaded. RefreshDBSettings
 * loads a fresh object and swaps it in only after the load succeeds. The static S-prefixed methods
 * forward to the default instance.
 */
using System.Collections;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	public class MessageSettingsCache
	{
		private static MessageSettingsCache mDefaultInstance;
		private Hashtable mMessageSettingsHash = null;

		/// <summary>
		/// Created on the first call and reused after that.
		/// </summary>
		public static MessageSettingsCache DefaultInstance()
		{
			if (mDefaultInstance == null)
			{
				mDefaultInstance = new MessageSettingsCache();
			}
			return mDefaultInstance;
		}

        public static DBMessageSettings SAcquireMessageSettings(ConnectionInfo connectionInfo)
		{
			return DefaultInstance().AcquireMessageSettings(connectionInfo);
		}

        public static void SRefreshDBSettings(ConnectionInfo connectionInfo)
		{
			DefaultInstance().RefreshDBSettings(connectionInfo);
		}
		
        public static void SReleaseMessageSettings(ConnectionInfo connectionInfo)
		{
			DefaultInstance().ReleaseMessageSettings(connectionInfo);
		}
		
		public MessageSettingsCache()
		{
			mMessageSettingsHash = new Hashtable();
		}
		
        /// <summary>
        /// Called only inside the Hashtable lock, after a lookup found no entry, so Add never meets
        /// an existing key from AcquireMessageSettings.
        /// </summary>
        private DBMessageSettings AddNewMessageSettings(ConnectionInfo connectionInfo)
		{
            DBMessageSettings msgSettings = new DBMessageSettings();
			MessageSettingsHash.Add(connectionInfo, msgSettings);
			return msgSettings;
		}
		
		private Hashtable MessageSettingsHash
		{
			get {return mMessageSettingsHash;}
		}

        public DBMessageSettings AcquireMessageSettings(ConnectionInfo connectionInfo)
		{
            DBMessageSettings msgSettings;
			// The table lock covers only lookup and insert. Loading happens under a lock on the
			// settings object itself, so loads for different connections do not block each other.
			lock (mMessageSettingsHash.SyncRoot)
			{
				msgSettings = mMessageSettingsHash[connectionInfo] as DBMessageSettings;
				if(msgSettings == null)
				{
                    msgSettings = AddNewMessageSettings(connectionInfo);
				}
			}
		    
            lock(msgSettings)
            {
                // A caller that waited on the same object skips loading once an attempt has been
                // recorded.
                if(!msgSettings.LoadAttempted)
                {
                    msgSettings.LoadSettings(connectionInfo);
                }
            }

            // A settings object that was not loaded makes every acquire for that connection throw
            // a MessageException naming the connection string.
            if (msgSettings != null && msgSettings.Loaded)
            {
                return msgSettings;
            }    
            else
				throw new MessageException(string.Format("No settings loaded for: {0}", connectionInfo.ConnectionString));
		}

        public void RefreshDBSettings(ConnectionInfo connectionInfo)
		{
            // The new object loads outside any lock, so readers keep using the old one while it
            // loads.
            DBMessageSettings msgSettings = new DBMessageSettings();
            bool loadSucceeded = false;
            try
            {
                msgSettings.LoadSettings(connectionInfo);
                loadSucceeded = true;
            }
            finally
            {
                // If LoadSettings throws, loadSucceeded stays false, the cache is left untouched
                // and the exception propagates.
                if (loadSucceeded)
                lock (MessageSettingsHash.SyncRoot)
                {
                        if (MessageSettingsHash[connectionInfo] == null)
                            MessageSettingsHash.Add(connectionInfo, msgSettings);
                        else
                            MessageSettingsHash[connectionInfo] = msgSettings;
                }
            }
		}

        public void ReleaseMessageSettings(ConnectionInfo connectionInfo)
		{
		}
	}
}
