/*
 * Represents a recipient of a message setting condition. It provides factories for new, copied and
 * loaded recipients, plus a client-side instance with no assigned ID. It uses MessageRecipient as
 * its database alias and builds its own ID-based criteria.
 */
using System;
using System.ComponentModel;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    /// <summary>
    /// Summary description for MessageRecipientBO.
    /// </summary>
    [Serializable()]
    public class MessageRecipientBO : RecipientBO
    {
        #region Factory Methods
        
        private MessageRecipientBO(){ }

        private MessageRecipientBO(int ID) : this()
        {
            SetID(ID);
        }

        public static MessageRecipientBO NewMessageRecipientBO()
        {
            return new MessageRecipientBO(Session2.NewID);
        }

        /// <summary>
        /// The copy first gets a new Session2 ID and then takes its values from source through
        /// CopyFrom.
        /// </summary>
        public static MessageRecipientBO NewMessageRecipientBOBasedOn(MessageRecipientBO source)
        {
            MessageRecipientBO target = NewMessageRecipientBO();
            target.CopyFrom(source);
            return target;           
        }


        /// <summary>
        /// MarkOld makes the loaded recipient count as existing and unchanged.
        /// </summary>
        internal static MessageRecipientBO GetMessageRecipientBO(SafeDataReader reader)
        {
            MessageRecipientBO protocolData = new MessageRecipientBO();
            protocolData.Fetch(reader, true);
            protocolData.MarkOld();
            return protocolData;
        }

        /// <summary>
        /// Unlike NewMessageRecipientBO, this sets no Session2 ID on the instance.
        /// </summary>
        [Browsable(false)]
        public static MessageRecipientBO NewClientSideBO()
        {
            return new MessageRecipientBO() ;
        }

        #endregion

        #region Common

        protected override string DBAlias
        {
            get
            {
                return "MessageRecipient";
            }
        }

        protected override string ParentIDParamName
        {
            get
            {
                return "@MessageSettingConditionID";
            }
        }

        /// <summary>
        /// The criteria carry this recipient's ID and its type.
        /// </summary>
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return new Criteria(base.ID);
        }

        /// <summary>
        /// Left empty, so refetching does nothing.
        /// </summary>
        protected override void ReFetch()
        {
        }

        #endregion

        #region Criteria
        [Serializable()]
        private class Criteria : DefaultCriteria
        {
            public Criteria(int ID) : base(ID, typeof(MessageRecipientBO)) { }
        }

        #endregion
    }
}
