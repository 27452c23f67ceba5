/*
 * Loads, saves and deletes a single message setting row together with its child condition
 * collection. An instance is read by ID or by name through Session2, which ends in
 * DataPortal_Fetch and the private Fetch; that method builds the SELECT, reads the first row and
 * then loads the conditions for the fetched ID. Saves run the insert, modify or delete stored
 * procedure with the parameters from MessageSettingBase plus the ICalendarEnabled flag, then pass
 * this object to the conditions as their parent. TriggerUpdate starts true, is copied onto the
 * server-side object and is set back to true after an update through DoDataPortalUpdate.
 */
using System;
using System.Collections;
using System.Text;

using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;


using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;

using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	[Serializable()]
	public class MessageSettingBO : MessageSettingBase, ISupportRecipientConditions
	{
		/// <summary>
		/// Starts as an empty collection so Conditions is never null on a new object; Fetch
		/// replaces it with the stored conditions.
		/// </summary>
		MessageSettingConditionBOCollection mConditions = MessageSettingConditionBOCollection.NewMessageSettingConditionBOCollection();

		private bool mTriggerUpdate = true;

		/// <summary>
		/// Used by the reader factory, where Fetch supplies the ID from the row.
		/// </summary>
		MessageSettingBO() : base()
		{
		}

        /// <summary>
        /// Used by NewMessageSettingBO so a new object has its ID from the start.
        /// </summary>
        private MessageSettingBO(int ID) : base(ID)
        {
        }



		#region Properties

	

        #endregion

        #region Class Properties

        

        #endregion

        [Visibility(VisibilityTargets.Custom)]	
		public MessageConditionBaseCollection Conditions			
		{
			get 
			{
				return this.mConditions;
			}
		}

        /// <summary>
        /// Defaults to true; GetServerObject carries the current value to the server copy, and
        /// DoDataPortalUpdate sets it back to true afterwards.
        /// </summary>
        public bool TriggerUpdate
        {
            get
            {
                return mTriggerUpdate;
            }
            set
            {
                mTriggerUpdate = value;
            }
        }

		#region Class Methods

		public static MessageSettingBO NewMessageSettingBO()
		{
			return new MessageSettingBO(Session2.NewID);
		}

		public static MessageSettingBO GetMessageSettingBO(int ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(MessageSettingBO))) as MessageSettingBO;
		}

        public static MessageSettingBO GetMessageSettingBO(string messageName)
		{
            return Session2.Instance().GetObject(new Criteria(messageName)) as MessageSettingBO;
		}

		/// <summary>
		/// Builds an object from a row that an outer query has already positioned; textBased
		/// chooses column lookup by name or by ordinal.
		/// </summary>
		internal static MessageSettingBO GetMessageSettingBO(SafeDataReader reader, bool textBased)
		{
			MessageSettingBO message = new MessageSettingBO();
			message.Fetch(reader, textBased);

			return message;
		}


		#endregion

		#region Privates

		protected override void ApplySecurity()
		{
			base.ApplySecurity();

			// Every setting is viewable except the two IDs checked below, whatever the base rules
			// decided.
			mCanView = true;

            if (this.ID == 149 || this.ID == 148)
            {
                mCanView = false;
            }

		}


		


		#region  DataPortal Methods


		protected override void DataPortal_Fetch(object criteria)
		{
            Fetch(criteria);
		}

	

		private void Fetch(object criteria)
		{

			using (IDbConnection conn = CreateConnection())
			{

				conn.Open();

				try
				{
                    // An ID criteria is an int and is written into the SQL text; a name goes in as
                    // the @Name parameter.
                    StringBuilder cmdText = new StringBuilder("SELECT * FROM MessageSettings WHERE ");
                    bool byName = false;


                    // Any criteria that is not a DefaultCriteria is treated as the nested
                    // Criteria, so any other type fails on the cast below.
                    if (criteria is DefaultCriteria)
                    {
                        cmdText.AppendFormat("ID = {0}", ((DefaultCriteria)criteria).mID);
                    }
                    else
                    {
                        cmdText.Append("Name = @Name");
                        byName = true;
                    }

 					AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // A null name is sent as an empty string; the ID branch needs no parameters.
                    IDataParameter[] parameters = byName
                        ? new IDataParameter[] { helper.GetParameter("@Name", ((Criteria)criteria).mName ?? string.Empty) }
                        : new IDataParameter[0];
								
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, cmdText.ToString(), parameters)))
					{

						try
						{
							// Only the first matching row is used; with no match the object keeps
							// its current values and conditions.
							if(reader.Read())
							{
							
								this.Fetch(reader, true);
							}
						}
						finally
						{
							// Must close the reader
							reader.Close();
						}
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch (reader, textBased);
			// Runs after the base fetch has set the ID, since the condition lookup keys on this
			// object's ID.
			mConditions = MessageSettingConditionBOCollection.GetMessageSettingConditionBOCollection(this);
		}

		protected override void DoDataPortalUpdate(UpdateEventArgs args)
		{
			base.DoDataPortalUpdate (args);


            // Runs only on this path; MessageSettingBOList saves through ThisDoDataPortalUpdate,
            // which calls the base directly and leaves TriggerUpdate unchanged.
            this.TriggerUpdate = true;

		}


        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            MessageSettingBO item = (MessageSettingBO)base.GetServerObject(parentServerObject);

            item.TriggerUpdate = this.TriggerUpdate;

            return item;
        }

		/// <summary>
		/// Entry point for MessageSettingBOList.DataPortal_Update, so each item is saved with the
		/// list's shared args and transaction.
		/// </summary>
		internal protected void ThisDoDataPortalUpdate(UpdateEventArgs args)
		{
			base.DoDataPortalUpdate(args);
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//delete object
			helper.ExecuteNonQuery(args.Transaction, CommandType.StoredProcedure, "DeleteMessageSettingByPK", this.GetParametersCollection(BusinessBaseUpdateType.Delete));
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//save this new object
			object id = helper.ExecuteScalar(args.Transaction, CommandType.StoredProcedure, "InsertNewMessageSetting", this.GetParametersCollection(BusinessBaseUpdateType.Insert));


			// The procedure's scalar result becomes the stored ID; if it returns nothing, the ID
			// given at construction stays.
			if (id != null)
			{
				this.SetID((int)id);
			}
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//update existing object
			helper.ExecuteNonQuery(args.Transaction, CommandType.StoredProcedure, "UpdateMessageSettingByPK", this.GetParametersCollection(BusinessBaseUpdateType.Modify));
		}

		

		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{

		
            // Passes this object as parent so each condition is saved against this setting with
            // the same transaction args.
            this.mConditions.Update(this, args);
		}


        protected override IDataParameter[] GetParametersCollection(OblaVo.Bacchus.BusinessObjects.Common.BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {

                ArrayList list = new ArrayList(base.GetParametersCollection(updateType));

                list.Add(ConnectionFactory.GetParameter("@ICalendarEnabled", this.mMessageSetting.ICalendarEnabled, null, "Sql"));

                return (IDataParameter[])list.ToArray(typeof(IDataParameter));
            }
            else
            {
                return base.GetParametersCollection(updateType);
            }
        }


        /// <summary>
        /// Returns null; the update procedures here take their parameters from the
        /// BusinessBaseUpdateType overload.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(bool updating)
        {
            return null;
        }

        #endregion

        #endregion

        #region Nested Types

        [Serializable]
        class Criteria : CriteriaBase
        {
            public string mName = string.Empty;

            public Criteria(string name)
                : base(typeof(MessageSettingBO))
            {
                mName = name;
            }
        }

        #endregion

        protected override void ReFetch()
        {
            // Re-reads through the same SELECT path, using the criteria returned by NewCriteria.
            this.Fetch(NewCriteria());
        }
    }
}
