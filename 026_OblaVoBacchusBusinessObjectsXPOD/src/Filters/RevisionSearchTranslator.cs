/*
 * Rewrites search conditions into XPO criteria for querying revisions by overriding hooks of
 * CriteriaPathTranslatorBase. TranslatePath remaps one target path and hands every other path to
 * the base. The two dictionaries give the base the collection and property paths to substitute.
 * CustomiseCriteria then adjusts the result for each source condition: when nothing was built, it
 * creates an attachment full-text search or a current-approval-cycle function call. When a
 * condition described as 371 yields an ActiveDateTime range, it adds a revision-status
 * requirement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Filters
{
	/// <summary>
	/// Declares no fields, so each override works only from its arguments and the dictionaries are
	/// rebuilt on each call.
	/// </summary>
	public class RevisionSearchTranslator : CriteriaPathTranslatorBase
	{
		/// <summary>
		/// The whole path must match exactly and case-sensitively: "Revision.ApprovalCycle" becomes
		/// "ID", while "Revision.ApprovalCycle.Status" or any other path goes to the base to
		/// translate.
		/// </summary>
		protected override void TranslatePath(TranslateTargetPathEventArgs e)
		{
			if (e.TargetPath.Equals("Revision.ApprovalCycle"))
				e.TargetPath = "ID";
			else
				base.TranslatePath(e);
		}

		/// <summary>
		/// Returns at once for anything but a SimpleCondition, leaving e untouched. A null
		/// e.Criteria means nothing has been built for the condition yet, so the two special fields
		/// are tried. A non-null one can only be extended by the 371 rule below.
		/// </summary>
		protected override void CustomiseCriteria(CustomCriteriaEventArgs e)
		{
			var sourceCondition = e.SourceCondition as SimpleCondition;
			if (sourceCondition == null) return;
			// Both tests below run in turn, but their field names differ, so at most one can set
			// e.Criteria for a given condition.
			if (e.Criteria == null)
			{
				// Requires exactly one value, and it must be a string; several values, a null
				// value or a non-string leaves e.Criteria null.
				if (sourceCondition.FieldName.Equals("Document.Revision.RevisionAttachmentItem.FileData")
				    && sourceCondition.Values.Count == 1
				    && sourceCondition.Values[0] is string)
				{
					var searchCriteria = sourceCondition.Values[0] as string;
					// Spaces become AND so every word must match: "quality manual" becomes
					// "quality AND manual". Dropping empty entries stops leading, trailing or
					// repeated spaces from producing a dangling AND; no words means no criteria.
					var words = searchCriteria.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					// Whitespace-only input returns here with e.Criteria still null and
					// ReplaceWholeExpression unchanged.
					if (words.Length == 0) return;
					searchCriteria = string.Join(" AND ", words);
					// Builds a call to the custom function named FullTextContains on FileData with
					// the joined words, e.g. FullTextContains(FileData, 'quality AND manual').
					var inner = new FunctionOperator(
							FunctionOperatorType.Custom,
							new OperandValue("FullTextContains"),
							new OperandProperty("FileData"),
							new OperandValue(searchCriteria)
							);
					// ContainsOperator over the AttachmentItems collection is true when at least
					// one attachment item satisfies the inner call, so a revision matches if any
					// one of its items passes the full-text test.
					e.Criteria = new ContainsOperator(new OperandProperty("AttachmentItems"), inner);
					// Only this branch sets ReplaceWholeExpression; the approval-cycle branch
					// leaves it as it came in.
					e.ReplaceWholeExpression = true;
				}
				
				// Here the sole value must be a Field rather than a literal, and its Format string
				// decides whether it is handled.
				if (sourceCondition.FieldName.Equals("Document.Revision.ApprovalCycle.ID")
				    && sourceCondition.Values.Count == 1
				    && sourceCondition.Values[0] is Field)
				{
					var field = sourceCondition.Values[0] as Field;
					// Only this exact format string is recognised; any other Field returns with
					// e.Criteria still null.
					if (!field.Format.Equals("dbo.GetCurrentApprovalCycleID({0})")) return;
					// Replaces the condition with the custom function GetCurrentApprovalCycleID
					// applied to ^.ID. In XPO criteria, ^ refers to the outer object of the
					// current context, so the ID passed comes from that outer object, not from the
					// approval cycle.
					e.Criteria = new FunctionOperator(
							FunctionOperatorType.Custom,
							new OperandValue("GetCurrentApprovalCycleID"),
							new OperandProperty("^.ID")
							);
				}
				
				// Returning here keeps the 371 rule from touching criteria this method has just
				// built.
				return;
			}
			// Hack to trim inactive documents - id 371
			if (!string.IsNullOrEmpty(sourceCondition.Description) 
			    && sourceCondition.Description.Equals("371"))
			{
				// Runs only when the translated criteria is a GroupOperator; a lone BinaryOperator
				// or any other shape is left as it is.
				var criteria = e.Criteria as GroupOperator;
				// Counts direct operands that are BinaryOperators whose left side is the
				// ActiveDateTime property, and exactly two are required. For example,
				// ActiveDateTime >= start and ActiveDateTime < end gives 2. Comparisons nested in
				// inner groups are not counted, and one or three comparisons skip the change.
				if (criteria != null
				    && criteria.Operands.OfType<BinaryOperator>().Select(op => op.LeftOperand).OfType<OperandProperty>()
				    .Count(p => p.PropertyName.Equals("ActiveDateTime")) == 2) {
					
					// Exists over Document.Revisions with StatusID equal to
					// (int)ApprovalStatus.CanRespond, which is 1 by declaration order. It holds
					// when any revision of the row's document has status ID 1.
					var revisionsRetrieve = new AggregateOperand(
					                                             "Document.Revisions",
					                                             Aggregate.Exists,
					                                             new BinaryOperator("StatusID", (int) ApprovalStatus.CanRespond)
					                                            );
					// A GroupOperator built from two operands defaults to AND, so the original
					// range must still hold alongside the Exists test. The original group is
					// nested as one operand, not flattened.
					e.Criteria = new GroupOperator(criteria, revisionsRetrieve);
					}
			}
		}

		/// <summary>
		/// Builds a new dictionary on every call, mapping dotted source collection paths to the
		/// collection property names used in criteria. Add throws on a repeated key, so each key
		/// must stay unique. Values may repeat, as the two OwnerPerson.PersonGroups entries do.
		/// </summary>
		protected override IDictionary<string, string> GetCollectionPaths()
		{
			var paths = new Dictionary<string, string>();
			paths.Add("Documents.ChangeRequest.DocumentID.Revision", "Revisions");
			paths.Add("Documents.ChangeRequest", "ChangeRequests");
			paths.Add("Documents.Document.DocumentNote", "Document.Notes");
			paths.Add("Documents.Document.Revision.CopyHolder", "CopyHolders");
			paths.Add("Documents.Document.Revision.NotifiedOnly", "NotifiedOnlys");
			paths.Add("Documents.Document.ChangeRequest", "Document.ChangeRequests");
			paths.Add("Documents.Document.Revision.DocumentRevisionCheckOut", "CheckOuts");
			paths.Add("Documents.Document.Revision.ApprovalCycle", "ApprovalCycles");
			// Keys start with Documents., Document. or Revision. exactly as written. The default
			// comparer matches keys exactly and case-sensitively, so a key applies only to a
			// source path spelled the same way.
			paths.Add("Document.Revision.ApprovalCycle.ApprovalItem", "ApprovalItems");
			paths.Add("Document.Revision.ApprovalCycle.ApprovalCycleNote", "ApprovalCycleNotes");
			paths.Add("Documents.Document.DocumentReview", "Document.Reviews");
			paths.Add("Document.DocumentReview.DocumentReviewAction", "Actions");
			paths.Add("Documents.DocumentReview", "Reviews");
			paths.Add("Documents.Document.RelatedAreaOfStandard", "Document.RelatedAreaOfStandards");
			paths.Add("Documents.Document.RelatedDocument", "Document.RelatedDocuments");
			paths.Add("Documents.Document.RelatedProcess", "Document.RelatedProcesses");
			paths.Add("Documents.Document.RelatedDepartment", "Document.RelatedDepartments");
			paths.Add("Documents.Document.Revision.DocumentTag", "DocumentTags");
			paths.Add("Documents.Document.DocumentFolderDocument", "Document.DocumentFolders");
			paths.Add("Documents.Document.Revision.DocumentAction", "DocumentActions");
			paths.Add("Documents.Document.Revision.RevisionAttachmentItem", "AttachmentItems");
			// Person-group entries step from a person reference into its PersonGroups collection;
			// the Group property inside is mapped in GetPropertyPaths.
			paths.Add("Documents.Document.Revision.OwnerPersonID.PersonGroup", "OwnerPerson.PersonGroups");
			paths.Add("Document.Revision.CopyHolder.PersonID.PersonGroup", "Person.PersonGroups");
			paths.Add("Revision.ApprovalCycle.ApprovalItem.NotifiedPersonID.PersonGroup", "NotifiedPerson.PersonGroups");
			paths.Add("Document.DocumentReview.ReviewedByPersonID.PersonGroup", "ReviewedByPerson.PersonGroups");
			paths.Add("Document.Revision.DocumentAction.OwnerPersonID.PersonGroup", "OwnerPerson.PersonGroups");

			return paths;
		}

		/// <summary>
		/// Builds a new dictionary on every call that maps dotted source property paths to property
		/// paths in criteria. A reference key usually maps to its .ID, as Revision.OwnerPerson
		/// becomes OwnerPerson.ID. Its .Name, .FullName or .Description key maps to that property
		/// instead. A duplicate key would make Add throw.
		/// </summary>
		protected override IDictionary<string, string> GetPropertyPaths()
		{
			var paths = new Dictionary<string, string>();
			paths.Add("DocumentFolderDocument.DocumentFolderID", "DocumentFolder.ID");
			paths.Add("DocumentType", "Document.DocumentType.ID");
			paths.Add("DocumentType.Name", "Document.DocumentType.Name");
			paths.Add("Revision.DocumentRevisionCheckOut.CheckOutPerson", "CheckOutPerson.ID");
			paths.Add("Revision.DocumentRevisionCheckOut.CheckOutPerson.FullName", "CheckOutPerson.FullName");
			// ActiveDateTime is the property name the 371 rule in CustomiseCriteria counts in
			// translated criteria.
			paths.Add("Revision.ActiveDateTime", "ActiveDateTime");
			paths.Add("Revision.ObsoleteDateTime", "ObsoleteDateTime");
			paths.Add("Revision.InactiveDateTime", "InactiveDateTime");
			paths.Add("Revision.AuthorPerson", "AuthorPerson.ID");
			paths.Add("Revision.AuthorPerson.FullName", "AuthorPerson.FullName");
			paths.Add("Revision.ChangeDetails", "ChangeDetails");
			paths.Add("Revision.AttachmentName", "AttachmentName");
			paths.Add("Revision.Keywords", "Keywords");
			paths.Add("Number", "Document.Number");
			paths.Add("Revision.OwnerPerson", "OwnerPerson.ID");
			paths.Add("Revision.OwnerPerson.Department", "OwnerPerson.Department.ID");
			paths.Add("Revision.OwnerPerson.Department.Description", "OwnerPerson.Department.Description");
			paths.Add("Revision.OwnerPerson.FullName", "OwnerPerson.FullName");
			paths.Add("Revision.ReviewDateTime", "ReviewDateTime");
			paths.Add("Revision.RevisionReference", "RevisionReference");
			// Status maps to the StatusID column and its name to StatusName, not to Status.ID and
			// Status.Name. The Exists test in CustomiseCriteria also filters on StatusID.
			paths.Add("Revision.Status", "StatusID");
			paths.Add("Revision.Status.Name", "StatusName");
			paths.Add("Revision.Title", "Title");
			paths.Add("Revision.ImplementByDateTime", "ImplementByDateTime");
			paths.Add("Revision.CreatedByPerson", "CreatedByPerson.ID");
			paths.Add("Revision.CreatedByPerson.FullName", "CreatedByPerson.FullName");
			// CopyHolder maps to Person.ID, the same target as Revision.CopyHolder.Person below.
			paths.Add("Revision.CopyHolder", "Person.ID");
			paths.Add("Revision.ChangeAttachmentName", "ChangeAttachmentName");
			paths.Add("UserDefinedField1", "Document.UserDefinedField1");
			paths.Add("UserDefinedField1.Name", "Document.UserDefinedField1.Name");
			paths.Add("UserDefinedField2", "Document.UserDefinedField2");
			paths.Add("UserDefinedField2.Name", "Document.UserDefinedField2.Name");
			paths.Add("UserDefinedField3", "Document.UserDefinedField3");
			paths.Add("UserDefinedField3.Name", "Document.UserDefinedField3.Name");
			paths.Add("UserDefinedField4", "Document.UserDefinedField4");
			paths.Add("UserDefinedField4.Name", "Document.UserDefinedField4.Name");
			paths.Add("UserDefinedField5Person", "Document.UserDefinedField5Person.ID");
			paths.Add("UserDefinedField5Person.FullName", "Document.UserDefinedField5Person.FullName");
			paths.Add("RelatedAreaOfStandard.AreaOfStandard", "AreaOfStandard.ID");
			paths.Add("RelatedAreaOfStandard.AreaOfStandard.Name", "AreaOfStandard.Name");
			paths.Add("RelatedDepartment.Department", "Department.ID");
			paths.Add("RelatedDepartment.Department.Name", "Department.Name");
			paths.Add("RelatedDocument.RelatedDocument", "RelatedDocument.ID");
			paths.Add("RelatedDocument.RelatedDocument.Number", "RelatedDocument.Number");
			paths.Add("RelatedProcess.Process", "Process.ID");
			paths.Add("RelatedProcess.Process.Name", "Process.Name");
			paths.Add("DocumentNote.NoteText", "NoteText");
			paths.Add("DocumentNote.NoteSubject", "NoteSubject");
			paths.Add("DocumentNote.CreatedByPerson", "CreatedByPerson.ID");
			paths.Add("DocumentNote.CreatedByPerson.FullName", "CreatedByPerson.FullName");
			paths.Add("ChangeRequest.Details", "Details");
			paths.Add("ChangeRequest.RaisedAgainstRevision.Title", "RaisedAgainstRevision.Title");
			paths.Add("ChangeRequest.ImplementedInRevision", "ImplementedInRevision.ID");
			paths.Add("ChangeRequest.ImplementedInRevision.Title", "ImplementedInRevision.Title");
			paths.Add("ChangeRequest.OwnerPerson", "OwnerPerson.ID");
			paths.Add("ChangeRequest.OwnerPerson.FullName", "OwnerPerson.FullName");
			paths.Add("ChangeRequest.Number", "Number");
			paths.Add("ChangeRequest.RaisedByPerson", "RaisedByPerson.ID");
			paths.Add("ChangeRequest.RaisedByPerson.FullName", "RaisedByPerson.FullName");
			paths.Add("ChangeRequest.RaisedDate", "RaisedDate");
			paths.Add("ChangeRequest.ResponseComment", "ResponseComment");
			paths.Add("ChangeRequest.Severity", "Severity.ID");
			paths.Add("ChangeRequest.Severity.Name", "Severity.Name");
			paths.Add("ChangeRequest.Status", "Status.ID");
			paths.Add("ChangeRequest.Status.Name", "Status.Name");
			paths.Add("ChangeRequest.TargetDateTime", "TargetDateTime");
			paths.Add("ChangeRequest.AttachmentName", "AttachmentName");
			paths.Add("Revision.ApprovalCycle.Revision.Title", "Revision.Title");
			paths.Add("Revision.ApprovalCycle.StartDateTime", "StartDateTime");
			paths.Add("Revision.ApprovalCycle.Status", "Status.ID");
			paths.Add("Revision.ApprovalCycle.Status.Name", "Status.Name");
			paths.Add("Revision.ApprovalCycle.InitiatorPerson", "InitiatorPerson.ID");
			paths.Add("Revision.ApprovalCycle.InitiatorPerson.FullName", "InitiatorPerson.FullName");
			paths.Add("ApprovalCycle.ApprovalItem.NotifiedPerson", "NotifiedPerson.ID");
			paths.Add("ApprovalCycle.ApprovalItem.NotifiedPerson.Department", "NotifiedPerson.Department.ID");
			paths.Add("ApprovalCycle.ApprovalItem.NotifiedPerson.Department.Description", "NotifiedPerson.Department.Description");
			paths.Add("ApprovalCycle.ApprovalItem.NotifiedPerson.FullName", "NotifiedPerson.FullName");
			paths.Add("ApprovalCycle.ApprovalItem.RespondedByPerson", "RespondedByPerson.ID");
			paths.Add("ApprovalCycle.ApprovalItem.RespondedByPerson.FullName", "RespondedByPerson.FullName");
			paths.Add("ApprovalCycle.ApprovalItem.NotifyDateTime", "NotifyDateTime");
			paths.Add("ApprovalCycle.ApprovalItem.ResponseDateTime", "ResponseDateTime");
			paths.Add("ApprovalCycle.ApprovalItem.Response", "Response");
			paths.Add("ApprovalCycle.ApprovalItem.ResponseName", "ResponseName");
			paths.Add("ApprovalCycle.ApprovalCycleNote.NoteText", "NoteText");
			paths.Add("ApprovalCycle.ApprovalCycleNote.NoteSubject", "NoteSubject");
			paths.Add("ApprovalCycle.ApprovalCycleNote.CreatedByPerson", "CreatedByPerson.ID");
			paths.Add("ApprovalCycle.ApprovalCycleNote.CreatedByPerson.FullName", "CreatedByPerson.FullName");
			// CopyType maps to CopyType itself rather than to CopyType.ID.
			paths.Add("Revision.CopyHolder.CopyType", "CopyType");
			paths.Add("Revision.CopyHolder.CopyType.Name", "CopyType.Name");
			paths.Add("Revision.CopyHolder.AcknowledgedDateTime", "AcknowledgedDateTime");
			paths.Add("Revision.CopyHolder.NotifiedDateTime", "NotifiedDateTime");
			paths.Add("Revision.CopyHolder.CopyNumber", "CopyNumber");
			paths.Add("Revision.CopyHolder.Person", "Person.ID");
			paths.Add("Revision.CopyHolder.Person.FullName", "Person.FullName");
			paths.Add("Revision.CopyHolder.AcknowledgedByPerson", "AcknowledgedByPerson.ID");
			paths.Add("Revision.CopyHolder.AcknowledgedByPerson.FullName", "AcknowledgedByPerson.FullName");
			paths.Add("Revision.CopyHolder.Person.Department", "Person.Department.ID");
			paths.Add("Revision.CopyHolder.Person.Customer", "Person.Customer.ID");
			paths.Add("Revision.CopyHolder.Person.Supplier", "Person.Supplier.ID");
			paths.Add("Revision.CopyHolder.Comment", "Comment");
			paths.Add("Revision.NotifiedOnly.NotifiedDateTime", "NotifiedDateTime");
			paths.Add("Revision.NotifiedOnly.Person", "Person.ID");
			paths.Add("Revision.NotifiedOnly.Person.FullName", "Person.FullName");
			paths.Add("Revision.NotifiedOnly.Person.Department", "Person.Department.ID");
			paths.Add("Revision.NotifiedOnly.Person.Customer", "Person.Customer.ID");
			paths.Add("Revision.NotifiedOnly.Person.Supplier", "Person.Supplier.ID");
			paths.Add("Revision.NotifiedOnly.Comment", "Comment");
			paths.Add("DocumentReview.ReviewedDateTime", "ReviewedDateTime");
			paths.Add("DocumentReview.ReviewedByPerson", "ReviewedByPerson.ID");
			paths.Add("DocumentReview.ReviewedByPerson.FullName", "ReviewedByPerson.FullName");
			paths.Add("DocumentReview.ReviewedByPerson.Department", "ReviewedByPerson.Department.ID");
			paths.Add("DocumentReview.Comment", "Comment");
			paths.Add("DocumentReview.Outcome", "Outcome.ID");
			paths.Add("DocumentReview.Outcome.Name", "Outcome.Name");
			paths.Add("DocumentReview.RevisionReference", "RevisionReference");
			paths.Add("DocumentReviewAction.Comment", "Comment");
			paths.Add("DocumentReviewAction.ActionRequired", "ActionRequired");
			// These targets end in Date, not DateTime: ReviewedDateTime goes to ReviewedDate and
			// TargetDateTime to TargetDate.
			paths.Add("DocumentReviewAction.ReviewedDateTime", "ReviewedDate");
			paths.Add("DocumentReviewAction.TargetDateTime", "TargetDate");
			paths.Add("DocumentReviewAction.ReviewerPerson", "ReviewerPerson.ID");
			paths.Add("DocumentReviewAction.ReviewerPerson.FullName", "ReviewerPerson.FullName");
			paths.Add("ReviewerPerson", "ReviewerPerson.ID");
			paths.Add("Revision.DocumentTag.TagSource", "TagSource");
			paths.Add("Revision.DocumentTag.TagReference", "TagReference");
			paths.Add("Revision.DocumentTag.TagText", "TagText");
			paths.Add("Revision.DocumentAction.CompletedDateTime", "CompletedDateTime");
			paths.Add("Revision.DocumentAction.TargetDateTime", "TargetDateTime");
			paths.Add("Revision.DocumentAction.Details", "Details");
			paths.Add("Revision.DocumentAction.Response", "Response");
			paths.Add("Revision.DocumentAction.OwnerPerson", "OwnerPerson.ID");
			paths.Add("Revision.DocumentAction.OwnerPerson.FullName", "OwnerPerson.FullName");
			paths.Add("Revision.DocumentAction.OwnerPerson.Department", "OwnerPerson.Department.ID");
			paths.Add("Revision.DocumentAction.OwnerPerson.PersonGroup.Group", "OwnerPerson.PersonGroup.Group");
			paths.Add("DocumentType.ApprovalTemplate.UseDraftApproved", "Document.DocumentType.ApprovalTemplate.UseDraftApproved");
			paths.Add("DocumentType.ApprovalTemplate", "Document.DocumentType.ApprovalTemplate");
			// Revision.DocumentAction maps to the bare ID property.
			paths.Add("Revision.DocumentAction", "ID");
			// FileData is the same property the FullTextContains call in CustomiseCriteria
			// searches.
			paths.Add("Revision.RevisionAttachmentItem.FileData", "FileData");
			// Each person-group key maps to Group and pairs with a PersonGroup entry in
			// GetCollectionPaths.
			paths.Add("Revision.OwnerPerson.PersonGroup.Group", "Group");
			paths.Add("CopyHolder.Person.PersonGroup.Group", "Group");
			paths.Add("ApprovalItem.NotifiedPerson.PersonGroup.Group", "Group");
			paths.Add("ReviewedByPerson.PersonGroup.Group", "Group");
			paths.Add("DocumentAction.OwnerPerson.PersonGroup.Group", "Group");

			return paths;
		}
	}
}
