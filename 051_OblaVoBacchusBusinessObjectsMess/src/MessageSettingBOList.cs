/*
 * Holds a root list of message settings, fetched whole or page by page through Session2 with a
 * Condition, and saved as one transaction. Rows become objects through MessageSettingBO's reader
 * factory in ordinal mode, so column order follows the select field list built here. Items added
 * through Add are watched for IsDirtyChanged, and once an item reports it is deleted it moves from
 * the visible list into mDeletedList. Save sends the list to the data portal, where
 * DataPortal_Update writes the deleted items first, then every remaining item, then commits.
 */
using System;
using System.Collections;

using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Administration;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	[Serializable()]
	public class MessageSettingBOList : BacchusRootCollectionBase2
	{
		/// <summary>
		/// Items taken out of view after being deleted, kept until the next save writes them.
		/// </summary>
		ArrayList mDeletedList;

		/// <summary>
		/// Not serialized, so after a round trip the getter rebuilds it on first use.
		/// </summary>
		[NonSerialized()]
		FieldCollection mSelectProperties;

        new public MessageSettingBO this[int index]
		{
			get
			{
				return List[index] as MessageSettingBO;
			}
		}


        /// <summary>
        /// Duplicates by Equals are ignored, so each item is in the list and subscribed only once
        /// and its deletion is caught.
        /// </summary>
        new public void Add(MessageSettingBO item)
        {
            if (!Contains(item))
            {
                List.Add(item);
                item.IsDirtyChanged += new EventHandler(item_IsDirtyChanged);
            }
        }



        public FieldCollection SelectProperties
        {
            get
            {
                if(mSelectProperties == null)
                {
                    mSelectProperties = GetSelectProperties();

                }

                return mSelectProperties;
            }
        }

        /// <summary>
        /// Order matters: the list fetch reads rows by ordinal, with ID at 0 and Version at 14, the
        /// positions MessageSettingBase.Fetch reads.
        /// </summary>
        private FieldCollection GetSelectProperties()
        {
            FieldCollection list = new FieldCollection();

            list.Add("MessageSetting.ID");
            list.Add("MessageSetting.DisplayName");
            list.Add("MessageSetting.Name");
            list.Add("MessageSetting.Status");
            list.Add("MessageSetting.AssocModule");
            list.Add("MessageSetting.Description");
            list.Add("MessageSetting.ReportObjectTypeName");
            list.Add("MessageSetting.Body");
            list.Add("MessageSetting.Format");
            list.Add("MessageSetting.Subject");
            list.Add("MessageSetting.IncludeGoTo");
            list.Add("MessageSetting.CanIncludeICalendar");
            list.Add("MessageSetting.ICalendarEnabled");
            list.Add("MessageSetting.ICalendarFieldMappings");
            list.Add("MessageSetting.Version");

            return list;
        }   

		/// <summary>
		/// Linear scan using Equals, while IndexOf below relies on List.IndexOf.
		/// </summary>
		public bool Contains(MessageSettingBO item)
		{
			foreach(MessageSettingBO arrayItem in List)
			{
				if (arrayItem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public int IndexOf(MessageSettingBO item)
		{
			return List.IndexOf(item);
		}

	

		#region Constructors

		private MessageSettingBOList() : base()
		{
			this.AllowEdit = true;
			this.AllowNew = true;
			this.mDeletedList = new ArrayList();
		}

		#endregion
		
		#region Overrides
		protected override object OnAddNew()
		{
            MessageSettingBO newItem = MessageSettingBO.NewMessageSettingBO();

			Add(newItem);

			return newItem;
		}


		public void Save()
		{
			DataPortal.Update(this);
		}

		protected void DataPortal_Update()
		{
			using (IDbConnection conn = base.CreateConnection())
			{

				conn.Open();


				try
				{
					// One RepeatableRead transaction covers deletes and updates, so a failure in
					// any item rolls back all of them.
					UpdateEventArgs args = new UpdateEventArgs(conn.BeginTransaction(IsolationLevel.RepeatableRead));


					try
					{

						//delete any marked as deleted
						foreach(MessageSettingBO item in this.mDeletedList)
						{
							item.ThisDoDataPortalUpdate(args);
						}

						// Cleared once the deletions are written and before the remaining items
						// are saved.
						this.mDeletedList.Clear();

						//update all items in this collection
						foreach(MessageSettingBO item in List)
						{
							// Goes through ThisDoDataPortalUpdate so every item shares args and
							// its transaction.
							item.ThisDoDataPortalUpdate(args);
						}


						args.Transaction.Commit();

					}
					catch (Exception)
					{
						// Rolls back and rethrows the original exception so the caller sees the
						// failure.
						args.Transaction.Rollback();
						throw;
					}
				}

				finally
				{
					conn.Close();
				}
			}




		}

		#endregion

		#region Factory Methods

		public static MessageSettingBOList NewMessageSettingBOList()
		{
			return new MessageSettingBOList();
		}

        public static MessageSettingBOList GetMessageSettingBOList(Condition condition)
		{
            return Session2.Instance().GetList(new DefaultCriteria(condition, typeof(MessageSettingBOList))) as MessageSettingBOList;
		}


        /// <summary>
        /// Passes listPaged, completed and state on to Session2.BeginPageList; the returned
        /// IAsyncResult goes to EndPageMessageSettingBOList.
        /// </summary>
        public static IAsyncResult BeginPageMessageSettingBOList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
        {
            return Session2.Instance().BeginPageList(new DefaultCriteria(condition, typeof(MessageSettingBOList)), listPaged, completed, state);
        }

        public static void EndPageMessageSettingBOList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }


		#endregion

		#region Privates


		/// <summary>
		/// Fires on any dirty change; only a change that leaves the item deleted moves it from the
		/// list into mDeletedList.
		/// </summary>
		void item_IsDirtyChanged(object sender, EventArgs e)
		{	
			if(((MessageSettingBO)sender).IsDeleted)
			{
				mDeletedList.Add(sender);
				
				this.RemoveAt(IndexOf(sender as MessageSettingBO));
			}
		}	 


        /// <summary>
        /// Builds a fresh field list on each call instead of using the cached SelectProperties.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // textBased is false, so values are read by ordinal in GetSelectProperties order.
            return MessageSettingBO.GetMessageSettingBO(reader, false);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewMessageSettingBOList();
        }

        protected override string GetFetchContext()
        {
            return "MessageSetting";
        }

       
        #endregion
	}
}
