/*
 * Represents one recipient condition belonging to a message setting, created and loaded only
 * through MessageSettingConditionBOCollection. A loaded row also pulls in its recipient list, and
 * saves send the serialized root condition with its priority, its name and the parent setting ID.
 * GetServerObject finds the matching condition by ID in the parent MessageSettingBO's Conditions.
 */
using System;
using CSLA;
using CSLA.Data;
using System.Data;
using System.Collections;



using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	[Serializable()]
	public class MessageSettingConditionBO : MessageConditionBase
	{
	
		#region Constructors


		private MessageSettingConditionBO() : base()
		{
		}

        private MessageSettingConditionBO(int id) : base(id)
        {

        }

       

		#endregion

		#region Properties

		

	
		#endregion

		#region Methods		

        #region Factory Methods - Internal so use from collection only!!!

		internal static MessageSettingConditionBO NewMessageSettingConditionBO()
		{
			// A new condition gets its ID from Session2.NewID at creation.
			return new MessageSettingConditionBO(Session2.NewID);
		}

		internal static MessageSettingConditionBO GetMessageSettingConditionBO(SafeDataReader reader)
		{
			MessageSettingConditionBO message = new MessageSettingConditionBO();
			// Rows from the collection's stored procedure are read by ordinal.
			message.Fetch(reader, false);

			return message;
		}

		#endregion



        protected override IDataParameter[] GetParametersCollection(OblaVo.Bacchus.BusinessObjects.Common.BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {

                System.Collections.ArrayList list = new System.Collections.ArrayList();

				// @ID is sent only on modify; an insert sends none.
				if (updateType == BusinessBaseUpdateType.Modify)
				{
					list.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));

				}

                // ParentID ties the condition to its message setting row; -1 is the default given
                // for it, as for ID and priority.
                list.Add(ConnectionFactory.GetParameter("@MessageSettingID", this.ParentID, -1, "Sql"));
                // The root condition is cast to Condition and stored in serialized form by
                // ConditionUtils.
                list.Add(ConnectionFactory.GetParameter("@Condition",  ConditionUtils.SerializeCondition((OblaVo.Filters.Conditions.Condition)this.mMessageCondition.RootCondition ), null, "Sql"));
              
				list.Add(ConnectionFactory.GetParameter("@Priority", this.mMessageCondition.Priority, -1, "Sql"));
				list.Add(ConnectionFactory.GetParameter("@Name", this.mMessageCondition.Name, string.Empty, "Sql"));


                return (System.Data.IDataParameter[])list.ToArray(typeof(System.Data.IDataParameter));
            }
            else
            {
                return base.GetParametersCollection(updateType);
            }
        }

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // With no parent there is no collection to search, so null is returned.
            if (parentServerObject != null)
            {
                return (parentServerObject as MessageSettingBO).Conditions.ItemByID(this.ID);
            }
            else
            {
                return null;
            }
        }

        protected override RecipientBOList GetRecipientList()
        {
            // Created on first use, so a new condition starts with an empty recipient list.
            if (mRecipients == null)
            {
                mRecipients = MessageRecipientBOList.NewMessageRecipientBOList();
            }

            return mRecipients;
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);

            // Recipients are loaded after the base fetch, once this condition's own values are
            // set.
            mRecipients = MessageRecipientBOList.GetMessageRecipientBOList(this);
        }


        #endregion


        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {

            MessageSettingConditionBO toSetting = dbObj as MessageSettingConditionBO;

            if (toSetting != null)
            {
				// Pulls the condition from dbObj into this object as a new MessageSettingCondition
				// built from the other's.
				this.mMessageCondition = new MessageSettingCondition(toSetting.mMessageCondition);
            }
        }
	}
}
