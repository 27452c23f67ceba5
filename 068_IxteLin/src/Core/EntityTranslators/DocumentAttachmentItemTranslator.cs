/*
 * Copies one attachment item business object, field by field, into the contract type of the same
 * name. The other translators call it for attachment item lists and for default items. The
 * business IsURL flag chooses between the URL and File attachment kinds.
 */
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Documents;

using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
  public class DocumentAttachmentItemTranslator
  {
    internal static Contracts.Data.DocumentAttachmentItem ObjectToContract(OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachmentItem from)
    {
      Contracts.Data.DocumentAttachmentItem to = new Contracts.Data.DocumentAttachmentItem
              {
                ID = from.ID,
                RevisionID  = from.RevisionID,
                AbsolutePath = from.AbsolutePath,
                DisplayFileName = from.DisplayFileName,
                FileSize = from.FileSize,
                IsIndex = from.IsIndex,
                ModifiedDate = from.ModifiedDateTime,
                RelativePath = from.RelativePath,
                AttachmentType = from.IsURL ? AttachmentItemType.URL : AttachmentItemType.File
              };

      return to;
    }
  }
}
