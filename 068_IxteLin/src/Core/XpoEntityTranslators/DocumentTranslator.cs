/*
 * Flattens a Revision business object and its parent Document into a Document data contract.
 * Scalar fields are copied one by one, and each child collection becomes an array by handing every
 * element to the matching translator. Collections that only need identity, related documents and
 * revisions, are reduced to ID arrays. Approvers and approval notes come only from the last
 * approval cycle, and the attachment is added only when the revision reports one. Reading the
 * collection properties lets XPO load them on demand through the object's session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity;
using IxteLin.Core.XpoEntity.Documents;
using Document = IxteLin.Contracts.Data.Document;
using DocumentAction = IxteLin.Contracts.Data.DocumentAction;
using ChangeRequest = IxteLin.Contracts.Data.ChangeRequest;
using CopyHolder = IxteLin.Contracts.Data.CopyHolder;
using NotifiedOnly = IxteLin.Contracts.Data.NotifiedOnly;
using DocumentReview = IxteLin.Contracts.Data.DocumentReview;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentTranslator
    {
        /// <summary>
        /// Returns a new contract for the given revision. boDocument and its Document must not be
        /// null, since their members are read without checks.
        /// </summary>
        internal static Document ObjectToContract(Revision boDocument)
        {
            Document contract = new Document();

            contract.ActiveDateTime = boDocument.ActiveDateTime;
            contract.ApproverNotesCount = boDocument.ApproverNotesCount;
            contract.ApproversCount = boDocument.ApproversCount;
            contract.AttachmentName = boDocument.AttachmentName;
            contract.AuthorPersonID = boDocument.AuthorPersonID;
            contract.AuthorPersonName = boDocument.AuthorPersonName;
            contract.CanAcknowledgeReceipt = boDocument.CanAcknowledgeReceipt;
            contract.CanDistribute = boDocument.CanDistribute;
            contract.CanRespond = boDocument.CanRespond;
            contract.ChangeAttachmentName = boDocument.ChangeAttachmentName;
            contract.ChangeDetails = boDocument.ChangeDetails;
            // Counts come from the same collections that are translated below, so
            // ChangeRequestsCount and CopyHoldersCount equal the lengths of those arrays.
            contract.ChangeRequestsCount = boDocument.ChangeRequests.Count;
            contract.CopyHoldersCount = boDocument.CopyHolders.Count;
            contract.CreatedByPersonID = new LorbeLiaDataType<int>() {IsSet = true, Value = boDocument.CreatedByPersonID};
            contract.DateCreated = boDocument.CreatedDateTime;
            // DoCheckIn, DocumentDeleted, PersonTrainingEventRenewBy and RenewPeronTrainingEvents
            // are not read from the revision; they get fixed values of false and today's date.
            contract.DoCheckIn = false;
            contract.DocumentDeleted = false;
            // ID and DocumentID both take the parent Document's ID, while RevisionID further down
            // takes the revision's own ID.
            contract.DocumentID = boDocument.Document.ID;
            // Joins the related department IDs with commas and no spaces; for example, departments
            // 4 and 9 give "4,9", and no departments give an empty string.
            contract.DocumentRelatedDepartmentID = string.Join(",", boDocument.Document.RelatedDepartments.Select(d => d.Department.ID));
            contract.DocumentTypeDescription = boDocument.DocumentTypeDescription;
            contract.DocumentTypeID = boDocument.Document.DocumentType.ID;
            contract.FriendlyName = boDocument.FriendlyName;
            // HasAttachedFiles tests whether AttachmentItems has any element, which is separate
            // from the HasAttachment check that controls DocumentAttachment at the end.
            contract.HasAttachedFiles = boDocument.AttachmentItems.Any();
            contract.HasDraftRevision = boDocument.Document.HasDraftRevision;
            contract.HasDraftText = boDocument.HasDraftText;
            contract.HasDraftApprovedRevision = boDocument.Document.HasDraftApprovedRevision;
            contract.HasDraftApprovedText = boDocument.HasDraftApprovedText;
            contract.ID = boDocument.Document.ID;
            contract.ImplementByDateTime = boDocument.ImplementByDateTime;
            contract.IsCheckedOut = boDocument.IsCheckedOut;
            contract.IsOnlyVisibleToAuthor = boDocument.IsOnlyVisibleToAuthor;
            contract.Keywords = boDocument.Keywords;
            contract.LastCycleStatusID = boDocument.LastApprovalCycleStatusID;
            contract.Number = boDocument.Number;
            contract.OwnerPersonID = boDocument.OwnerPersonID;
            contract.OwnerPersonName = boDocument.OwnerPersonName;
            contract.PersonTrainingEventRenewBy = DateTime.Today;
            contract.RenewPeronTrainingEvents = false;
            contract.ReviewsCount = boDocument.Document.Reviews.Count;
            contract.ReviewDateTime = boDocument.ReviewDateTime;
            contract.RevisionReference = new LorbeLiaDataType<string>() {IsSet = true, Value = boDocument.RevisionReference};
            // Casts the numeric StatusID straight to DocumentStatusType; a value with no named
            // member still casts and is passed on as a number.
            contract.Status = (DocumentStatusType) boDocument.StatusID;
            contract.StatusName = boDocument.StatusName;
            contract.SubmissionDateTime = boDocument.SubmissionDateTime;
            contract.Title = boDocument.Title;
            contract.UserDefinedField1Description = boDocument.UserDefinedField1Description;
            contract.UserDefinedField1ID = boDocument.Document.UserDefinedField1ID;
            contract.UserDefinedField2Description = boDocument.UserDefinedField2Description;
            contract.UserDefinedField2ID = boDocument.Document.UserDefinedField2ID;
            contract.UserDefinedField3Description = boDocument.UserDefinedField3Description;
            contract.UserDefinedField3ID = boDocument.Document.UserDefinedField3ID;
            contract.UserDefinedField4Description = boDocument.UserDefinedField4Description;
            contract.UserDefinedField4ID = boDocument.Document.UserDefinedField4ID;
            contract.UserDefinedField5PersonID = boDocument.Document.UserDefinedField5PersonID;
            contract.UserDefinedField5PersonName = boDocument.Document.UserDefinedField5PersonName;
            contract.RevisionID = boDocument.ID;
            contract.Version = (boDocument.Version).ToString();

            #region child entities

            // Nothing is added to this list, so the broken rules array is always empty.
            List<BrokenRule> contractBrokenRules = new List<BrokenRule>();
            contract.BrokenRulesCollection = contractBrokenRules.ToArray();

            List<DocumentAction> contractDocumentActions = new List<DocumentAction>();
            // Every document action becomes one contract through DocumentActionTranslator, in the
            // collection's order; the other child loops below follow the same pattern.
            foreach (var boDocumentAction in boDocument.DocumentActions)
            {
                contractDocumentActions.Add(DocumentActionTranslator.ObjectToContract(boDocumentAction));
            }
            contract.DocumentActionsCollection = contractDocumentActions.ToArray();
          
            List<ChangeRequest> contractChangeRequests = new List<ChangeRequest>();
            foreach (var boChangeRequest in boDocument.ChangeRequests)
            {
                contractChangeRequests.Add(ChangeRequestTranslator.ObjectToContract(boChangeRequest));
            }
            contract.ChangeRequestsCollection = contractChangeRequests.ToArray();

            List<CopyHolder> contractCopyHolders = new List<CopyHolder>();
            foreach (var boCopyHolder in boDocument.CopyHolders)
            {
                contractCopyHolders.Add(CopyHolderTranslator.ObjectToContract(boCopyHolder));
            }
            contract.CopyHoldersCollection = contractCopyHolders.ToArray();

            List<NotifiedOnly> contractNotifiedOnly = new List<NotifiedOnly>();
            foreach (var boNotifiedOnly in boDocument.NotifiedOnlys)
            {
                contractNotifiedOnly.Add(NotifiedOnlyTranslator.ObjectToContract(boNotifiedOnly));
            }
            contract.NotifiedOnlyCollection = contractNotifiedOnly.ToArray();

            List<DocumentReview> contractDocumentReviews = new List<DocumentReview>();
            foreach (var boDocumentReview in boDocument.Document.Reviews)
            {
                contractDocumentReviews.Add(DocumentReviewTranslator.ObjectToContract(boDocumentReview));
            }
            contract.DocumentReviewsCollection = contractDocumentReviews.ToArray();

            List<Note> contractDocumentNote = new List<Note>();
            // Each note passes through NoteTranslator, and the list is then sorted by DateCreated
            // descending, newest first. Every note therefore needs a DateCreated value, because
            // Value is read on each one during the comparison.
            foreach (var boDocumentNote in boDocument.Document.Notes)
            {
                contractDocumentNote.Add(NoteTranslator.ObjectToContract(boDocumentNote));
            }
            //Contracts are sorted by default by the SQL. When using XPO to translate the boDocument into the Document contract
            //the notes loose their sorting. This sort is done to restore the default XPO sorting to the data. 
            contractDocumentNote.Sort((Note x, Note y) => y.DateCreated.Value.CompareTo(x.DateCreated.Value));
            contract.DocumentNotesCollection = contractDocumentNote.ToArray();

            //Document related entities
            //// for related documents only ID is required. 
            List<Int32> contractDocumentRelatedDocuments = new List<int>();
            // Each link object is unwrapped to its RelatedDocument before the ID is taken.
            foreach (var boDocumentRelatedDocument in boDocument.Document.RelatedDocuments)
            {
                contractDocumentRelatedDocuments.Add(boDocumentRelatedDocument.RelatedDocument.ID);
            }
            contract.DocumentRelatedDocumentsIDs = contractDocumentRelatedDocuments.ToArray();

            List<Process> contractDocumentRelatedProcess = new List<Process>();
            foreach (var processDocument in boDocument.Document.RelatedProcesses)
            {
                contractDocumentRelatedProcess.Add(ProcessTranslator.ObjectToContract(processDocument));
            }
            contract.DocumentRelatedProcessesCollection = contractDocumentRelatedProcess.ToArray();

            List<Department> contractDocumentRelatedDepartments = new List<Department>();
            // The same RelatedDepartments links that were read for the comma list above are
            // translated in full here.
            foreach (var documentDepartment in boDocument.Document.RelatedDepartments)
            {
                contractDocumentRelatedDepartments.Add(DepartmentTranslator.ObjectToContract(documentDepartment));
            }
            contract.DocumentRelatedDepartmentsCollection = contractDocumentRelatedDepartments.ToArray();

            List<DocumentStandard> contractDocumentRelatedStandards = new List<DocumentStandard>();
            foreach (var documentStandard in boDocument.Document.RelatedAreaOfStandards)
            {
                contractDocumentRelatedStandards.Add(DocumentStandardTranslator.ObjectToContract(documentStandard));
            }
            contract.DocumentRelatedStandardsCollection = contractDocumentRelatedStandards.ToArray();

            //// for revisions only ID is required.
            List<Int32> contractRevisions = new List<Int32>();
            // Lists every revision of the parent Document by ID, in the collection's order.
            foreach (var boRevision in boDocument.Document.Revisions)
            {
                contractRevisions.Add(boRevision.ID);
            }
            contract.RevisionIDs = contractRevisions.ToArray();

            // Without approvers, Approvers and ApprovalNotes are left unset rather than given
            // empty arrays.
            if (boDocument.ApproversCount > 0)
            {
                // The current cycle is taken as the last one in the ApprovalCycles collection's
                // order. At least one cycle must exist whenever ApproversCount is above zero, or
                // index -1 throws.
                var currentApprovalCycle = boDocument.ApprovalCycles[boDocument.ApprovalCycles.Count - 1];
                List<Approver> contractApprovers = new List<Approver>();
                foreach (var boApprover in currentApprovalCycle.ApprovalItems)
                {
                    contractApprovers.Add(ApproverTransaltor.ObjectToContract(boApprover));
                }
                contract.Approvers = contractApprovers.ToArray();

                List<ApprovalNote> contractApprovalNotes = new List<ApprovalNote>();
                foreach (var approvalCycleNote in currentApprovalCycle.ApprovalCycleNotes)
                {
                    contractApprovalNotes.Add(ApprovalNoteTranslator.ObjectToContract(approvalCycleNote));
                }
                contract.ApprovalNotes = contractApprovalNotes.ToArray();
            }

            // DocumentAttachment stays unset when HasAttachment is false; when it is true, the
            // whole revision is handed to DocumentAttachmentTranslator.
            if (boDocument.HasAttachment)
            {
                contract.DocumentAttachment = DocumentAttachmentTranslator.ObjectToContract(boDocument);
            }
            #endregion
            return contract;
        }
 
        /// <summary>
        /// Reads the user ID from the current thread's principal; the cast requires that identity
        /// to be a BacchusIdentity, or an InvalidCastException is thrown.
        /// </summary>
        private static int GetCurrentUserID()
        {
            return ((OblaVo.Bacchus.BusinessObjects.Common.BacchusIdentity)Thread.CurrentPrincipal.Identity).UserID;
        }
    }
}
