/*
 * Converts a business-layer Document into the DocumentContract that the REST service returns. The
 * public method copies scalar fields directly and hands each child collection to a private helper.
 * Each helper builds a new array in collection order, so an empty collection gives an empty array.
 * Approval data is added only for active documents. Attachments depend on a permission check:
 * denied callers get an empty array, and allowed callers get attachment contracts built from the
 * document or fetched by revision.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Common;
using LorbeLiaRestService.CoreServices.DataContracts.Documents;
using LorbeLiaRestService.CoreServices.Helpers;
using OblaVo.Bacchus.Security.Common;
using LorbeLiaRestService.CoreServices.DataContracts.Common;

namespace LorbeLiaRestService.Documents.DataContractHelpers.Documents
{
	public static class DocumentContractHelper
	{
        public static DocumentContract GetDocumentContractFromObject(Document document)
        {
            // Status names are positional: the numeric StatusID minus one indexes this array, so 1
            // gives "Draft" and 5 gives "DraftApproved". Any value outside 1 to 5 throws
            // IndexOutOfRangeException before the contract is returned.
            var status = new[] {"Draft", "Active", "Inactive", "Obsolete", "DraftApproved"};
            // RevisionID is taken from document.ID here, and the attachment lookup further down
            // reads it back from the contract, so this initializer has to run first.
            var documentContract = new DocumentContract
            {
                DocumentID = document.DocumentID,
                RevisionID = document.ID,
                RevisionNumber = document.RevisionReference,
                DocumentNumber = document.Number,
                DocumentStatus = status[(int)document.StatusID - 1],
                Owner = document.OwnerPersonName,
                Keywords = document.Keywords,                
                Title = document.Title,
                ReviewDate = document.ReviewDateTime,
                Author= document.AuthorPersonName,
                CopyHolders = GetCopyHolders(document.CopyHoldersCollection),
                Reviews = GetReviews(document.DocumentReviewsCollection),
            };

            // Only active documents expose their last approval cycle; for any other status
            // LastApprovalCycle keeps its default value.
            if (document.StatusID == DocumentStatus.Active)
            {
                var latestCycle = document.ApprovalCyclesCollection.GetLastCycle();
                // GetLastCycle may return null, in which case LastApprovalCycle is left unset
                // rather than filled with an empty cycle.
                if (latestCycle != null)
                {
                    documentContract.LastApprovalCycle = GetApprovalCycle(latestCycle);
                }
            }

            // RelatedItems is always assigned, but only its department list is filled.
            documentContract.RelatedItems = new DocumentRelatedItemsContract()
            {
                RelatedDepartments = GetRelatedDepartments(document.DocumentRelatedDepartmentsCollection),                
            };

            // Callers without the DocumentList permission still receive the document metadata, but
            // with an empty attachments array rather than null.
            if (SecurityHelper.IsAllowed(document, SecurableCommandID.DocumentList))
            {

                if (document.HasAttachedFiles)
                {
                    var attachments = new List<AttachmentContract>();

                    // If any item is marked as an index, only index items are returned and the
                    // rest are skipped; otherwise every attachment item is included.
                    if (document.DocumentAttachment.AttachmentItems.HasIndex)
                    {
                        foreach (DocumentAttachmentItem item in document.DocumentAttachment.AttachmentItems)
                        {
                            if(item.IsIndex)
                                attachments.Add(AttachmentContractHelper.GetAttachmentContractFromObject(item));
                        }
                    }

                    else
                    {
                        foreach (DocumentAttachmentItem item in document.DocumentAttachment.AttachmentItems)
                        {
                            attachments.Add(AttachmentContractHelper.GetAttachmentContractFromObject(item));
                        }
                    }

                    documentContract.Attachments = attachments.ToArray();
                }
                else
                {
                    // When the object reports no attached files, attachments are looked up by the
                    // revision ID set in the initializer above.
                    AttachmentContract[] atts = AttachmentContractHelper.GetAttachmentsForDocument(documentContract.RevisionID);

                    documentContract.Attachments = atts;
                }
            }          

            else
            {
                documentContract.Attachments = new AttachmentContract[0];
            }

            return documentContract;
        }

        /// <summary>
        /// Copies only each department's FriendlyName into DepartmentDescription; the other
        /// department contract fields stay unset.
        /// </summary>
        private static DepartmentContract[] GetRelatedDepartments(DocumentRelatedDepartmentsCollection relatedDepartmentsCollection)
        {
            var departments = new List<DepartmentContract>();

            foreach (DocumentRelatedDepartment relatedDepartment in relatedDepartmentsCollection)
            {
                var department = new DepartmentContract()
                {
                    DepartmentDescription = relatedDepartment.FriendlyName
                };

                departments.Add(department);
            }

            return departments.ToArray();
        }

        /// <summary>
        /// An approval cycle is a period of time when an approval is required.
        /// </summary>
        private static ApprovalCycleContract GetApprovalCycle(OblaVo.Bacchus.BusinessObjects.Documents.ApprovalCycle approvalCycle)
        {
            // Submitter is filled from the person who initiated the cycle.
            var result = new ApprovalCycleContract
            {
                ReasonForSubmission = approvalCycle.ReasonForSubmission,
                RevisionReference = approvalCycle.RevisionReference,
                Submitter = approvalCycle.InitiatorPersonName
            };

            var approvers = new List<DocumentApproverContract>();

            // Builds one approver contract per approval item, in collection order, pairing who was
            // notified and when with who responded and when.
            foreach (ApprovalItem ai in approvalCycle.ApprovalItemsCollection)
            {
                var approver = new DocumentApproverContract
                {
                    NotifiedPerson = ai.NotifiedPersonName,
                    RespondedPerson = ai.RespondedByPersonName,
                    ResponseDate = ai.ResponseDateTime,
                    NotifiedDate = ai.NotifyDateTime
                };

                approvers.Add(approver);
            }

            result.Approvers = approvers.ToArray();

            return result;
        }

        private static DocumentReviewContract[] GetReviews(OblaVo.Bacchus.BusinessObjects.Documents.DocumentReviewsCollection revisions)
        {
            var reviews = new List<DocumentReviewContract>();

            foreach (DocumentReview rev in revisions)
            {
                // RevisionID here receives the review's revision reference, the same kind of value
                // the document contract holds in RevisionNumber, not the ID used as its
                // RevisionID.
                var documentReviewContract = new DocumentReviewContract
                {
                    RevisionID = rev.RevisionReference,
                    ReviewedOn = rev.ReviewedDateTime,
                    PerformedBy = rev.ReviewedByPersonName,
                    Comment = rev.Comment,
                    Outcome = rev.OutcomeName
                };

                reviews.Add(documentReviewContract);
            }

            return reviews.ToArray();
        }

        private static DocumentCopyHolderContract[] GetCopyHolders(CopyHoldersCollection copyHolders)
        {
            var copyHolderList = new List<DocumentCopyHolderContract>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.CopyHolder copyHolder in copyHolders)
            {
                // Number is the copy number, DistributionDate is when the holder was notified, and
                // AcknowledgedDate is when they acknowledged.
                var documentCopyHolder = new DocumentCopyHolderContract
                {
                    Number = copyHolder.CopyNumber,
                    FullName = copyHolder.PersonName,
                    DepartmentOrganisation = copyHolder.PersonDepartmentOrganisation,
                    Comment = copyHolder.Comment,
                    DistributionDate = copyHolder.NotifiedDateTime,
                    AcknowledgedDate = copyHolder.AcknowledgedDateTime
                };
                copyHolderList.Add(documentCopyHolder);
            }

            return copyHolderList.ToArray();
        }
    }
}
