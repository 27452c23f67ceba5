/*
 * Builds the attachment contract from a business DocumentAttachment. The header fields copy
 * across, and the storage type is mapped to a coarser contract enum. Each item goes through
 * DocumentAttachmentItemTranslator, and the resulting list is sorted by display file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;

using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
  internal class DocumentAttachmentTranslator
  {
    internal static Contracts.Data.DocumentAttachment ObjectToContract(OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachment from)
    {
      Contracts.Data.DocumentAttachment to = new Contracts.Data.DocumentAttachment
      {
        ID = from.ID,
        Name = from.Name,
        StorageType = GetStorageType(from.StorageType)
      };

      var items = new List<Contracts.Data.DocumentAttachmentItem>();
      
      foreach (OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachmentItem item in from.AttachmentItems)
      {
        items.Add(DocumentAttachmentItemTranslator.ObjectToContract(item));
      }
      // string.CompareTo compares using the current culture, so the order follows the display
      // names rather than the order of the business collection.
      items.Sort( (x, y) => x.DisplayFileName.CompareTo(y.DisplayFileName));


      to.Items = items.ToArray();

      return to;
    }

    /// <summary>
    /// Both linked storage kinds map to DFS and the embedded kind maps to SQL. Any other value
    /// throws ArgumentOutOfRangeException. DocumentSummaryTranslator reuses this mapping for the
    /// default storage type.
    /// </summary>
    internal static AttachmentStorageType GetStorageType(FileStorageType type)
    {
      switch (type)
      {
        case FileStorageType.Linked:
          return AttachmentStorageType.DFS;
        case FileStorageType.SystemManagedEmbed:
          return AttachmentStorageType.SQL;
        case FileStorageType.SystemManagedLinked:
          return AttachmentStorageType.DFS;
        default:
          throw new ArgumentOutOfRangeException("type");
      }
    }
  }
}
