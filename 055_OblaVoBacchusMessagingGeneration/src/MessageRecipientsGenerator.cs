/*
 * Resolves a message's recipients by storing the setting and the evaluated condition and then
 * running the base class pipeline. That pipeline calls the ResolveRecipients override, which
 * passes the trigger ID, the stored condition and the data states to the resolver.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Generation
{
    public class MessageRecipientsGenerator : RecipientsGenerator
    {
        private MessageRecipientsResolver mResolver;
        private MessageSetting mMessageSetting = null;
        private MessageSettingCondition mEvaluatedCondition = null;

        public MessageRecipientsGenerator(MessageRecipientsResolver resolver)
            : base()
        {
            mResolver = resolver;        
        }

        protected MessageRecipientsResolver Resolver
        {
            get
            {
                return mResolver;
            }
        }

        /// <summary>
        /// Reads mEvaluatedCondition, so it only gets the intended condition when reached through
        /// the public ResolveRecipients, which sets that field first.
        /// </summary>
        protected override ResolvedMessageRecipientsList ResolveRecipients(object contextState, object newState, object oldState, IMessageTriggerResult triggerResult)
        {
            return Resolver.Resolve(triggerResult.ID, mEvaluatedCondition, oldState, newState, contextState);
        }

        public void ResolveRecipients(MessageSetting setting, 
            MessageSettingCondition evaluatedCondition, IMessageTriggerResult triggerResult, Message message)
        {
            mMessageSetting = setting;
            mEvaluatedCondition = evaluatedCondition;

            this.DoResolveRecipients(triggerResult, message);
        }


    }
}
