/*
 * Builds attachment item contracts from either a full revision's attachment item or a summary's.
 * String fields default to empty, and AttachmentType is chosen by whether AbsolutePath passes the
 * IsURL check. Only the full-revision overload substitutes a read-only rendition when one exists.
 */
using System;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentAttachmentItemTranslator
    {
        internal static DocumentAttachmentItem ObjectToContract(RevisionAttachmentItem from)
        {
            // A positive ReadOnlyFileSize marks a read-only rendition, whose size is reported and
            // whose extension replaces the original in the display name. For example, "spec.docx"
            // with Extension ".docx" and ReadOnlyFileExtension ".pdf" becomes "spec.pdf". Replace
            // changes every occurrence of the extension text, not only the suffix. IsURL receives
            // the raw AbsolutePath, before the empty-string default is applied.
            var result = new DocumentAttachmentItem
            {
                RevisionID = from.Revision.ID,
                AbsolutePath =from.AbsolutePath ?? string.Empty,
                DisplayFileName = from.ReadOnlyFileSize > 0
                                      ? from.DisplayFileName.Replace(from.Extension, from.ReadOnlyFileExtension)
                                      : from.DisplayFileName ?? string.Empty,
                FileSize = from.ReadOnlyFileSize > 0 ? from.ReadOnlyFileSize : from.FileSize,
                IsIndex = from.IsIndex,
                RelativePath = from.RelativePath ?? string.Empty,
                AttachmentType = from.AbsolutePath.IsURL() ? AttachmentItemType.URL : AttachmentItemType.File
            };

            // ModifiedDate is set only when the source has a modification time.
            if (from.ModifiedDateTime != null)
            {
                result.ModifiedDate = from.ModifiedDateTime.Value;
            }

            return result;
        }

        /// <summary>
        /// The summary item has no read-only rendition handling: name and size are copied as they
        /// are.
        /// </summary>
        internal static DocumentAttachmentItem ObjectToContract(RevisionSummaryAttachmentItem from)
        {
            var result = new DocumentAttachmentItem
                             {
                                 RevisionID = from.Revision.ID,
                                 AbsolutePath = from.AbsolutePath ?? string.Empty,
                                 DisplayFileName = from.DisplayFileName ?? string.Empty,
                                 FileSize = from.FileSize,
                                 IsIndex = from.IsIndex,
                                 RelativePath = from.RelativePath ?? string.Empty,
                                 AttachmentType =
                                     from.AbsolutePath.IsURL()
                                         ? AttachmentItemType.URL
                                         : AttachmentItemType.File
                             };

            if (from.ModifiedDateTime != null)
            {
                result.ModifiedDate = from.ModifiedDateTime.Value;
            }

            return result;
        }
    }
}
