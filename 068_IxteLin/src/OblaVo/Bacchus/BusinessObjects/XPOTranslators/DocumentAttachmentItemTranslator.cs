/*
 * Converts one revision attachment item into a DocumentAttachmentItem contract, classifying it as
 * a link or a file by whether its absolute path is a URL.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentAttachmentItemTranslator
    {
        internal static DocumentAttachmentItem ObjectToContract(RevisionAttachmentItem from)
        {
            // A read-only size above zero means a read-only copy exists. Its size is reported, and
            // every occurrence of Extension in the display name is replaced by
            // ReadOnlyFileExtension: with ".docx" and ".pdf", "Plan.docx" becomes "Plan.pdf". Only
            // the other branch falls back to an empty string for a null name.
            var to = new DocumentAttachmentItem
                               {
                                   RevisionID = from.Revision.ID,
                                   AbsolutePath = from.AbsolutePath ?? string.Empty,
                                   DisplayFileName = from.ReadOnlyFileSize > 0 ? from.DisplayFileName.Replace(from.Extension, from.ReadOnlyFileExtension) : from.DisplayFileName ?? string.Empty,
                                   FileSize = from.ReadOnlyFileSize > 0 ? from.ReadOnlyFileSize : from.FileSize,
                                   IsIndex = from.IsIndex,
                                   RelativePath = from.RelativePath ?? string.Empty,
                                   AttachmentType = from.AbsolutePath.IsURL() ? AttachmentItemType.Link : AttachmentItemType.File
                               };
            // ModifiedDate is assigned only when a modified time exists, leaving the contract
            // default otherwise.
            if (from.ModifiedDateTime.HasValue)
            {
                to.ModifiedDate = from.ModifiedDateTime.Value;
            }
            return to;
        }
    }
}
