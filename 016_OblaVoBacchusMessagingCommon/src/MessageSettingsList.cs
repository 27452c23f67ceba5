/*
 * A list of MessageSetting items identified by message ID. Add drops any setting whose ID is
 * already present, and lookups scan the list in order. Populate builds one setting per reader row,
 * and each of those opens its own connection to load its conditions.
 */
using System;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using CSLA;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Common
{
	[Serializable]
	public class MessageSettingsList
	{
		private ArrayList mList;
		protected ArrayList List
		{
			get {return mList;}
		}
		
		public MessageSetting this[int index]
		{
			get {return List[index] as MessageSetting;}
		}

        /// <summary>
        /// A second setting with ID 5 is ignored, and the first one stays.
        /// </summary>
        public void Add(MessageSetting item)
        {
            if (!Contains(item))
                List.Add(item);
        }

        /// <summary>
        /// Returns the first setting whose ID matches, or null.
        /// </summary>
        public MessageSetting ItemByID(int ID)
        {
            foreach (MessageSetting item in List)
            {
                if (item.MessageId.ID == ID) return item;
            }
            return null;
        }

        /// <summary>
        /// Compares names exactly with ==, so case matters, and returns null when none match.
        /// </summary>
        public MessageSetting ItemByName(string name)
        {
            foreach (MessageSetting item in List)
            {
                if (item.MessageId.Name == name)
                    return item;
            }
            return null;
        }

        public bool Contains(MessageSetting item)
        {
            return ItemByID(item.MessageId.ID) != null;
        }

        public bool Contains(int id)
        {
            foreach (MessageSetting o in List)
            {
                if (o.MessageId.ID.Equals(id))
                    return true;
            }
            return false;
        }


        public MessageSettingsList()
        {
            mList = new ArrayList();
        }
        
		public MessageSettingsList(SafeDataReader	reader, ConnectionInfo connectionInfo):this()
		{
			Populate(reader, connectionInfo);
		}
		
		/// <summary>
		/// Rows go in through List.Add, so duplicate IDs from the reader are not filtered the way
		/// Add filters them.
		/// </summary>
		public void Populate(SafeDataReader	reader, ConnectionInfo connectionInfo)
		{
			while(reader.Read())
			{
				MessageSetting	setting = new MessageSetting();
				setting.Fetch(reader, connectionInfo);
				List.Add(setting);
			}
		}
	}
}
