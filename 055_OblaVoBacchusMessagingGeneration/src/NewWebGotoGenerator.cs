/*
 * Maps a message trigger result to a relative web path, but only for document triggers. The
 * trigger's module is checked first, then its name is matched against a fixed list, and the record
 * ID is appended when the base data carries one. Every other case yields null, so callers must
 * treat null as no link.
 */
using System;

using OblaVo.Bacchus.Messaging.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.Messaging.Generation
{
    /// <summary>
    /// A static class for generating new web GoTo addresses for messages.
    /// </summary>
    public class NewWebGotoGenerator
    {
        /// <summary>
        /// Blocks instances, so the class is used only through its static method.
        /// </summary>
        private NewWebGotoGenerator() { }

        /// <summary>
        /// Generates a web goto for a message based on the message's trigger result.
        /// </summary>
        /// <param name="mtr">The <see cref="IMessageTriggerResult"/> to generate the web goto for.</param>
        /// <returns>A web goto path string.</returns>
        public static string GenerateWebGotoPath(IMessageTriggerResult mtr)
        {
            // With no trigger ID there is no module or name to check, so no path is made.
            if (mtr.ID == null)
            {
                return null;
            }

            // AssocModule is cast to ModuleKey, and only the Documents value leads to a path.
            ModuleKey modKey = (ModuleKey) mtr.ID.AssocModule;

            if (modKey == ModuleKey.Documents)
            {
                return GenerateDocumentPath(mtr);

            } else

            {
                return null;
            }
        }

        private static string GenerateDocumentPath(IMessageTriggerResult mtr)
        {
            // Names are matched exactly and with case, so a trigger missing from this list, or
            // spelt differently, gets no link even in the Documents module.
            switch (mtr.ID.Name)
            {
                case "DocumentCreated":
                case "DraftDocumentCreated":
                case "DocumentDeleted":
                case "NotifyDraftApprovers":
                case "DraftApproverRejected":
                case "AllDraftApproversResponded":
                case "NewActiveRevisionAvailable":
                case "NotifyCopyHolders":
                case "AllCopyHoldersHaveAcknowledged":
                case "DocumentDeactivated":
                case "DocumentReinstated":
                case "DocumentRevisionDeleted":
                case "DocumentReviewPerformed":
                case "ChangeRequestRaised":
                case "ChangeRequestResponse":
                case "ChangeRequestImplemented":
                case "ChangeRequestDeleted":
                case "DocumentApproverRemoved":
                case "DocumentActionAdded":
                case "DocumentActionDeleted":
                case "DocumentReviewActionAdded":
                case "DocumentReviewActionCompleted":
                case "DocumentActionOwnerChanged":
                case "DocumentActionTargetDateSet":
                case "DocumentActionCompleted":
                case "DocumentActionReopened":
                case "AllDraftApprovedDocumentActionsCompleted":
                case "DocumentAwaitingActionCompletion":
                case "NotificationOnly":

                    // BaseData that is null, or that does not implement IBacchusBusinessBase,
                    // gives the bare documents path instead of a record path.
                    IBacchusBusinessBase bbb = mtr.BaseData as IBacchusBusinessBase;

                    if (bbb == null)
                    {
                        return "documents";

                    } else {

                        // For example, a document with ID 42 gives documents/42.
                        return String.Format("documents/{0}", bbb.ID);
                    }

                   
                default: 
                    return null;
            }
        }

    }
}
