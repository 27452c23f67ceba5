/*
 * Supplies the path tables and one special case for CriteriaPathTranslatorBase, rewriting paths
 * that appear in search criteria into paths on the searched object. TranslateCollection handles
 * one exact collection path itself and passes every other path to the base class.
 * GetCollectionPaths and GetPropertyPaths each build a fresh dictionary from a source path to a
 * target path on every call, so nothing is shared between calls or instances. Many targets start
 * at RaisedAgainstRevision, which sends a criterion written against a document revision through
 * that reference. Others are shorter paths such as Status.ID, NoteText or ApprovalItems.
 */
using System;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Filters
{
	/// <summary>
	/// Has no fields, so all mapping data is in the string literals below; changing a translation
	/// means editing dictionary entries, not adding state.
	/// </summary>
	public class ChangeRequestSearchTranslator : CriteriaPathTranslatorBase
	{
		/// <summary>
		/// Works on one event argument at a time and gives its result by assigning e.TargetPath
		/// rather than returning a value, so the caller reads the rewritten path back from e.
		/// </summary>
		protected override void TranslateCollection(TranslateTargetPathEventArgs e)
		{
			// string.Equals is an ordinal, case-sensitive, whole-string match, so only the exact
			// path ChangeRequests.ChangeRequest becomes RaisedAgainstRevision.ChangeRequests. A
			// longer path such as ChangeRequests.ChangeRequest.DocumentID is not touched by this
			// branch and goes to the base.
			if (e.TargetPath.Equals("ChangeRequests.ChangeRequest"))
				e.TargetPath = "RaisedAgainstRevision.ChangeRequests";
			else
				base.TranslateCollection(e);
		}

		/// <summary>
		/// Builds the collection table, where each key is a collection path as written in incoming
		/// criteria and each value is the collection member to use instead.
		/// </summary>
		protected override IDictionary<string, string> GetCollectionPaths()
		{
			// A new dictionary is built on every call, so a caller can modify the returned map
			// without affecting later calls. Add throws ArgumentException on a repeated key, so
			// every new key must be distinct.
			var collections = new Dictionary<string, string>();
			// Example: a criterion on ChangeRequests.ChangeRequest.DocumentID.Revision.CopyHolder
			// is redirected to RaisedAgainstRevision.CopyHolders.
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.Revision.CopyHolder", "RaisedAgainstRevision.CopyHolders");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.Revision.NotifiedOnly", "RaisedAgainstRevision.NotifiedOnlys");
			collections.Add("ChangeRequests.DocumentRevisionCheckOut", "RaisedAgainstRevision.CheckOuts");
            collections.Add("ChangeRequests.ChangeRequest.DocumentID.Revision.ApprovalCycle", "RaisedAgainstRevision.ApprovalCycles");
            // These keys lack the leading ChangeRequests segment, and their values have no
            // RaisedAgainstRevision root. In the key path they sit one level below the
            // ApprovalCycle entry, and the DocumentReviewAction key likewise sits below
            // DocumentReview.
            collections.Add("ChangeRequest.DocumentID.Revision.ApprovalCycle.ApprovalItem", "ApprovalItems");
            collections.Add("ChangeRequest.DocumentID.Revision.ApprovalCycle.ApprovalCycleNote", "ApprovalCycleNotes");
            collections.Add("ChangeRequests.ChangeRequest.DocumentID.DocumentNote", "RaisedAgainstRevision.Document.Notes");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.DocumentReview", "RaisedAgainstRevision.Document.Reviews");
            collections.Add("ChangeRequest.DocumentID.DocumentReview.DocumentReviewAction", "Actions");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.RelatedAreaOfStandard", "RaisedAgainstRevision.Document.RelatedAreaOfStandards");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.RelatedDocument", "RaisedAgainstRevision.Document.RelatedDocuments");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.RelatedProcess", "RaisedAgainstRevision.Document.RelatedProcesses");
			collections.Add("ChangeRequests.ChangeRequest.DocumentID.RelatedDepartment", "RaisedAgainstRevision.Document.RelatedDepartments");
			// Unlike the document entries, this value does not go through RaisedAgainstRevision;
			// folder membership is read from ChangeRequestFolders directly.
			collections.Add("ChangeRequests.ChangeRequest.ChangeRequestFolderChangeRequest", "ChangeRequestFolders");
			
			// This key starts at ChangeRequests.Document rather than
			// ChangeRequests.ChangeRequest.DocumentID, and its value Document.Revisions has no
			// RaisedAgainstRevision prefix.
			collections.Add("ChangeRequests.Document.Revision", "Document.Revisions");
			collections.Add("ChangeRequests.ChangeRequest.OwnerPersonID.PersonGroup", "OwnerPerson.PersonGroups");

            return collections;
		}

		/// <summary>
		/// Builds the property table, where each key is a property path from incoming criteria and
		/// each value is the path to compare against. As with the collections, a fresh dictionary
		/// is returned per call and keys must be unique.
		/// </summary>
		protected override IDictionary<string, string> GetPropertyPaths()
		{
			var properties = new Dictionary<string, string>();			

			// Reference keys map to their ID member, so a value given for Status is compared with
			// Status.ID. Paired .Name and .FullName keys map to the matching text member instead.
			properties.Add("Status", "Status.ID");
			properties.Add("OwnerPerson", "OwnerPerson.ID");

			// Drops the ChangeRequestFolderChangeRequest prefix, leaving the bare
			// ChangeRequestFolderID member.
			properties.Add("ChangeRequestFolderChangeRequest.ChangeRequestFolderID", "ChangeRequestFolderID");
			
			properties.Add("Document.DocumentType", "RaisedAgainstRevision.Document.DocumentType.ID");
			properties.Add("Document.DocumentType.Name", "RaisedAgainstRevision.Document.DocumentType.Name");

			properties.Add("DocumentRevisionCheckOut.CheckOutPerson", "CheckOutPerson.ID");
			properties.Add("DocumentRevisionCheckOut.CheckOutPerson.FullName", "CheckOutPerson.FullName");
			
			// Each Document.Revision.X key becomes RaisedAgainstRevision.X, so
			// Document.Revision.Title becomes RaisedAgainstRevision.Title. Document.Number goes
			// one step further, to RaisedAgainstRevision.Document.Number.
			properties.Add("Document.Revision.ActiveDateTime", "RaisedAgainstRevision.ActiveDateTime");
			properties.Add("Document.Revision.AuthorPerson", "RaisedAgainstRevision.AuthorPerson.ID");
			properties.Add("Document.Revision.AuthorPerson.FullName", "RaisedAgainstRevision.AuthorPerson.FullName");
			properties.Add("Document.Revision.ChangeDetails", "RaisedAgainstRevision.ChangeDetails");
			properties.Add("Document.Revision.AttachmentName", "RaisedAgainstRevision.AttachmentName");
			properties.Add("Document.Revision.Keywords", "RaisedAgainstRevision.Keywords");
			properties.Add("Document.Number", "RaisedAgainstRevision.Document.Number");
			properties.Add("Document.Revision.OwnerPerson", "RaisedAgainstRevision.OwnerPerson.ID");
			properties.Add("Document.Revision.OwnerPerson.FullName", "RaisedAgainstRevision.OwnerPerson.FullName");
			properties.Add("Document.Revision.ReviewDateTime", "RaisedAgainstRevision.ReviewDateTime");
			properties.Add("Document.Revision.RevisionReference", "RaisedAgainstRevision.RevisionReference");
			// The target here is the single member RaisedAgainstRevision.StatusID, whereas the
			// .Name entry below goes through the Status reference.
			properties.Add("Document.Revision.Status", "RaisedAgainstRevision.StatusID");
			properties.Add("Document.Revision.Status.Name", "RaisedAgainstRevision.Status.Name");
			properties.Add("Document.Revision.Title", "RaisedAgainstRevision.Title");
			properties.Add("Document.Revision.ImplementByDateTime", "RaisedAgainstRevision.ImplementByDateTime");
			properties.Add("Document.Revision.CreatedByPerson", "RaisedAgainstRevision.CreatedByPerson.ID");
			properties.Add("Document.Revision.CreatedByPerson.FullName", "RaisedAgainstRevision.CreatedByPerson.FullName");
			// Maps to the top-level StatusID without RaisedAgainstRevision, so this entry is
			// separate from the Document.Revision.Status entry above.
			properties.Add("Revision.Status", "StatusID");
			properties.Add("Document.Revision.ChangeAttachmentName", "RaisedAgainstRevision.ChangeAttachmentName");

            // The four user defined field keys map to the reference itself with no .ID suffix, and
            // their .Name keys map to the reference's Name. The fifth field is a person and uses
            // FullName.
            properties.Add("Document.UserDefinedField1", "RaisedAgainstRevision.Document.UserDefinedField1");
            properties.Add("Document.UserDefinedField1.Name", "RaisedAgainstRevision.Document.UserDefinedField1.Name");
            properties.Add("Document.UserDefinedField2", "RaisedAgainstRevision.Document.UserDefinedField2");
            properties.Add("Document.UserDefinedField2.Name", "RaisedAgainstRevision.Document.UserDefinedField2.Name");
            properties.Add("Document.UserDefinedField3", "RaisedAgainstRevision.Document.UserDefinedField3");
            properties.Add("Document.UserDefinedField3.Name", "RaisedAgainstRevision.Document.UserDefinedField3.Name");
            properties.Add("Document.UserDefinedField4", "RaisedAgainstRevision.Document.UserDefinedField4");
            properties.Add("Document.UserDefinedField4.Name", "RaisedAgainstRevision.Document.UserDefinedField4.Name");
            properties.Add("Document.UserDefinedField5Person", "RaisedAgainstRevision.Document.UserDefinedField5Person");
            properties.Add("Document.UserDefinedField5Person.FullName", "RaisedAgainstRevision.Document.UserDefinedField5Person.FullName");

			// From here most values have no RaisedAgainstRevision root. Their keys end in segments
			// that also appear in GetCollectionPaths keys, such as RelatedAreaOfStandard,
			// DocumentNote, ApprovalCycle and CopyHolder, and the values are short paths like
			// AreaOfStandard.ID.
			properties.Add("Document.RelatedAreaOfStandard.AreaOfStandard", "AreaOfStandard.ID");
			properties.Add("Document.RelatedAreaOfStandard.AreaOfStandard.Name", "AreaOfStandard.Name");
			
			properties.Add("Document.RelatedDepartment.Department", "Department.ID");
			properties.Add("Document.RelatedDepartment.Department.Name", "Department.Name");
			
			properties.Add("Document.RelatedDocument.RelatedDocument", "RelatedDocument.ID");
			properties.Add("Document.RelatedDocument.RelatedDocument.Number", "RelatedDocument.Number");
							
			properties.Add("Document.RelatedProcess.Process", "Process.ID");
			properties.Add("Document.RelatedProcess.Process.Name", "Process.Name");
			
			properties.Add("Document.DocumentNote.NoteText", "NoteText");
			properties.Add("Document.DocumentNote.NoteSubject", "NoteSubject");
			properties.Add("Document.DocumentNote.CreatedByPerson", "CreatedByPerson.ID");
			properties.Add("Document.DocumentNote.CreatedByPerson.FullName", "CreatedByPerson.FullName");

            properties.Add("Revision.ApprovalCycle.Revision.Title", "Revision.Title");
            properties.Add("Revision.ApprovalCycle.StartDateTime", "StartDateTime");
            properties.Add("Revision.ApprovalCycle.Status", "Status.ID");
            properties.Add("Revision.ApprovalCycle.Status.Name", "Status.Name");

            properties.Add("Revision.ApprovalCycle.InitiatorPerson", "InitiatorPerson.ID");
            properties.Add("Revision.ApprovalCycle.InitiatorPerson.FullName", "InitiatorPerson.FullName");

            properties.Add("Revision.ApprovalCycle.ApprovalItem.NotifiedPerson", "NotifiedPerson.ID");
            properties.Add("Revision.ApprovalCycle.ApprovalItem.NotifiedPerson.FullName", "NotifiedPerson.FullName");

            properties.Add("Revision.ApprovalCycle.ApprovalItem.RespondedByPerson", "RespondedByPerson.ID");
            properties.Add("Revision.ApprovalCycle.ApprovalItem.RespondedByPerson.FullName", "RespondedByPerson.FullName");

            properties.Add("Revision.ApprovalCycle.ApprovalItem.NotifyDateTime", "NotifyDateTime");
            properties.Add("Revision.ApprovalCycle.ApprovalItem.ResponseDateTime", "ResponseDateTime");
            properties.Add("Revision.ApprovalCycle.ApprovalItem.Response", "Response");
            properties.Add("Revision.ApprovalCycle.ApprovalItem.ResponseName", "ResponseName");

            // This value repeats the one for Document.DocumentNote.NoteText. Duplicate values are
            // allowed; only the keys must differ.
            properties.Add("Revision.ApprovalCycle.ApprovalCycleNote.NoteText", "NoteText");
            properties.Add("Revision.ApprovalCycle.ApprovalCycleNote.NoteSubject", "NoteSubject");
            properties.Add("Revision.ApprovalCycle.ApprovalCycleNote.CreatedByPerson", "CreatedByPerson.ID");
            properties.Add("Revision.ApprovalCycle.ApprovalCycleNote.CreatedByPerson.FullName", "CreatedByPerson.FullName");
            
            // CopyType maps to the member itself with no .ID, while the Person and
            // AcknowledgedByPerson keys below map to .ID.
            properties.Add("Document.Revision.CopyHolder.CopyType", "CopyType");
			properties.Add("Document.Revision.CopyHolder.CopyType.Name", "CopyType.Name");
			properties.Add("Document.Revision.CopyHolder.AcknowledgedDateTime", "AcknowledgedDateTime");
			properties.Add("Document.Revision.CopyHolder.NotifiedDateTime", "NotifiedDateTime");
			properties.Add("Document.Revision.CopyHolder.CopyNumber", "CopyNumber");
			properties.Add("Document.Revision.CopyHolder.Person", "Person.ID");
			properties.Add("Document.Revision.CopyHolder.Person.FullName", "Person.FullName");
			properties.Add("Document.Revision.CopyHolder.AcknowledgedByPerson", "AcknowledgedByPerson.ID");
			properties.Add("Document.Revision.CopyHolder.AcknowledgedByPerson.FullName", "AcknowledgedByPerson.FullName");
			// Department, Customer and Supplier go one level further through Person before taking
			// ID, for example Person.Department.ID.
			properties.Add("Document.Revision.CopyHolder.Person.Department", "Person.Department.ID");
			properties.Add("Document.Revision.CopyHolder.Person.Customer", "Person.Customer.ID");
			properties.Add("Document.Revision.CopyHolder.Person.Supplier", "Person.Supplier.ID");
			properties.Add("Document.Revision.CopyHolder.Comment", "Comment");

			properties.Add("Document.Revision.NotifiedOnly.NotifiedDateTime", "NotifiedDateTime");
			properties.Add("Document.Revision.NotifiedOnly.Person", "Person.ID");
			properties.Add("Document.Revision.NotifiedOnly.Person.FullName", "Person.FullName");
			properties.Add("Document.Revision.NotifiedOnly.Person.Department", "Person.Department.ID");
			properties.Add("Document.Revision.NotifiedOnly.Person.Customer", "Person.Customer.ID");
			properties.Add("Document.Revision.NotifiedOnly.Person.Supplier", "Person.Supplier.ID");
			properties.Add("Document.Revision.NotifiedOnly.Comment", "Comment");

            properties.Add("Document.DocumentReview.ReviewedDate", "ReviewedDate");
			properties.Add("Document.DocumentReview.ReviewedByPerson", "ReviewedByPerson.ID");
			properties.Add("Document.DocumentReview.ReviewedByPerson.FullName", "ReviewedByPerson.FullName");
			properties.Add("Document.DocumentReview.Comment", "Comment");
			properties.Add("Document.DocumentReview.Outcome", "Outcome");
			properties.Add("Document.DocumentReview.Outcome.Name", "Outcome.Name");
			properties.Add("Document.DocumentReview.RevisionReference", "RevisionReference");

            properties.Add("DocumentReview.DocumentReviewAction.Comment", "Comment");
			properties.Add("DocumentReview.DocumentReviewAction.ActionRequired", "ActionRequired");
			// Key and value names differ here: ReviewedDateTime becomes ReviewedDate, and
			// TargetDateTime becomes TargetDate. Renaming a member on either side means updating
			// this entry.
			properties.Add("DocumentReview.DocumentReviewAction.ReviewedDateTime", "ReviewedDate");
			properties.Add("DocumentReview.DocumentReviewAction.TargetDateTime", "TargetDate");
			properties.Add("DocumentReview.DocumentReviewAction.ReviewerPerson", "ReviewerPerson.ID");
			properties.Add("DocumentReview.DocumentReviewAction.ReviewerPerson.FullName", "ReviewerPerson.FullName");
			// The key starts at OwnerPerson rather than Document, matching the
			// OwnerPerson.PersonGroups collection entry, and maps to the bare Group member.
			properties.Add("OwnerPerson.PersonGroup.Group", "Group");

            return properties;
		}
	}
}
