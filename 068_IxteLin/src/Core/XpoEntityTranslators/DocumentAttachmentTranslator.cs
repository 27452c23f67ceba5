/*
 * Assembles a revision's attachment contract. The stored storage type is mapped to the contract
 * enum, and each attachment item is translated. The items are then sorted by display name and
 * stored as an array. GetStorageType is shared with the summary translator.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    internal class DocumentAttachmentTranslator
    {
        internal static DocumentAttachment ObjectToContract(Revision from)
        {
            var result = new DocumentAttachment
            {
                ID = from.ID,
                Name = from.AttachmentName,
                StorageType = GetStorageType((FileStorageType)from.AttachmentStorageType)
            };

            var attachmentItems = new List<DocumentAttachmentItem>();
            foreach (RevisionAttachmentItem revisionAttachmentItem in from.AttachmentItems)
            {
                attachmentItems.Add(DocumentAttachmentItemTranslator.ObjectToContract(revisionAttachmentItem));
            }

            // CompareTo is culture-sensitive. It never sees a null name, because the item
            // translator either defaults DisplayFileName to empty or builds it with Replace.
            attachmentItems.Sort(
                (x, y) => x.DisplayFileName.CompareTo(y.DisplayFileName));

            result.Items = attachmentItems.ToArray();

            return result;
        }

        /// <summary>
        /// Document and Database storage both map to AttachmentStorageType.Document. Any other
        /// value, such as an out-of-range integer cast from the revision, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static AttachmentStorageType GetStorageType(FileStorageType type)
        {
            switch (type)
            {
                case FileStorageType.Document:
                    return AttachmentStorageType.Document;
                case FileStorageType.File:
                    return AttachmentStorageType.File;
                case FileStorageType.Database:
                    return AttachmentStorageType.Document;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
