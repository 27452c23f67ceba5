/*
 * Defines the recipient pipeline shared by subclasses. DoResolveRecipients extracts old, new and
 * context data states from a trigger result and hands them to the abstract ResolveRecipients. It
 * then consolidates the returned list and writes reply-to, To, CC and BCC onto the message.
 * Subclasses supply the resolution and may override how the states are extracted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.Messaging.ServerInterface;

namespace OblaVo.Bacchus.Messaging.Generation
{
    public abstract class RecipientsGenerator
    {
        protected abstract ResolvedMessageRecipientsList ResolveRecipients(object contextState, 
            object newState, object oldState, IMessageTriggerResult triggerResult);

        /// <summary>
        /// Extended trigger results supply all three states directly. Otherwise Data is the context
        /// and a list in BaseData is read as a history: [a, b, c] gives old a and new c, [a] gives
        /// only new a, and an empty list leaves both null. A BaseData that is not a list becomes
        /// the new state.
        /// </summary>
        protected virtual void GetDataStates(IMessageTriggerResult triggerResult, out object oldState, out object newState, out object contextState)
        {
            oldState = newState = null;

            var extendedResult = triggerResult as IMessageTriggerResult2;
            if (extendedResult != null)
            {
                oldState = extendedResult.RecipientSourceOld;
                newState = extendedResult.RecipientSourceNew;
                contextState = extendedResult.RecipientSourceTriggerContext;
            }
            else
            {
                contextState = triggerResult.Data;

                if (triggerResult.BaseData is IList)
                {
                    var dataList = (IList)triggerResult.BaseData;
                    if (dataList.Count <= 0)
                        return;

                    newState = dataList[dataList.Count - 1];
                    if (dataList.Count > 1)
                        oldState = dataList[0];
                }
                else
                    newState = triggerResult.BaseData;
            }
        }

        protected void DoResolveRecipients(IMessageTriggerResult triggerResult, Message message)
        {
            object oldState;
            object newState;
            object contextState;

            this.GetDataStates(triggerResult, out oldState, out newState, out contextState);
            var resolvedRecipients = ResolveRecipients(contextState, newState, oldState, triggerResult);

            // Consolidation happens before the lists are turned into address strings, so the
            // message gets the consolidated recipients.
            resolvedRecipients.Consolidate();

            this.ApplyRecipientsToMessage(resolvedRecipients, message);
        }

        public void ApplyRecipientsToMessage(ResolvedMessageRecipientsList recipients, Message message)
        {
            message.ReplyTo = recipients.ReplyTo;
            message.To = recipients.ListToEmailString(RecipientNotifyType.To);
            message.CC = recipients.ListToEmailString(RecipientNotifyType.CC);
            message.BCC = recipients.ListToEmailString(RecipientNotifyType.BCC);
        }
    }
}
