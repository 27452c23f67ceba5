/*
 * Represents one recipient of an escalation point condition. It specializes RecipientBO only in
 * how instances are created and in the name of its parent ID parameter.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    /// <summary>
    /// Summary description for EscalationPointRecipient.
    /// </summary>
    [Serializable()]
    public class EscalationPointRecipient : RecipientBO
    {
        #region Factory Methods

        private EscalationPointRecipient() { }

        private EscalationPointRecipient(int ID) : this ()
        {
            SetID(ID);
        }

        public static EscalationPointRecipient NewEscalationPointRecipient()
        {
            return new EscalationPointRecipient(Session2.NewID);
        }

        /// <summary>
        /// Unlike NewEscalationPointRecipient, this does not assign Session2.NewID before CopyFrom
        /// runs, so the ID is whatever copying leaves.
        /// </summary>
        public static EscalationPointRecipient NewEscalationPointRecipientBasedOn(RecipientBO source)
        {
            EscalationPointRecipient target = new EscalationPointRecipient();
            target.CopyFrom(source);
            return target;
        }

        /// <summary>
        /// Calling MarkOld after Fetch makes the loaded recipient count as existing and unchanged,
        /// so a later save updates it rather than inserting it.
        /// </summary>
        internal static EscalationPointRecipient GetEscalationPointRecipient(SafeDataReader reader)
        {
            EscalationPointRecipient protocolData = new EscalationPointRecipient();
            protocolData.Fetch(reader, true);
            protocolData.MarkOld();
            return protocolData;
        }

        #endregion

        #region Common

        /// <summary>
        /// Names the parent key after the escalation point condition; MessageRecipientBO uses the
        /// message setting condition instead.
        /// </summary>
        protected override string ParentIDParamName
        {
            get
            {
                return "@EscalationPointConditionID";
            }
        }

        #endregion
    }
}
