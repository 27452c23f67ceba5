/*
 * Abstract collection of message conditions that turns off editing and adding through the base
 * class's settings. Each subclass supplies typed access by index and its own creation of new
 * conditions, which it adds itself.
 */
using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for MessageConditionsCollection.
	/// </summary>
	[Serializable()]
    public abstract class MessageConditionBaseCollection : BacchusBusinessCollectionBase2
    {
        #region Factory Methods

        protected MessageConditionBaseCollection()
        {
            AllowEdit = false;
            AllowNew = false;
        }

        /// <summary>
        /// The indexer below delegates here, so each subclass decides how an item is cast.
        /// </summary>
        protected abstract MessageConditionBase GetMessageCondition(int index);

        public MessageConditionBase this[int index]
        {
            get
            {
                return GetMessageCondition(index);
            }
        }

        public void Add(MessageConditionBase item)
        {
            AddItem(item);
        }

        /// <summary>
        /// Subclasses create a condition of their own type, add it to the list and return it.
        /// </summary>
        public abstract MessageConditionBase AddNewMessageCondition();

        public void Remove(MessageConditionBase item)
        {
            RemoveItem(item);
        }

        #endregion
	}
}
