/*
 * Copies a business DocumentFolder into the contract DocumentFolder one property at a time.
 * FolderDocumentTranslator calls it for each folder that contains a document.
 */
using OblaVo.Bacchus.BusinessObjects.Documents;

using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
  public class DocumentFolderTranslator
  {
    internal static Contracts.Data.DocumentFolder ObjectToContract(OblaVo.Bacchus.BusinessObjects.Documents.DocumentFolder boDocument)
    {
      Contracts.Data.DocumentFolder toDocument = new Contracts.Data.DocumentFolder();

      toDocument.ID = boDocument.ID;
      toDocument.CreatedByPersonName = boDocument.CreatedByPersonName;
      toDocument.LastModifiedDate = boDocument.LastModifiedDate;
      toDocument.RegisterViewType = boDocument.RegisterViewType;
      toDocument.Name = boDocument.Name ;
      toDocument.Comment = boDocument.Comment;
      toDocument.FolderCategoryID = boDocument.FolderCategoryID;
      toDocument.FolderCategoryName = boDocument.FolderCategoryName;
      // Status and type are cast by numeric value. Each contract enum member must keep the same
      // number as its business counterpart, or the value silently changes meaning.
      toDocument.FolderStatus = (IxteLin.Contracts.Data.FolderStatus)boDocument.FolderStatus;
      toDocument.FolderType = (IxteLin.Contracts.Data.FolderType)boDocument.FolderType;
      toDocument.DateCreated = boDocument.DateCreated;

      return toDocument;
    }
  }
}
