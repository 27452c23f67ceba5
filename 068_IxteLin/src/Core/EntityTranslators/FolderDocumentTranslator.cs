/*
 * Builds the full FolderDocument contract for one business Document. Scalar fields are copied
 * first. Three helpers then attach the folders that contain the document, its notes and the IDs
 * from its related-document collection. Folders come from a DocumentFoldersList lookup filtered on
 * the document's DocumentID, are translated by DocumentFolderTranslator and are sorted by name.
 * Notes go through NoteTranslator and come back newest first.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;

using OblaVo.Filters.Conditions;
using IxteLin.Core.Utils;

using IxteLin.Contracts.Data;

using Document = OblaVo.Bacchus.BusinessObjects.Documents.Document;

namespace IxteLin.Core.EntityTranslators
{
  public class FolderDocumentTranslator
  {
    internal static FolderDocument ObjectToContract(Document boDocument)
    {
      FolderDocument toDocument = new FolderDocument();
     
      toDocument.AuthorPersonName = boDocument.AuthorPersonName;
      toDocument.OwnerPersonName = boDocument.OwnerPersonName;
      toDocument.Keywords = boDocument.Keywords;
      toDocument.ActiveDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.ActiveDateTime);
      toDocument.ReviewDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.ReviewDateTime);
      toDocument.ChangeDetails = boDocument.ChangeDetails;
      toDocument.Status = (IxteLin.Contracts.Data.DocumentStatusType)boDocument.StatusID;
      toDocument.DocumentTypeDescription = boDocument.DocumentTypeDescription;
      toDocument.DocumentTypeID = boDocument.DocumentTypeID;
      // Unlike DocumentSummaryTranslator, which searches the revisions collection, this translator
      // sets RevisionID directly from the business object's own ID, while ID comes from
      // DocumentID.
      toDocument.ID = boDocument.DocumentID;
      toDocument.Number = boDocument.Number;
      toDocument.Title = boDocument.Title;
      // RevisionReference is marked IsSet even when the business value is null.
      toDocument.RevisionReference = new LorbeLiaDataType<string>
      {
        IsSet = true,
        Value = boDocument.RevisionReference
      };
      toDocument.RevisionID = boDocument.ID;

      toDocument.AssociatedFolders = GetAssociatedFolders(boDocument);

      toDocument.DocumentNotesCollection = GetNotes(boDocument);

      toDocument.RelatedDocumentsIDs = GetRelatedDocumentIDs(boDocument);

      return toDocument;
              
    }

    private static Contracts.Data.DocumentFolder[] GetAssociatedFolders(Document boDocument)
    {
      // The condition path runs from DocumentFolder through its document link to DocumentID.
      // FolderType.Document limits the lookup to document folders.
      var folderList = new List<Contracts.Data.DocumentFolder>(DocumentFoldersList.GetDocumentFoldersList(new SimpleCondition("DocumentFolder.DocumentFolderDocument.DocumentID", Operator.Equal, boDocument.DocumentID),
                                                                                            OblaVo.Bacchus.BusinessObjects.Common.FolderType.Document).Cast<OblaVo.Bacchus.BusinessObjects.Documents.DocumentFolder>().Select<OblaVo.Bacchus.BusinessObjects.Documents.DocumentFolder, Contracts.Data.DocumentFolder>(
                                                                                            (folder) =>
                                                                                            {
                                                                                              return DocumentFolderTranslator.ObjectToContract(folder);
                                                                                            }));

      folderList.Sort((x, y) => x.Name.CompareTo(y.Name));

      return folderList.ToArray();
    }

    private static Note[] GetNotes(Document boDocument)
    {
      var notesList = new List<Note>();

      foreach (DocumentNote note in boDocument.DocumentNotesCollection)
      {
        notesList.Add(NoteTranslator.ObjectToContract(note));
      }

      // Comparing y to x sorts in descending order, newest note first. Every translated note must
      // have a DateCreated value, since .Value on an empty nullable throws
      // InvalidOperationException.
      notesList.Sort((x, y) => y.DateCreated.Value.CompareTo(x.DateCreated.Value));

      return notesList.ToArray();
    }

    private static int[] GetRelatedDocumentIDs(Document document)
    {
      // Returns an empty array, not null, when the collection has no entries.
      return document.DocumentRelatedDocumentsCollection.Cast<OblaVo.Bacchus.BusinessObjects.Documents.DocumentRelatedDocument>().Select(d => d.ID).ToArray();
    }
  }
}
