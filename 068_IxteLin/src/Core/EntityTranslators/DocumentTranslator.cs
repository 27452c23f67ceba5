/*
 * Converts documents in both directions between the OblaVo.Bacchus business object and the IxteLin
 * contract shape. ObjectToContract copies scalar fields, wraps two values in LorbeLiaDataType
 * marked as set, and hands each child collection to its own translator, turning the results into
 * arrays. UpdateObjectFromContract goes the other way, as a partial update of an existing business
 * object. The two methods share no state; the update path reads the current user's ID from the
 * thread principal through GetCurrentUserID before writing any field.
 */
using IxteLin.Contracts;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Documents;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.BrokenRules;
using OblaVo.Bacchus.BusinessObjects.Core;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using CSLA;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Stateless holder for the two static translation methods; nothing needs to be created or
    /// called first.
    /// </summary>
    public class DocumentTranslator
    {
        /// <summary>
        /// Builds a new contract from a loaded business object by reading every mapped property and
        /// enumerating each child collection, so boDocument must be non-null and fully populated;
        /// nothing is written back to it.
        /// </summary>
        internal static IxteLin.Contracts.Data.Document ObjectToContract(OblaVo.Bacchus.BusinessObjects.Documents.Document boDocument)
        {
            Contracts.Data.Document document = new Contracts.Data.Document()
            {
                ActiveDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(boDocument.ActiveDateTime),
                ApproverNotesCount = boDocument.ApproverNotesCount,
                ApproversCount = boDocument.ApproversCount,
                AttachmentName = boDocument.AttachmentName,
                AuthorPersonID = boDocument.AuthorPersonID,
                AuthorPersonName = boDocument.AuthorPersonName,
                CanAcknowledgeReceipt = boDocument.CanAcknowledgeReceipt,
                CanDistribute = boDocument.CanDistribute,
                CanRespond = boDocument.CanRespond,
                ChangeAttachmentName = boDocument.ChangeAttachmentName,
                ChangeDetails = boDocument.ChangeDetails,
                ChangeRequestsCount = boDocument.ChangeRequestsCount,
                CopyHoldersCount = boDocument.CopyHoldersCount,
            };

            // CreatedByPersonID is always marked IsSet, so a contract produced here and sent back
            // to UpdateObjectFromContract triggers the creator overwrite there.
            document.CreatedByPersonID = new LorbeLiaDataType<int>()
            {
                IsSet = true,
                Value = boDocument.CreatedByPersonID
            };

            // The business object's DateCreatedTime feeds DateCreated; like the other dates, it
            // passes through NullDateHelper rather than being copied as is.
            document.DateCreated = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(boDocument.DateCreatedTime);
            document.DoCheckIn = boDocument.DoCheckIn;
            document.DocumentDeleted = boDocument.DocumentDeleted;
            document.DocumentID = boDocument.DocumentID;
            document.DocumentRelatedDepartmentID = boDocument.DocumentRelatedDepartmentID;
            document.DocumentTypeDescription = boDocument.DocumentTypeDescription;
            document.DocumentTypeID = boDocument.DocumentTypeID;
            document.FriendlyName = boDocument.FriendlyName;
            document.HasAttachedFiles = boDocument.HasAttachedFiles;
            document.HasDraftRevision = boDocument.HasDraftRevision;
            document.HasDraftText = boDocument.HasDraftText;
            document.HasDraftApprovedRevision = boDocument.HasDraftApprovedRevision;
            document.HasDraftApprovedText = boDocument.HasDraftApprovedText;
            // ID carries the document ID, the same value as DocumentID, while the business
            // object's own ID goes to RevisionID further down; keep the two apart when adding
            // fields.
            document.ID = boDocument.DocumentID;
            document.ImplementByDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(boDocument.ImplementByDateTime);
            document.IsCheckedOut = boDocument.IsCheckedOut;
            document.IsOnlyVisibleToAuthor = boDocument.IsOnlyVisibleToAuthor;
            document.Keywords = boDocument.Keywords;
            document.LastCycleStatusID = boDocument.LastCycleStatusID;
            document.Number = boDocument.Number;
            document.OwnerPersonID = boDocument.OwnerPersonID;
            document.OwnerPersonName = boDocument.OwnerPersonName;
            document.PersonTrainingEventRenewBy = boDocument.PersonTrainingEventRenewBy;
            document.RenewPeronTrainingEvents = boDocument.RenewPeronTrainingEvents;
            document.ReviewDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(boDocument.ReviewDateTime);
            document.ReviewsCount = boDocument.ReviewsCount;

            // Also always marked IsSet, so a round trip through UpdateObjectFromContract writes
            // RevisionReference back even when its value is null.
            document.RevisionReference = new LorbeLiaDataType<string>()
            {
                IsSet = true,
                Value = boDocument.RevisionReference
            };

            // Status is converted by underlying numeric value, so the business and contract status
            // enums must keep matching numbers; an unmatched value still casts without error and
            // yields an unnamed enum value.
            document.Status = (IxteLin.Contracts.Data.DocumentStatusType)boDocument.StatusID;
            document.StatusName = boDocument.StatusName;
            document.SubmissionDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(boDocument.SubmissionDateTime);
            document.Title = boDocument.Title;
            document.UserDefinedField1Description = boDocument.UserDefinedField1Description;
            document.UserDefinedField1ID = boDocument.UserDefinedField1ID;
            document.UserDefinedField2Description = boDocument.UserDefinedField2Description;
            document.UserDefinedField2ID = boDocument.UserDefinedField2ID;
            document.UserDefinedField3Description = boDocument.UserDefinedField3Description;
            document.UserDefinedField3ID = boDocument.UserDefinedField3ID;
            document.UserDefinedField4Description = boDocument.UserDefinedField4Description;
            document.UserDefinedField4ID = boDocument.UserDefinedField4ID;
            document.UserDefinedField5PersonID = boDocument.UserDefinedField5PersonID;
            document.UserDefinedField5PersonName = boDocument.UserDefinedField5PersonName;

            // Version is sent as text via ToString, and UpdateObjectFromContract never parses it
            // back.
            document.Version = boDocument.Version.ToString();
            document.RevisionID = boDocument.ID;

            // AffectedDocumentID keeps its default when there is no affected document.
            if (boDocument.AffectedDocument != null)
            {
                document.AffectedDocumentID = boDocument.AffectedDocument.ID;
            }

            // When BrokenRulesCollection is null the loop is skipped and the contract receives an
            // empty array, not null; otherwise each rule returned by GetAllBrokenRules is
            // translated.
            List<Contracts.Data.BrokenRule> brokenRules = new List<Contracts.Data.BrokenRule>();

            if (boDocument.BrokenRulesCollection != null)
            {
                foreach (CSLA.BrokenRules.Rule rule in boDocument.GetAllBrokenRules())
                {
                    brokenRules.Add(BrokenRulesTranslator.ObjectToContract(rule));
                }
            }

            document.BrokenRulesCollection = brokenRules.ToArray();

            // From here on, each child collection is enumerated without a null check, so every one
            // must be non-null; an empty collection gives an empty array.
            List<Contracts.Data.DocumentAction> DocumentActions = new List<Contracts.Data.DocumentAction>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.DocumentAction documentAction in boDocument.DocumentActionsCollection)
            {
                DocumentActions.Add(DocumentActionTranslator.ObjectToContract(documentAction));
            }

            document.DocumentActionsCollection = DocumentActions.ToArray();

            List<Contracts.Data.ChangeRequest> CRs = new List<Contracts.Data.ChangeRequest>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.ChangeRequest changeRequest in boDocument.ChangeRequestsCollection)
            {
                CRs.Add(ChangeRequestTranslator.ObjectToContract(changeRequest));
            }

            document.ChangeRequestsCollection = CRs.ToArray();

            List<Contracts.Data.CopyHolder> copyHolders = new List<Contracts.Data.CopyHolder>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.CopyHolder copyHolder in boDocument.CopyHoldersCollection)
            {
                copyHolders.Add(CopyHolderTranslator.ObjectToContract(copyHolder));
            }

            document.CopyHoldersCollection = copyHolders.ToArray();

            List<Contracts.Data.DocumentReview> documentReviews = new List<Contracts.Data.DocumentReview>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.DocumentReview review in boDocument.DocumentReviewsCollection)
            {
                documentReviews.Add(DocumentReviewTranslator.ObjectToContract(review));
            }

            document.DocumentReviewsCollection = documentReviews.ToArray();

            List<Contracts.Data.Note> docNotes = new List<Contracts.Data.Note>();

            foreach (OblaVo.Bacchus.BusinessObjects.Documents.DocumentNote note in boDocument.DocumentNotesCollection)
            {
                docNotes.Add(NoteTranslator.ObjectToContract(note));
            }

            // Orders notes newest first: comparing y to x reverses the ascending order, so a note
            // created later lands before an earlier one. List.Sort is not stable, so notes with
            // equal creation times may come out in either order.
            docNotes.Sort((x, y) => y.DateCreated.Value.CompareTo(x.DateCreated.Value));

            document.DocumentNotesCollection = docNotes.ToArray();

            // Related documents are reduced to their IDs; no related document is translated in
            // full.
            List<int> relatedDocIDs = new List<int>();

            foreach (DocumentRelatedDocument relDoc in boDocument.DocumentRelatedDocumentsCollection)
            {
                relatedDocIDs.Add(relDoc.ID);
            }

            document.DocumentRelatedDocumentsIDs = relatedDocIDs.ToArray();

            List<Contracts.Data.Process> relatedProcesses = new List<Contracts.Data.Process>();
            foreach (DocumentRelatedProcess drp in boDocument.DocumentRelatedProcessesCollection)
            {
                relatedProcesses.Add(ProcessTranslator.ObjectToContract(drp));
            }

            document.DocumentRelatedProcessesCollection = relatedProcesses.ToArray();

            List<Contracts.Data.Department> relatedDepartments = new List<Contracts.Data.Department>();
            foreach (DocumentRelatedDepartment rotr in boDocument.DocumentRelatedDepartmentsCollection)
            {
                relatedDepartments.Add(DepartmentTranslator.ObjectToContract(rotr));
            }

            document.DocumentRelatedDepartmentsCollection = relatedDepartments.ToArray();

            List<Contracts.Data.DocumentStandard> relatedStandards = new List<Contracts.Data.DocumentStandard>();

            foreach (DocumentRelatedStandard rotr in boDocument.DocumentRelatedStandardsCollection)
            {
                relatedStandards.Add(DocumentStandardTranslator.ObjectToContract(rotr));
            }

            document.DocumentRelatedStandardsCollection = relatedStandards.ToArray();

            // Revisions likewise contribute only their IDs, in collection order.
            List<int> revisionIDs = new List<int>();

            foreach (RORevision rotr in boDocument.RevisionsCollection)
            {
                revisionIDs.Add(rotr.ID);
            }

            document.RevisionIDs = revisionIDs.ToArray();

            // Approvers and approval notes come only from the last approval cycle, and only when
            // ApproversCount is above zero; at zero, both contract arrays are left unassigned.
            // With three cycles, index Count - 1 = 2 picks the third. A positive count with an
            // empty cycles collection would index -1, so the two counts must agree.
            if (boDocument.ApproversCount > 0)
            {
                ApprovalCycle cycle = boDocument.ApprovalCyclesCollection[boDocument.ApprovalCyclesCollection.Count - 1];

                List<Contracts.Data.Approver> approvers = new List<Contracts.Data.Approver>();

                foreach (ApprovalItem approvalItem in cycle.ApprovalItemsCollection)
                {
                    approvers.Add(ApproverTransaltor.ObjectToContract(approvalItem));
                }

                document.Approvers = approvers.ToArray();

                List<Contracts.Data.ApprovalNote> approvalNotes = new List<Contracts.Data.ApprovalNote>();

                foreach (ApprovalCycleNote note in cycle.ApprovalCycleNotesCollection)
                {
                    approvalNotes.Add(ApprovalNoteTranslator.ObjectToContract(note));
                }

                document.ApprovalNotes = approvalNotes.ToArray();
            }

            // The attachment is translated only when present; otherwise DocumentAttachment stays
            // unassigned.
            if (boDocument.DocumentAttachment != null)
            {
                document.DocumentAttachment = DocumentAttachmentTranslator.ObjectToContract(boDocument.DocumentAttachment);
            }

            return document;
        }

        /// <summary>
        /// Applies only the fields the caller supplied: a null reference, an unset nullable, or a
        /// LorbeLiaDataType that is not IsSet leaves the target value unchanged. Collections,
        /// attachments and approvers are not written.
        /// </summary>
        internal static void UpdateObjectFromContract(ref OblaVo.Bacchus.BusinessObjects.Documents.Document to, Contracts.Data.Document from)
        {
            // The user ID is read first and unconditionally, so the whole update fails if the
            // thread principal's identity is not a BacchusIdentity, even when CreatedByPersonID is
            // not set.
            int currentUserID = GetCurrentUserID();

            if (from.ActiveDateTime.HasValue)
            {
                to.ActiveDateTime = from.ActiveDateTime.Value;
            }

            if (from.AuthorPersonID.HasValue)
            {
                to.AuthorPersonID = from.AuthorPersonID.Value;
            }

            if (from.ChangeDetails != null)
            {
                to.ChangeDetails = from.ChangeDetails;
            }

            // The supplied Value is ignored: a set CreatedByPersonID only signals that the creator
            // should be recorded, and the current user's ID is written instead.
            if (from.CreatedByPersonID != null && from.CreatedByPersonID.IsSet)
            {
                to.CreatedByPersonID = currentUserID;
            }

            if (from.DoCheckIn.HasValue)
            {
                to.DoCheckIn = from.DoCheckIn.Value;
            }

            if (from.DocumentTypeID.HasValue)
            {
                to.DocumentTypeID = from.DocumentTypeID.Value;
            }

            if (from.IsOnlyVisibleToAuthor.HasValue)
            {
                to.IsOnlyVisibleToAuthor = from.IsOnlyVisibleToAuthor.Value;
            }

            if (from.Keywords != null)
            {
                to.Keywords = from.Keywords;
            }

            // A supplied Number wins. Without one, a given DocumentTypeID makes the number come
            // from that type's DocumentTypeSettingsFetcher, and with neither, the existing Number
            // is left alone.
            if (from.Number != null)
            {
                to.Number = from.Number;
            }
            else
            {
                if (from.DocumentTypeID.HasValue)
                {
                    // Runs only on this branch, so a caller that sends a Number never triggers the
                    // settings lookup; the fetcher is built with the flags exactly as passed here.
                    DocumentTypeSettingsFetcher fetcher = DocumentTypeSettingsFetcher.GetDocumentTypeSettingsFetcher(from.DocumentTypeID.Value, true, false, false);
                    to.Number = fetcher.DocumentNumber;
                }
            }

            if (from.OwnerPersonID.HasValue)
            {
                to.OwnerPersonID = from.OwnerPersonID.Value;
            }

            if (from.PersonTrainingEventRenewBy.HasValue)
            {
                to.PersonTrainingEventRenewBy = from.PersonTrainingEventRenewBy.Value;
            }

            if (from.RenewPeronTrainingEvents.HasValue)
            {
                to.RenewPeronTrainingEvents = from.RenewPeronTrainingEvents.Value;
            }

            // Unlike CreatedByPersonID, the carried Value is written as is, so a set reference
            // whose value is null clears RevisionReference.
            if (from.RevisionReference != null && from.RevisionReference.IsSet)
            {
                to.RevisionReference = from.RevisionReference.Value;
            }

            // Converted by numeric value, as in ObjectToContract, so the two status enums must
            // stay aligned in both directions.
            if (from.Status.HasValue)
            {
                to.StatusID = (OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus)from.Status.Value;
            }

            if (from.Title != null)
            {
                to.Title = from.Title;
            }

            // Each user-defined description and ID is checked separately, so a caller can update
            // one without the other.
            if (from.UserDefinedField1Description != null)
            {
                to.UserDefinedField1Description = from.UserDefinedField1Description;
            }

            if (from.UserDefinedField1ID.HasValue)
            {
                to.UserDefinedField1ID = from.UserDefinedField1ID.Value;
            }

            if (from.UserDefinedField2Description != null)
            {
                to.UserDefinedField2Description = from.UserDefinedField2Description;
            }

            if (from.UserDefinedField2ID.HasValue)
            {
                to.UserDefinedField2ID = from.UserDefinedField2ID.Value;
            }

            if (from.UserDefinedField3Description != null)
            {
                to.UserDefinedField3Description = from.UserDefinedField3Description;
            }

            if (from.UserDefinedField3ID.HasValue)
            {
                to.UserDefinedField3ID = from.UserDefinedField3ID.Value;
            }

            if (from.UserDefinedField4Description != null)
            {
                to.UserDefinedField4Description = from.UserDefinedField4Description;
            }

            if (from.UserDefinedField4ID.HasValue)
            {
                to.UserDefinedField4ID = from.UserDefinedField4ID.Value;
            }

            if (from.UserDefinedField5PersonID.HasValue)
            {
                to.UserDefinedField5PersonID = from.UserDefinedField5PersonID.Value;
            }

            if (from.UserDefinedField5PersonName != null)
            {
                to.UserDefinedField5PersonName = from.UserDefinedField5PersonName;
            }
        }

        /// <summary>
        /// Reads the user ID from the identity on Thread.CurrentPrincipal; the as cast yields null
        /// for any other identity type, so the property access then throws NullReferenceException.
        /// </summary>
        private static int GetCurrentUserID()
        {
            return (Thread.CurrentPrincipal.Identity as BacchusIdentity).UserID;
        }
    }
}
