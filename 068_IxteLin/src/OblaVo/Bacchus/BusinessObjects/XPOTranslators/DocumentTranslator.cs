/*
 * Converts a persisted document revision into an IxteLin Document contract. Scalar fields are
 * copied straight across, and a missing related object becomes -1. Each child collection is handed
 * item by item to that type's own translator and stored as an array. Revision-level values come
 * from boDocument itself, while document-wide data (ID, reviews, notes, related items, revision
 * list) is read through boDocument.Document. Approvers and approval notes come only from the last
 * approval cycle, and attachment details only when attachment items exist.
 */
using System.Security.Principal;
using System.Threading;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using IxteLin.Contracts.Data;
using Document = IxteLin.Contracts.Data.Document;
using DocumentStatusType = IxteLin.Contracts.Data.DocumentStatusType;
using ChangeRequest = IxteLin.Contracts.Data.ChangeRequest;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using CopyHolder = IxteLin.Contracts.Data.CopyHolder;
using DocumentAction = IxteLin.Contracts.Data.DocumentAction;
using BrokenRule = IxteLin.Contracts.Data.BrokenRule;
using DocumentRelatedDocument = OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentRelatedDocument;
using DocumentAreaOfStandard = OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentAreaOfStandard;
using NotifiedOnly = IxteLin.Contracts.Data.NotifiedOnly;
using DocumentReview = IxteLin.Contracts.Data.DocumentReview;
using Note = IxteLin.Contracts.Data.Note;
using ProcessDocument = OblaVo.Bacchus.BusinessObjects.XPO.Documents.ProcessDocument;
using Process = IxteLin.Contracts.Data.Process;
using DocumentDepartment = OblaVo.Bacchus.BusinessObjects.XPO.Documents.DocumentDepartment;
using DocumentStandard = IxteLin.Contracts.Data.DocumentStandard;
using Department = IxteLin.Contracts.Data.Department;
using ApprovalNote = IxteLin.Contracts.Data.ApprovalNote;
using Approver = IxteLin.Contracts.Data.Approver;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{	public class DocumentTranslator
	{
		internal static Document ObjectToContract(Revision boDocument)
		{
			// ID and DocumentID both carry the parent document's ID, while RevisionID carries this
			// revision's own ID. Null person, user-defined field or cycle references become -1;
			// LastCycleStatusID is -1 when either the current cycle or its status is missing.
			// Departments 3 and 7 give DocumentRelatedDepartmentID "3,7", and none gives an empty
			// string. Status is a direct numeric cast of StatusID. DoCheckIn, DocumentDeleted and
			// RenewPeronTrainingEvents are fixed to false, and PersonTrainingEventRenewBy is
			// today's date.
			var document = new Document
			{
				ActiveDateTime = boDocument.ActiveDateTime		
 ,			 ApproverNotesCount = boDocument.ApproverNotesCount		
 ,			 ApproversCount = boDocument.ApproversCount		
 ,			 AttachmentName = boDocument.AttachmentName		
 ,			 AuthorPersonID = boDocument.AuthorPerson == null ? -1 : boDocument.AuthorPerson.ID		
 ,			 AuthorPersonName = boDocument.AuthorPersonName		
 ,			 CanAcknowledgeReceipt = boDocument.CanAcknowledgeReceipt		
 ,			 CanDistribute = boDocument.CanDistribute		
 ,			 CanRespond = boDocument.CanRespond		
 ,			 ChangeAttachmentName = boDocument.ChangeAttachmentName		
 ,			 ChangeDetails = boDocument.ChangeDetails		
 ,			 ChangeRequestsCount = boDocument.ChangeRequests.Count		
 ,			 CopyHoldersCount = boDocument.CopyHolders.Count		
 ,			 CreatedByPersonID = new LorbeLiaDataType<int>{IsSet=true, Value=boDocument.CreatedByPerson==null?-1:boDocument.CreatedByPerson.ID}
 ,			 DateCreated = boDocument.CreatedDateTime		
 ,			 DoCheckIn = false		
 ,			 DocumentDeleted = false		
 ,			 DocumentID = boDocument.Document.ID		
 ,			 DocumentRelatedDepartmentID = string.Join(",",boDocument.Document.RelatedDepartments.Select(d=>d.Department.ID))	
 ,			 DocumentTypeDescription = boDocument.DocumentTypeDescription		
 ,			 DocumentTypeID = boDocument.Document.DocumentType.ID		
 ,			 FriendlyName = boDocument.FriendlyName		
 ,			 HasAttachedFiles = boDocument.AttachmentItems.Any()		
 ,			 HasDraftRevision = boDocument.Document.HasDraftRevision		
 ,			 HasDraftText = boDocument.HasDraftText 		
 ,			 HasDraftApprovedRevision = boDocument.Document.HasDraftApprovedRevision		
 ,			 HasDraftApprovedText = boDocument.HasDraftApprovedText		
 ,			 ID = boDocument.Document.ID		
 ,			 ImplementByDateTime = boDocument.ImplementByDateTime
 ,			 IsCheckedOut =  boDocument.IsCheckedOut		
 ,			 IsOnlyVisibleToAuthor = boDocument.IsOnlyVisibleToAuthor		
 ,			 Keywords = boDocument.Keywords		
 ,			 LastCycleStatusID = boDocument.CurrentApprovalCycle == null || boDocument.CurrentApprovalCycle.Status == null?-1 : boDocument.CurrentApprovalCycle.Status.ID		
 ,			 Number = boDocument.Number		
 ,			 OwnerPersonID = boDocument.OwnerPerson == null ? -1 : boDocument.OwnerPerson.ID		
 ,			 OwnerPersonName = boDocument.OwnerPersonName		
 ,			 PersonTrainingEventRenewBy = DateTime.Today		
 ,			 RenewPeronTrainingEvents = false		
 ,			 ReviewsCount = boDocument.Document.Reviews.Count		
 ,			 ReviewDateTime = boDocument.ReviewDateTime		
 ,			 RevisionReference = new LorbeLiaDataType<string>{IsSet=true, Value= boDocument.RevisionReference}
 ,			 Status = (DocumentStatusType)boDocument.StatusID		
 ,			 StatusName = boDocument.StatusName		
 ,			 SubmissionDateTime = boDocument.SubmissionDateTime		
 ,			 Title = boDocument.Title		
 ,			 UserDefinedField1Description = boDocument.UserDefinedField1Description		
 ,			 UserDefinedField1ID = boDocument.Document.UserDefinedField1 == null ? -1 : boDocument.Document.UserDefinedField1.ID		
 ,			 UserDefinedField2Description = boDocument.UserDefinedField2Description		
 ,			 UserDefinedField2ID = boDocument.Document.UserDefinedField2 == null ? -1 : boDocument.Document.UserDefinedField2.ID		
 ,			 UserDefinedField3Description = boDocument.UserDefinedField3Description		
 ,			 UserDefinedField3ID = boDocument.Document.UserDefinedField3 == null ? -1 : boDocument.Document.UserDefinedField3.ID		
 ,			 UserDefinedField4Description = boDocument.UserDefinedField4Description		
 ,			 UserDefinedField4ID = boDocument.Document.UserDefinedField4 == null ? -1 : boDocument.Document.UserDefinedField4.ID		
 ,			 UserDefinedField5PersonID = boDocument.Document.UserDefinedField5Person == null ? -1 : boDocument.Document.UserDefinedField5Person.ID		
 ,			 UserDefinedField5PersonName = boDocument.Document.UserDefinedField5PersonName		
 ,			 RevisionID = boDocument.ID
				,			 Version = boDocument.Version.ToString()
			};

			// No rules are evaluated here, so the broken-rules array is always empty.
			var brokenRules = new List<BrokenRule>();
			document.BrokenRulesCollection = brokenRules.ToArray();

			var documentActions = new List<DocumentAction>();
			// This loop and the ones after it keep the source collection's enumeration order; only
			// notes are reordered.
			foreach (var da in boDocument.DocumentActions)
			{
				documentActions.Add(DocumentActionTranslator.ObjectToContract(da));
			}
			document.DocumentActionsCollection = documentActions.ToArray();

			var changeRequests = new List<ChangeRequest>();
			// Same ChangeRequests collection as ChangeRequestsCount above, so the count matches
			// this array's length.
			foreach (var bo in boDocument.ChangeRequests)
			{
				changeRequests.Add(ChangeRequestTranslator.ObjectToContract(bo));
			}
			document.ChangeRequestsCollection = changeRequests.ToArray();

			var copyHolders = new List<CopyHolder>();
			foreach (var db in boDocument.CopyHolders)
			{
				copyHolders.Add(CopyHolderTranslator.ObjectToContract(db));
			}
			document.CopyHoldersCollection = copyHolders.ToArray();

			var notifiedOnly = new List<NotifiedOnly>();
			foreach (var ds in boDocument.NotifiedOnlys)
			{
				notifiedOnly.Add(NotifiedOnlyTranslator.ObjectToContract(ds));
			}
			document.NotifiedOnlyCollection = notifiedOnly.ToArray();

			var documentReviews = new List<DocumentReview>();
			// Reviews, notes and related items below belong to the document, so every revision of
			// it yields the same lists.
			foreach (var id in boDocument.Document.Reviews)
			{
				documentReviews.Add(DocumentReviewTranslator.ObjectToContract(id));
			}
			document.DocumentReviewsCollection = documentReviews.ToArray();

			var notes = new List<Note>();
			foreach (var documentNote in boDocument.Document.Notes)
			{
				notes.Add(NoteTranslator.ObjectToContract(documentNote));
			}
			// Comparing y to x sorts newest first: notes created on day 1 and day 5 end up as day
			// 5, then day 1. Each note must have a DateCreated value for .Value to be read.
			notes.Sort((x,y) => y.DateCreated.Value.CompareTo(x.DateCreated.Value));
			document.DocumentNotesCollection = notes.ToArray();

			var documentRelatedDocuments = new List<int>();
			// Only the ID of the linked RelatedDocument is kept, not a full contract.
			foreach (var drd in boDocument.Document.RelatedDocuments)
			{
				documentRelatedDocuments.Add(drd.RelatedDocument.ID);
			}
			document.DocumentRelatedDocumentsIDs = documentRelatedDocuments.ToArray();

			var processDocuments = new List<Process>();
			foreach (var bo in boDocument.Document.RelatedProcesses)
			{
				processDocuments.Add(ProcessTranslator.ObjectToContract(bo));
			}
			document.DocumentRelatedProcessesCollection = processDocuments.ToArray();

			var documentDepartments = new List<Department>();
			// This is the same RelatedDepartments source that built the comma-separated
			// DocumentRelatedDepartmentID string.
			foreach (var bo in boDocument.Document.RelatedDepartments)
			{
				documentDepartments.Add(DepartmentTranslator.ObjectToContract(bo));
			}
			document.DocumentRelatedDepartmentsCollection = documentDepartments.ToArray();

			var documentAreaOfStandards = new List<DocumentStandard>();
			foreach (var bo in boDocument.Document.RelatedAreaOfStandards)
			{
				documentAreaOfStandards.Add(DocumentStandardTranslator.ObjectToContract(bo));
			}
			document.DocumentRelatedStandardsCollection = documentAreaOfStandards.ToArray();

			var documentRevisions = new List<int>();
			// Collects the IDs of every revision recorded on the parent document.
			foreach (var rev in boDocument.Document.Revisions)
			{
				documentRevisions.Add(rev.ID);
			}
			document.RevisionIDs = documentRevisions.ToArray();

			// When there are no approvers, Approvers and ApprovalNotes are not assigned here and
			// keep whatever the contract defaults them to.
			if (boDocument.ApproversCount > 0)
			{
				// The last entry in ApprovalCycles is taken as the cycle whose approvers and notes
				// are reported.
				var cycle = boDocument.ApprovalCycles[boDocument.ApprovalCycles.Count - 1];

				var approvers = new List<Approver>();
				foreach (var ai in cycle.ApprovalItems)
				{
					approvers.Add(ApproverTransaltor.ObjectToContract(ai));
				}
				document.Approvers = approvers.ToArray();

				var approvalNotes = new List<ApprovalNote>();
				foreach (var acn in cycle.ApprovalCycleNotes)
				{
					approvalNotes.Add(ApprovalNoteTranslator.ObjectToContract(acn));
				}
				document.ApprovalNotes = approvalNotes.ToArray();
			}

			// Attachment data is built from the whole revision, and only when it has at least one
			// attachment item, which matches HasAttachedFiles.
			if (boDocument.AttachmentItems.Any())
			{
				document.DocumentAttachment = DocumentAttachmentTranslator.ObjectToContract(boDocument);
			}

			return document;
		}

		/// <summary>
		/// Reads the user ID from the thread's current principal. The identity must be a
		/// BacchusIdentity, or the cast throws InvalidCastException.
		/// </summary>
		private static int GetCurrentUserID()
		{
			return ((BacchusIdentity)Thread.CurrentPrincipal.Identity).UserID;
		}
	}
}
