/*
 * Lists the recipients of one escalation point condition. The list is obtained from Session2 using
 * the parent's ID. Its Fetch runs four recipient queries (inline, person, unexpanded group,
 * dynamic) one after another on a single open connection, and PopulateChildObject turns each row
 * into a loaded recipient. New items get a fresh Session2 ID whether they come from
 * AddNewEscalationPointRecipient or from CreateNewItem.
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
    /// Summary description for EscalationPointRecipientsCollection.
    /// </summary>
    [Serializable()]
    public class EscalationPointRecipientsCollection : RecipientBOList
    {
        #region Collection Accessors

        /// <summary>
        /// Hides the base indexer with a typed one; an item of another type yields null.
        /// </summary>
        public new EscalationPointRecipient this[int index]
        {
            get
            {
                return this.List[index] as EscalationPointRecipient;
            }
        }

        /// <summary>
        /// Adds a recipient with a new Session2 ID to the list and returns it.
        /// </summary>
        public EscalationPointRecipient AddNewEscalationPointRecipient()
        {
            EscalationPointRecipient item = EscalationPointRecipient.NewEscalationPointRecipient();
            this.Add(item);

            return item;
        }

        #endregion

        #region Factory Methods

        private EscalationPointRecipientsCollection() { }


        internal static EscalationPointRecipientsCollection NewEscalationPointRecipientsCollection()
        {
            return new EscalationPointRecipientsCollection();
        }

        /// <summary>
        /// The direct cast throws if the session returns a list of another type.
        /// </summary>
        internal static EscalationPointRecipientsCollection GetEscalationPointRecipientsCollection(ISupportRecipients parent)
        {
            return (EscalationPointRecipientsCollection)Session2.Instance().GetList(new DefaultCriteria(parent.ID,
                typeof(EscalationPointRecipientsCollection)));
        }

        #endregion

        #region Overrides

        /// <summary>
        /// One connection serves all four queries. The finally block closes it even when a query
        /// throws, and the using block then disposes it.
        /// </summary>
        protected override void Fetch(int parentID)
        {

            using (IDbConnection conn = base.CreateConnection())
            {
                conn.Open();

                try
                {
                    // Parameters shared by the first two queries: the condition ID is parentID,
                    // the escalation point and escalated record IDs are -1, and both shelf-life
                    // values are 0.
                    IDataParameter[] parentParams = new IDataParameter[]{ConnectionFactory.GetParameter("EscalationPointConditionID", parentID, -1, "Sql"),
			 ConnectionFactory.GetParameter("@EscalationPointID", -1, -1, "Sql"),
			 ConnectionFactory.GetParameter("@EscalatedRecordID", -1, -1, "Sql") , 
             ConnectionFactory.GetParameter("@ShelfLife", 0, -1, "Sql"),
             ConnectionFactory.GetParameter("@ShelfLifeEnabled", 0, -1, "Sql")};
                    // The helper is created for the collection's Provider and reused for all four
                    // queries.
                    AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);


                    InternalFetch(parentID,
                        conn,
                        helper,
                        "SelectInLineEscalationPointRecipientsByEscalationPointConditionID",
                        parentParams);


                    InternalFetch(parentID,
                        conn,
                        helper,
                        "SelectPersonEscalationPointRecipientsByEscalationPointConditionID",
                        parentParams);

                    // The last two queries receive only parentID, without parentParams.
                    InternalFetch(parentID,
                        conn,
                        helper,
                        "SelectUnExpandedGroupEscalationPointRecipientByEscalationPointConditionID");

                    InternalFetch(parentID,
                        conn,
                        helper,
                        "SelectDynamicEscalationPointRecipientsByEscalationPointConditionID");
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
            return EscalationPointRecipient.GetEscalationPointRecipient(reader);
        }

        /// <summary>
        /// Items created through the base also get a new Session2 ID.
        /// </summary>
        protected override RecipientBO CreateNewItem()
        {
            return EscalationPointRecipient.NewEscalationPointRecipient();
        }

        #endregion
    }
}
