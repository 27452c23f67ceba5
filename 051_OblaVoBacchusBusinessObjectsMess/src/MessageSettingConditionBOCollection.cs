/*
 * Holds the conditions of one message setting, loaded by parent ID through the
 * SelectMessageSettingConditionByMessageSettingID procedure, with each row becoming a condition
 * through its reader factory. AllowEdit and AllowNew are off, so new items come through
 * AddNewMessageCondition, which creates a condition with a fresh ID and adds it.
 */
using System;
using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	[Serializable()]
	public class MessageSettingConditionBOCollection : MessageConditionBaseCollection
	{


		#region Private Constructors

		private MessageSettingConditionBOCollection() : base()
		{
			this.AllowEdit = false;
			this.AllowNew = false;
		}

        #endregion

		#region Methods

		public void Add(MessageSettingConditionBO item)
		{
			AddItem(item);
		}

        public override MessageConditionBase AddNewMessageCondition()
        {
            MessageSettingConditionBO condition = MessageSettingConditionBO.NewMessageSettingConditionBO();

			this.Add(condition);

			return condition;
        }

		public void Remove(MessageSettingConditionBO item)
		{
			RemoveItem(item);
		}

        /// <summary>
        /// Typed access by position; an item of another type yields null.
        /// </summary>
        protected override MessageConditionBase GetMessageCondition(int index)
        {
            return List[index] as MessageSettingConditionBO;
        }


		internal static MessageSettingConditionBOCollection NewMessageSettingConditionBOCollection()
		{
			return new MessageSettingConditionBOCollection();
		}

		
		internal static MessageSettingConditionBOCollection GetMessageSettingConditionBOCollection(MessageSettingBO parent)
		{
			// Keyed on the parent's ID; MessageSettingBO.Fetch calls this after the ID is set.
			return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MessageSettingConditionBOCollection))) as MessageSettingConditionBOCollection;
		}
      

		#endregion

        protected override BacchusBusinessBase2 PopulateChildObject(CSLA.Data.SafeDataReader reader)
        {
            return MessageSettingConditionBO.GetMessageSettingConditionBO(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectMessageSettingConditionByMessageSettingID";
            }
        }
	}
}
