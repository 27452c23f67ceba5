/*
 * Produces a DocumentSummary for a revision, combining revision fields with the parent document's
 * ID and draft flags. The caller decides canView. The default storage type and default attachment
 * item are mapped through the attachment translators, and DocumentDeleted is always false here.
 */
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;


namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentSummaryTranslator
    {
        internal static DocumentSummary ObjectToContract(Revision boDocument, bool canView)
        {
            // ID is the document's ID, while the revision's own ID goes into RevisionID.
            // RevisionReference is wrapped with IsSet true even when its value is empty. StatusID
            // is cast straight to DocumentStatusType, so its numbers must match that enum.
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
                           RevisionReference = new LorbeLiaDataType<string>
                                                   {IsSet = true, Value = boDocument.RevisionReference},
                           Status = (DocumentStatusType) boDocument.StatusID,
                           StatusName = boDocument.StatusName,
                           SubmissionDateTime = boDocument.SubmissionDateTime,
                           Title = boDocument.Title,
                           RevisionID = boDocument.ID,
                           LastNoteAddedDate = boDocument.LastNoteAddedDateTime,
                           DefaultAttachmentStorageType = DocumentAttachmentTranslator.GetStorageType((FileStorageType) boDocument.AttachmentStorageType),
                           DefaultDocumentAttachmentItem = GetDefaultAttachmentItem(boDocument),
                           CanView = canView
                       };
        }

        /// <summary>
        /// Returns null when the revision has no default attachment item, so callers must allow for
        /// a missing item.
        /// </summary>
        private static DocumentAttachmentItem GetDefaultAttachmentItem(Revision boDocument)
        {
            if (boDocument.DefaultAttachmentItem == null)
            {
                return null;
            }
            return DocumentAttachmentItemTranslator.ObjectToContract(boDocument.DefaultAttachmentItem);
        }
    }
}
