/*
 * Builds a DocumentAttachment contract for a revision: its ID, attachment name, mapped storage
 * type, and every attachment item translated and sorted by display name. DocumentSummaryTranslator
 * also calls GetStorageType to map a revision's default storage type.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    class DocumentAttachmentTranslator
    {
        internal static DocumentAttachment ObjectToContract(Revision from)
        {
            // The stored storage value is cast to FileStorageType before mapping, so a value with
            // no case below makes GetStorageType throw.
            var to = new DocumentAttachment
                         {
                             ID = from.ID,
                             Name = from.AttachmentName,
                             StorageType = GetStorageType((FileStorageType) from.AttachmentStorageType)
                         };
            var items = new List<DocumentAttachmentItem>();
            foreach (var item in from.AttachmentItems)
            {
                items.Add(DocumentAttachmentItemTranslator.ObjectToContract(item));
            }
            // string.CompareTo is a culture-sensitive comparison, so the items follow display-name
            // order, not the order AttachmentItems returned.
            items.Sort((x, y) => x.DisplayFileName.CompareTo(y.DisplayFileName));
            to.Items = items.ToArray();
            return to;
        }

        /// <summary>
        /// System-managed linked files are reported as FileServer because the contract has no
        /// separate value for them. Any other storage type throws.
        /// </summary>
        internal static AttachmentStorageType GetStorageType(FileStorageType type)
        {
            switch (type)
            {
                case FileStorageType.Linked:
                    return AttachmentStorageType.FileServer;
                case FileStorageType.SystemManagedEmbed:
                    return AttachmentStorageType.Database;
                case FileStorageType.SystemManagedLinked:
                    return AttachmentStorageType.FileServer;
                default:
                    // FileStorageType.Embed and any unnamed cast value end up here.
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
