/*
 * Adds electronic signature entries to a document being saved by comparing it with its persisted
 * server copy. Signature points are looked up in a ListDictionary by fixed names. For each active
 * point, the code walks one kind of child item: approval responses, copy-holder acknowledgements,
 * completed document actions, completed reviews, or reviewed review actions. Children are paired
 * with their old copies by ID through ItemByID, and a child with no old copy counts as new. A
 * signature is added to SignatureData when a child newly reached its signed state or, for most
 * kinds, when its signed data changed. Nothing happens unless both inputs are Document instances.
 */
using System;

using System.Collections.Specialized;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    public class DocumentSignatureBuilder : IModuleSignatureBuilder
    {
        /// <summary>
        /// These names are both the keys looked up in signaturePoints and the signature names
        /// passed to AddNewSignature, so they must match the configured signature point names
        /// exactly.
        /// </summary>
        const string CApprovalResponseSignatureName = "Document Respond";
        const string CAcknowledgeReceiptSignatureName = "Document Acknowledge";
        const string CActionCompletedSignatureName = "Document Action Closure";
        const string CReviewCompletedSignatureName = "Document Review Complete";
        const string CReviewActionCompletedSignatureName = "Document Review Action Complete";

        public void BuildSignatures(object saveObject, object serverState,
            ListDictionary signaturePoints)
        {
            // Both arguments must be Document instances; past this check, persistedDocument is
            // never null.
            if (!(saveObject is Document) || !(serverState is Document))
            {
                return;
            }

            Document document = saveObject as Document;
            Document persistedDocument = serverState as Document;
            
            // The as-casts yield null for a missing key. The approval and review points are
            // null-checked, but the acknowledge, action-completed and review-action points are
            // dereferenced directly, so the dictionary must contain them.
            SignaturePointInfo spiApprovalResponse = signaturePoints[CApprovalResponseSignatureName] as SignaturePointInfo;
            SignaturePointInfo spiAcknowledgeReceipt = signaturePoints[CAcknowledgeReceiptSignatureName] as SignaturePointInfo;
            SignaturePointInfo spiActionCompleted = signaturePoints[CActionCompletedSignatureName] as SignaturePointInfo;
            SignaturePointInfo spiReviewCompleted = signaturePoints[CReviewCompletedSignatureName] as SignaturePointInfo;
            SignaturePointInfo spiReviewActionCompleted = signaturePoints[CReviewActionCompletedSignatureName] as SignaturePointInfo;

            // Check if Approval response signature required
            if (spiApprovalResponse != null)
            {
                // Approval responses are examined only when the document's approval cycles
                // collection is loaded.
                if (spiApprovalResponse.IsActive && document.ApprovalCyclesCollectionLoaded)
                {
                    // Sign when Approval is responded
                    foreach (ApprovalCycle approvalCycle in document.ApprovalCyclesCollection)
                    {
                        // For a cycle that has no old copy, oldAppCycle is null, so every item in
                        // it is treated as new.
                        ApprovalCycle oldAppCycle = persistedDocument.ApprovalCyclesCollection.ItemByID(approvalCycle.ID) as ApprovalCycle;

                        foreach (ApprovalItem approvalItem in approvalCycle.ApprovalItemsCollection)
                        {
                            ApprovalItem oldAppItem = oldAppCycle != null ? oldAppCycle.ApprovalItemsCollection.ItemByID(approvalItem.ID) as ApprovalItem : null;

                            // A new item is signed if it has a response. An existing item is
                            // signed when it now has a response and either had none before or its
                            // date, response, responder or comment changed. For example, saving an
                            // unchanged responded item adds nothing, while editing its comment
                            // signs it again.
                            bool signRequired = false;
                            if (oldAppItem == null)
                            {
                                signRequired = approvalItem.HasResponded;
                            }
                            else if (approvalItem.HasResponded)
                            {
                                signRequired = !oldAppItem.HasResponded
                                    || approvalItem.ResponseDate != oldAppItem.ResponseDate
                                    || approvalItem.ResponseID != oldAppItem.ResponseID
                                    || approvalItem.RespondedByPersonID != oldAppItem.RespondedByPersonID
                                    || approvalItem.Comment != oldAppItem.Comment;
                            }

                            // The signature is keyed by the approval item ID; its description
                            // joins the item's friendly name with the document label from
                            // GetDocumentLabel.
                            if (signRequired)
                            {
                                // Add signature for Approval response
                                document.SignatureData.AddNewSignature(
                                    approvalItem.ID,
                                    CApprovalResponseSignatureName,
                                    FriendlyNameHelper.GetFriendlyName(document),
                                    string.Format("{0} - {1}", approvalItem.FriendlyName, GetDocumentLabel(document)),
                                    spiApprovalResponse.Meaning,
                                    (short)DocumentActionSubTypes.RespondedSignature
                                );
                            }
                        }
                    }
                }
            }

            // Only the change to acknowledged is signed, whether the holder is new or previously
            // unacknowledged; later edits to an already acknowledged holder add no signature.
            if (spiAcknowledgeReceipt.IsActive && document.CopyHoldersCollectionLoaded)
            {
                // Sign when Copyholder acknowledges
                foreach (CopyHolder copyHolder in document.CopyHoldersCollection)
                {
                    CopyHolder oldCopyHolder = persistedDocument.CopyHoldersCollection.ItemByID(copyHolder.ID) as CopyHolder;

                    if (copyHolder.HasAcknowledged)
                    {
                        if (oldCopyHolder == null || !oldCopyHolder.HasAcknowledged)
                        {
                            // Add signature for Copyholder Receipt
                            document.SignatureData.AddNewSignature(
                                copyHolder.ID,
                                CAcknowledgeReceiptSignatureName,
                                FriendlyNameHelper.GetFriendlyName(document),
                                string.Format("{0} - {1}", copyHolder.FriendlyName, GetDocumentLabel(document)),
                                spiAcknowledgeReceipt.Meaning,
                                (short)DocumentActionSubTypes.AcknowledgedSignature
                            );
                        }
                    }
                }
            }

            // Unlike the other kinds, actions are walked without checking whether their collection
            // is loaded.
            if (spiActionCompleted.IsActive)
            {
                // Sign when document action is completed
                foreach (DocumentAction action in document.DocumentActionsCollection)
                {
                    string actionFriendlyName = FriendlyNameHelper.GetFriendlyName(action);
                    DocumentAction oldAction = persistedDocument != null ? persistedDocument.DocumentActionsCollection.ItemByID(action.ID) as DocumentAction : null;

                    // A new action is signed if it is completed. An existing completed action is
                    // signed when it was not completed before or when its completed date, target
                    // date, owner, details or response changed.
                    bool signReq = false;
                    if (oldAction == null)
                    {
                        signReq = action.IsCompleted;
                    }
                    else if (action.IsCompleted)
                    {
                        signReq = !oldAction.IsCompleted
                            || action.CompletedDate != oldAction.CompletedDate
                            || action.TargetDateTime != oldAction.TargetDateTime
                            || action.OwnerPersonID != oldAction.OwnerPersonID
                            || action.Details != oldAction.Details
                            || action.Response != oldAction.Response;
                    }

                    // The action's friendly name is used for both descriptive arguments.
                    if (signReq)
                    {
                        // Add signature when Document Action is completed
                        document.SignatureData.AddNewSignature(
                              action.ID,
                              CActionCompletedSignatureName,
                              actionFriendlyName,
                              actionFriendlyName,
                              spiActionCompleted.Meaning,
                              (short)DocumentActionSubTypes.ActionCompletedSignature
                          );
                    }
                }
            }

            // The review point is null-checked here, and the review-action block below sits inside
            // this if. Review-action signatures are therefore considered only when this point
            // exists and is active and the reviews are loaded.
            if (spiReviewCompleted != null && spiReviewCompleted.IsActive && document.DocumentReviewsCollectionLoaded)
            {
                // Sign when document review is Completed
                foreach (DocumentReview documentReview in document.DocumentReviewsCollection)
                {
                    bool signReq = false;
                    string reviewDate = "";

                    // Since there is no UI(Tabbing out of the singleton control doesn't cause it to be bound to its BO)
                    // use the value from the parent document instead.
                    if (!string.IsNullOrEmpty(document.ReviewDate))
                    {
                        reviewDate = string.Format("{0}{1}", " - Review date:", document.ReviewDate);
                    }

                    // Builds the label "Revision " + the review's friendly name + the optional
                    // review-date suffix; with an empty ReviewDate the suffix is left off.
                    string documentReviewFriendlyName = string.Format("{0}{1}{2}", "Revision ", FriendlyNameHelper.GetFriendlyName(documentReview), reviewDate);

                    // A completed review is signed only when it has no old copy or its old copy
                    // was not completed; unlike actions, later edits to a completed review add no
                    // signature.
                    if (documentReview.IsCompleted)
                    {
                        DocumentReview oldDocumentReview = persistedDocument != null ? persistedDocument.DocumentReviewsCollection.ItemByID(documentReview.ID) as DocumentReview : null;
                        if ((oldDocumentReview != null && !oldDocumentReview.IsCompleted) || oldDocumentReview == null)
                        {
                            signReq = true;
                        }
                    }

                    if (signReq)
                    {
                        // Add signature when Document review is completed
                        document.SignatureData.AddNewSignature(
                              documentReview.ID,
                              CReviewCompletedSignatureName,
                              documentReviewFriendlyName,
                              documentReviewFriendlyName,
                              spiReviewCompleted.Meaning,
                              (short)DocumentActionSubTypes.ReviewCompletedSignature
                          );
                    }
                }

                // The Loaded check repeats the outer condition; only the review-action point's
                // IsActive adds a new requirement.
                if (spiReviewActionCompleted.IsActive && document.DocumentReviewsCollectionLoaded)
                {
                    // Sign when document Review action is completed
                    foreach (DocumentReview documentReview in document.DocumentReviewsCollection)
                    {
                        foreach (DocumentReviewAction reviewAction in documentReview.DocumentReviewActionsCollection)
                        
                        {
                            bool signReq = false;
                            string reviewDate = "";

                            // Since there is no UI(Tabbing out of the singleton control doesn't cause it to be bound to its BO)
                            // use the value from the parent document instead.
                            if (!string.IsNullOrEmpty(document.ReviewDate))
                            {
                                reviewDate = string.Format("{0}{1}", " - Review date:", document.ReviewDate);
                            }

                            // The label is built from the parent review, so every action under the
                            // same review gets the same description.
                            string documentReviewFriendlyName = string.Format("{0}{1}{2}", "Revision ", FriendlyNameHelper.GetFriendlyName(documentReview), reviewDate);

                            if (reviewAction.IsReviewed)
                            {
                                DocumentReview oldDocumentReview = persistedDocument != null ? persistedDocument.DocumentReviewsCollection.ItemByID(documentReview.ID) as DocumentReview : null;
                                // If there is no old review, or its action collection is null, the
                                // null-conditional chain yields null and the action is treated as
                                // new.
                                DocumentReviewAction oldReviewAction = oldDocumentReview?.DocumentReviewActionsCollection?.ItemByID(reviewAction.ID) as DocumentReviewAction;

                                // A reviewed action is signed when it is new, or when it was not
                                // reviewed before, or when its required action, target date,
                                // reviewed date, outcome, comment or reviewer changed.
                                if (oldReviewAction == null)
                                {
                                    signReq = true;
                                }
                                else if (!oldReviewAction.IsReviewed || oldReviewAction.ActionRequired != reviewAction.ActionRequired || oldReviewAction.TargetDate != reviewAction.TargetDate
                                    || oldReviewAction.ReviewedDate != reviewAction.ReviewedDate || oldReviewAction.IndividualOutcomeID != reviewAction.IndividualOutcomeID
                                    || oldReviewAction.Comment != reviewAction.Comment || oldReviewAction.ReviewerPersonID != reviewAction.ReviewerPersonID)
                                {

                                    signReq = true;

                                }

                            }

                            // The signature is keyed by the review action ID, although its text
                            // names the parent review.
                            if (signReq)
                            {
                                // Add signature when Document review action is completed
                                document.SignatureData.AddNewSignature(
                                      reviewAction.ID,
                                      CReviewActionCompletedSignatureName,
                                      documentReviewFriendlyName,
                                      documentReviewFriendlyName,
                                      spiReviewActionCompleted.Meaning,
                                      (short)DocumentActionSubTypes.ReviewActionCompletedSignature
                                  );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces "Number - Rev: RevisionReference - Title"; for example, number "D-7", revision
        /// "B" and title "Policy" give "D-7 - Rev: B - Policy".
        /// </summary>
        private string GetDocumentLabel(Document document)
        {
            // this will be the label in the Audit Trail UI
            return string.Format("{0} - Rev: {1} - {2}", document.Number, document.RevisionReference, document.Title);
        }
    }
}
