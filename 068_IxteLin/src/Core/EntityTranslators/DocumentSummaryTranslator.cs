/*
 * Converts documents in both directions. ObjectToContract flattens a business Document into a
 * DocumentSummary, using private helpers to find the current revision's ID, the latest note date
 * and a default attachment item. UpdateObjectFromContract applies a partial contract Document onto
 * an existing business Document and overwrites only what the caller supplied. Nullable values need
 * HasValue, reference values must be non-null, and LorbeLiaDataType wrappers must be both non-null
 * and IsSet. The current user is read from the thread principal, which must carry a
 * BacchusIdentity.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Documents;

using IxteLin.Core.Utils;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Core;

using Document = OblaVo.Bacchus.BusinessObjects.Documents.Document;

namespace IxteLin.Core.EntityTranslators
{
  public class DocumentSummaryTranslator
  {
    /// <summary>
    /// canView is copied through unchanged from the caller. RevisionReference is wrapped with IsSet
    /// true even when the business value is null, so the contract always reports it as supplied.
    /// Status is cast by numeric value between the two status enums.
    /// </summary>
    internal static DocumentSummary ObjectToContract(Document boDocument, bool canView)
    {
      return new DocumentSummary
      {
        ActiveDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.ActiveDateTime),
        DocumentDeleted = boDocument.DocumentDeleted,
        DocumentTypeDescription = boDocument.DocumentTypeDescription,
        FriendlyName = boDocument.FriendlyName,
        ID = boDocument.DocumentID,
        HasDraftRevision = boDocument.HasDraftRevision,
        HasDraftApprovedRevision = boDocument.HasDraftApprovedRevision,
        ImplementByDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.ImplementByDateTime),
        Number = boDocument.Number,
        ReviewDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.ReviewDateTime),
        RevisionReference = new LorbeLiaDataType<string>
        {
          IsSet = true,
          Value = boDocument.RevisionReference
        },
        Status = (IxteLin.Contracts.Data.DocumentStatusType)boDocument.StatusID,
        StatusName = boDocument.StatusName,
        SubmissionDateTime = NullDateHelper.DateTimeToNullableDateTime(boDocument.SubmissionDateTime),
        Title = boDocument.Title,
        RevisionID = GetRevisionID(boDocument),
        LastNoteAddedDate = GetLastNoteAddedDate(boDocument),
        HasAttachedFiles = boDocument.HasAttachedFiles,
        DefaultAttachmentStorageType = DocumentAttachmentTranslator.GetStorageType(boDocument.DocumentAttachment.StorageType),
        DefaultDocumentAttachmentItem = GetDefaultAttachmentItem(boDocument),
        CanView = canView
      };
    }

    /// <summary>
    /// Scans the revisions in collection order and returns the ID of the first one whose
    /// RevisionReference compares equal to the document's own. For example, reference "B" among
    /// revisions A, B and C yields B's ID. Returns null when nothing matches or the collection is
    /// empty.
    /// </summary>
    private static int? GetRevisionID(Document boDocument)
    {
      foreach (RORevision item in boDocument.RevisionsCollection)
      {
        if (item.RevisionReference.CompareTo(boDocument.RevisionReference) == 0)
        {
          return item.ID;
        }
      }

      return null;
    }

    /// <summary>
    /// Keeps the largest tick count seen across the notes. Because the count starts at zero, an
    /// empty notes collection gives null rather than DateTime.MinValue.
    /// </summary>
    private static DateTime? GetLastNoteAddedDate(Document boDocument)
    {

      long latestDateTicks = 0;

      foreach (DocumentNote item in boDocument.DocumentNotesCollection)
      {
        if (item.DateTimeCreated.Ticks > latestDateTicks)
        {
          latestDateTicks = item.DateCreatedDateTime.Ticks;
        }
      }

      if (latestDateTicks > 0)
        return new DateTime(latestDateTicks);

      return null; 
    }

    /// <summary>
    /// Returns null when there is no attachment. With exactly one item, that item is returned
    /// whatever DefaultAttachmentItem holds. With zero or several items, DefaultAttachmentItem is
    /// used, and the as cast turns a missing or differently typed default into null.
    /// </summary>
    private static Contracts.Data.DocumentAttachmentItem GetDefaultAttachmentItem(Document boDocument)
    {
      if (boDocument.DocumentAttachment != null)
      {
        if (boDocument.DocumentAttachment.AttachmentItems.Count == 1)
        {
          return DocumentAttachmentItemTranslator.ObjectToContract(boDocument.DocumentAttachment.AttachmentItems[0] as OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachmentItem);
        }
        else
        {
          OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachmentItem defaultItem = boDocument.DocumentAttachment.DefaultAttachmentItem as OblaVo.Bacchus.BusinessObjects.Documents.DocumentAttachmentItem;
          if (defaultItem != null)
          {
            return DocumentAttachmentItemTranslator.ObjectToContract(defaultItem);
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Mutates the passed Document in place and never assigns a new instance to the ref parameter.
    /// Empty strings count as supplied, so a caller can clear a text field by sending an empty
    /// string, while sending null leaves the field unchanged.
    /// </summary>
    internal static void UpdateObjectFromContract(ref Document to, Contracts.Data.Document from)
    {
      int currentUserID = GetCurrentUserID();

      if(from.ActiveDateTime.HasValue)
      {
        to.ActiveDateTime = from.ActiveDateTime.Value;
      }
      if(from.AuthorPersonID.HasValue)
      {
        to.AuthorPersonID = from.AuthorPersonID.Value;
      }
      if (from.ChangeDetails != null)
      {
        to.ChangeDetails = from.ChangeDetails;
      }
      if ((from.CreatedByPersonID != null) && (from.CreatedByPersonID.IsSet))
      {
        to.CreatedByPersonID = from.CreatedByPersonID.Value;
      }
      if (from.DoCheckIn.HasValue)
      {
        to.DoCheckIn = from.DoCheckIn.Value;
      }
      if (from.DocumentTypeID.HasValue)
      {
        to.DocumentTypeID = from.DocumentTypeID.Value;
      }
      if (from.IsOnlyVisibleToAuthor.HasValue)
      {
        to.IsOnlyVisibleToAuthor = from.IsOnlyVisibleToAuthor.Value;
      }
      if (from.Keywords != null)
      {
        to.Keywords = from.Keywords;
      }
      if (from.Number != null)
      {
        to.Number = from.Number;
      }
      else if (from.DocumentTypeID.HasValue)
      {
        // When no Number is sent but a DocumentTypeID is, the number comes from that type's
        // settings. For example, Number null and DocumentTypeID 7 fetches the settings for type 7
        // and takes its DocumentNumber. With neither supplied, Number stays unchanged.
        OblaVo.Bacchus.BusinessObjects.Documents.DocumentTypeSettingsFetcher fetcher = OblaVo.Bacchus.BusinessObjects.Documents.DocumentTypeSettingsFetcher.GetDocumentTypeSettingsFetcher(from.DocumentTypeID.Value, true, false, false);
        to.Number = fetcher.DocumentNumber;
      }
      if (from.OwnerPersonID.HasValue)
      {
        to.OwnerPersonID = from.OwnerPersonID.Value;
      }
      if(from.PersonTrainingEventRenewBy.HasValue)
      {
        to.PersonTrainingEventRenewBy = from.PersonTrainingEventRenewBy.Value;
      }
      if(from.RenewPeronTrainingEvents.HasValue)
      {
        to.RenewPeronTrainingEvents = from.RenewPeronTrainingEvents.Value;
      }
      if ((from.RevisionReference != null) && (from.RevisionReference.IsSet))
      {
        to.RevisionReference = from.RevisionReference.Value;
      }
      if (from.Status.HasValue)
      {
        // Cast by numeric value, so the contract and business status enums must share numbers.
        to.StatusID = (OblaVo.Bacchus.BusinessObjects.Documents.DocumentStatus)from.Status.Value;
      }
      if (from.Title != null)
      {
        to.Title = from.Title;
      }
      if (from.UserDefinedField1Description != null)
      {
        to.UserDefinedField1Description = from.UserDefinedField1Description;
      }
      if (from.UserDefinedField1ID.HasValue)
      {
        to.UserDefinedField1ID = from.UserDefinedField1ID.Value;
      }
      if (from.UserDefinedField2Description != null)
      {
        to.UserDefinedField2Description = from.UserDefinedField2Description;
      }
      if (from.UserDefinedField2ID.HasValue)
      {
        to.UserDefinedField2ID = from.UserDefinedField2ID.Value;
      }
      if (from.UserDefinedField3Description != null)
      {
        to.UserDefinedField3Description = from.UserDefinedField3Description;
      }
      if (from.UserDefinedField3ID.HasValue)
      {
        to.UserDefinedField3ID = from.UserDefinedField3ID.Value;
      }
      if (from.UserDefinedField4Description != null)
      {
        to.UserDefinedField4Description = from.UserDefinedField4Description;
      }
      if (from.UserDefinedField4ID.HasValue)
      {
        to.UserDefinedField4ID = from.UserDefinedField4ID.Value;
      }
      if (from.UserDefinedField5PersonID.HasValue)
      {
        to.UserDefinedField5PersonID = from.UserDefinedField5PersonID.Value;
      }
      if (from.UserDefinedField5PersonName != null)
      {
        to.UserDefinedField5PersonName = from.UserDefinedField5PersonName;
      }
    }

    /// <summary>
    /// Uses a direct cast, so a principal whose identity isn't a BacchusIdentity throws
    /// InvalidCastException instead of returning a default ID.
    /// </summary>
    private static int GetCurrentUserID()
    {
      BacchusIdentity idn = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
      return idn.UserID;
    }
   }
}
