/*
 * Represents one named, prioritized condition attached to an escalation point, together with its
 * escalation-point recipients. Factory methods either create a new instance with a fresh Session2
 * ID or load one from a data reader, and loading also pulls the recipient collection for the
 * loaded ID. Save parameters are built here with the parent escalation point's ID included. The
 * recipient list is created lazily when none was loaded.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlTypes;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// Summary description for MessageCondition.
	/// </summary>
	[Serializable()]
    public class EscalationPointCondition : MessageConditionBase
	{
        #region Factory Methods

        private EscalationPointCondition() { }

        private EscalationPointCondition(int id) : base (id) { }

        internal static EscalationPointCondition NewEscalationPointMessageCondition()
        {
            return new EscalationPointCondition(Session2.NewID);
        }

        /// <summary>
        /// Uses the parameterless constructor because Fetch sets the ID from the row; textBased is
        /// passed as false.
        /// </summary>
        internal static EscalationPointCondition GetEscalationPointMessageCondition(SafeDataReader reader)
        {
            EscalationPointCondition messageCondition = new EscalationPointCondition();
            messageCondition.Fetch(reader,false);
            return messageCondition;
        }

        #endregion

        #region Overrides

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Insert || updateType == BusinessBaseUpdateType.Modify)
            {             
                ArrayList al = new ArrayList();
                if(updateType == BusinessBaseUpdateType.Modify)
                    al.Add(ConnectionFactory.GetParameter("@ID" , ID));

                al.Add(ConnectionFactory.GetParameter("@EscalationPointID" , ParentID));
                // The condition tree is stored in its serialized form, not as an object.
                al.Add(ConnectionFactory.GetParameter("@Condition" , ConditionUtils.SerializeCondition(mMessageCondition.RootCondition)));
                al.Add(ConnectionFactory.GetParameter("@Priority" , mMessageCondition.Priority));
                al.Add(ConnectionFactory.GetParameter("@Name" , mMessageCondition.Name));

                IDataParameter[] parameters = (IDataParameter[])al.ToArray(typeof(IDataParameter));
                return parameters;
            }
            return base.GetParametersCollection (updateType);
        }

        /// <summary>
        /// Looks this condition up by ID in the parent escalation point's Conditions; with no
        /// parent the result is null.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return (parentServerObject as EscalationPoint).Conditions.ItemByID(ID);
            }

            return null;
        }

        /// <summary>
        /// Creates an empty collection on first access when Fetch has not supplied one, so the
        /// returned list is never null.
        /// </summary>
        protected override RecipientBOList GetRecipientList()
        {
            if (mRecipients == null)
                mRecipients = EscalationPointRecipientsCollection.NewEscalationPointRecipientsCollection();
            return mRecipients;
        }

        /// <summary>
        /// The base fetch must run first because it sets the ID that the recipient lookup uses as
        /// its parent key.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            base.Fetch(reader, textBased);
            mRecipients = EscalationPointRecipientsCollection.GetEscalationPointRecipientsCollection(this);
        }

        #endregion
    }
}
