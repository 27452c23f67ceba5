/*
 * Produces the DocumentSummary contract from either a full Revision or a lighter RevisionSummary.
 * The two overloads fill identical fields and differ only in which default-attachment helper they
 * call. ID is the parent document's id, RevisionID is the revision's own, and DocumentDeleted is
 * always false here. Storage type goes through DocumentAttachmentTranslator.GetStorageType, so an
 * unknown stored value makes the whole mapping throw.
 */
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentSummaryTranslator
    {
        /// <summary>
        /// canView is supplied by the caller and copied verbatim, with no permission check made
        /// here. HasAttachedFiles is true when the revision has at least one attachment item.
        /// </summary>
        internal static DocumentSummary ObjectToContract(Revision boDocument, bool canView)
        {
            // RevisionReference is wrapped with IsSet true even when its value is null or empty,
            // so consumers always treat the reference as provided.
            return new DocumentSummary
            {
                ActiveDateTime = boDocument.ActiveDateTime,
                DocumentDeleted = false,
                DocumentTypeDescription = boDocument.DocumentTypeDescription,
                FriendlyName = boDocument.FriendlyName,
                HasAttachedFiles = boDocument.AttachmentItems.Any(),
                HasDraftRevision = boDocument.Document.HasDraftRevision,
                HasDraftApprovedRevision = boDocument.Document.HasDraftApprovedRevision,
                ID = boDocument.Document.ID,
                ImplementByDateTime = boDocument.ImplementByDateTime,
                Number = boDocument.Number,
                ReviewDateTime = boDocument.ReviewDateTime,
                RevisionReference = new LorbeLiaDataType<string> { IsSet = true, Value = boDocument.RevisionReference },
                Status = (DocumentStatusType?)boDocument.StatusID,
                StatusName = boDocument.StatusName,
                SubmissionDateTime = boDocument.SubmissionDateTime,
                Title = boDocument.Title,
                RevisionID = boDocument.ID,
                LastNoteAddedDate = boDocument.LastNoteAddedDateTime,
                DefaultAttachmentStorageType = DocumentAttachmentTranslator.GetStorageType((FileStorageType)boDocument.AttachmentStorageType),
                DefaultDocumentAttachmentItem = GetDefaultAttachmentItem(boDocument),
                CanView = canView
            };
        }

        /// <summary>
        /// Mirrors the Revision overload field for field; a change to either mapping should be made
        /// in both.
        /// </summary>
        internal static DocumentSummary ObjectToContract(RevisionSummary boDocument, bool canView)
        {
            return new DocumentSummary
            {
                ActiveDateTime = boDocument.ActiveDateTime,
                DocumentDeleted = false,
                DocumentTypeDescription = boDocument.DocumentTypeDescription,
                FriendlyName = boDocument.FriendlyName,
                HasAttachedFiles = boDocument.AttachmentItems.Any(),
                HasDraftRevision = boDocument.Document.HasDraftRevision,
                HasDraftApprovedRevision = boDocument.Document.HasDraftApprovedRevision,
                ID = boDocument.Document.ID,
                ImplementByDateTime = boDocument.ImplementByDateTime,
                Number = boDocument.Number,
                ReviewDateTime = boDocument.ReviewDateTime,
                RevisionReference = new LorbeLiaDataType<string> { IsSet = true, Value = boDocument.RevisionReference },
                Status = (DocumentStatusType?)boDocument.StatusID,
                StatusName = boDocument.StatusName,
                SubmissionDateTime = boDocument.SubmissionDateTime,
                Title = boDocument.Title,
                RevisionID = boDocument.ID,
                LastNoteAddedDate = boDocument.LastNoteAddedDateTime,
                DefaultAttachmentStorageType = DocumentAttachmentTranslator.GetStorageType((FileStorageType)boDocument.AttachmentStorageType),
                DefaultDocumentAttachmentItem = GetDefaultSummaryAttachmentItem(boDocument),
                CanView = canView
            };
        }

        /// <summary>
        /// Returns null when the revision has no default attachment, so the summary simply carries
        /// no default item. Otherwise the full item translator applies its read-only rendition
        /// rules.
        /// </summary>
        private static DocumentAttachmentItem GetDefaultAttachmentItem(Revision boDocument)
        {
            if (boDocument.DefaultAttachmentItem != null)
            {
                return DocumentAttachmentItemTranslator.ObjectToContract(boDocument.DefaultAttachmentItem);
            }

            return null;
        }

        /// <summary>
        /// Summary counterpart that uses the summary item overload, which copies the name and size
        /// without read-only substitution.
        /// </summary>
        private static DocumentAttachmentItem GetDefaultSummaryAttachmentItem(RevisionSummary boDocument)
        {
            if (boDocument.DefaultAttachmentItem != null)
            {
                return DocumentAttachmentItemTranslator.ObjectToContract(boDocument.DefaultAttachmentItem);
            }

            return null;
        }
    }
}
