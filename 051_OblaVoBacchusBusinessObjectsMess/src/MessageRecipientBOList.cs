/*
 * Lists the recipients of one message setting condition. Unlike the escalation point recipient
 * list, it fetches itself directly on a new instance instead of going through Session2. It runs
 * four recipient queries (inline, person, unexpanded group, dynamic) in turn on a single
 * connection, passing only the parent's ID. Rows become loaded MessageRecipientBO objects, and new
 * items get fresh Session2 IDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    /// <summary>
    /// Summary description for MessageRecipientsCollection.
    /// </summary>
    [Serializable()]
    public class MessageRecipientBOList : RecipientBOList
    {
        #region Collection Accessors

        /// <summary>
        /// Typed indexer that hides the base one; an item of another type yields null.
        /// </summary>
        public new MessageRecipientBO this[int index]
        {
            get
            {
                return this.List[index] as MessageRecipientBO;
            }
        }

        /// <summary>
        /// Adds a recipient with a new Session2 ID to the list and returns it.
        /// </summary>
        public MessageRecipientBO AddNewMessageRecipientBO()
        {
            MessageRecipientBO item = MessageRecipientBO.NewMessageRecipientBO();
            this.Add(item);

            return item;
        }

        #endregion

        #region Factory Methods

        private MessageRecipientBOList () { }


        internal static MessageRecipientBOList NewMessageRecipientBOList()
        {
            return new MessageRecipientBOList();
        }

        /// <summary>
        /// Fetch runs here, so the returned list already holds the parent's recipients from all
        /// four queries.
        /// </summary>
        internal static MessageRecipientBOList GetMessageRecipientBOList(ISupportRecipients parent)
        {
            MessageRecipientBOList instance = new MessageRecipientBOList();
            instance.Fetch(parent);
            return instance;
        }

        #endregion

 
        #region Overrides
        /// <summary>
        /// Overridden with an empty body, so a data portal create adds nothing to the list.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
        }

        /// <summary>
        /// One open connection and one helper serve all four queries. The finally block closes the
        /// connection even if a query throws.
        /// </summary>
        private void Fetch(ISupportRecipients parent)
        {
            using (IDbConnection conn = base.CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                        InternalFetch(parent.ID,
                        conn,
                        helper,
                        "SelectInlineMessageRecipientsByMessageSettingConditionID");

                        InternalFetch(parent.ID,
                            conn,
                            helper,
                            "SelectPersonMessageRecipientsByMessageSettingConditionID");

                        InternalFetch(parent.ID,
                            conn,
                            helper,
                            "SelectUnExpandedGroupMessageRecipientByMessageSettingConditionID");

                        InternalFetch(parent.ID,
                            conn,
                            helper,
                            "SelectDynamicMessageRecipientsByMessageSettingConditionID");

                }
                finally
                {
                    conn.Close();
                }
            }
        }


        /// <summary>
        /// Each row becomes a recipient that is marked as already existing.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
           return MessageRecipientBO.GetMessageRecipientBO(reader);
        }

        /// <summary>
        /// Items created through the base also get a new Session2 ID.
        /// </summary>
        protected override RecipientBO CreateNewItem()
        {
            return MessageRecipientBO.NewMessageRecipientBO();
        }

        #endregion

        #region Criteria
        /// <summary>
        /// Private criteria that pair an integer ID with this list's type.
        /// </summary>
        [Serializable()]
        private class Criteria : DefaultCriteria
        {
            public Criteria(int moduleID) : base(moduleID,
                typeof(MessageRecipientBOList)) { }
        }
        #endregion
	}
}
