/*
 * Adjusts how saved document search conditions become XPO criteria by overriding hooks of
 * CriteriaPathTranslatorBase. TranslatePath intercepts one target path before the base translation
 * runs. CustomiseCriteria builds or rewrites criteria for a few specific conditions.
 * GetCollectionPaths and GetPropertyPaths supply fixed maps from dotted source paths to XPO member
 * paths. DocumentXpoCollectionHelper creates a fresh instance through GetCriteiraTranslator, and
 * all data arrives through event arguments or is rebuilt on each call, so no state carries over
 * between searches.
 */
using DevExpress.Data.Filtering;

using System;
using System.Collections.Generic;
using System.Linq;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace IxteLin.Core.XpoUtils
{
    /// <summary>
    /// Has no fields, and its four overrides read only their arguments and string constants, so an
    /// instance holds nothing between calls and can be dropped after one translation.
    /// </summary>
    internal class DocumentSearchTranslator : CriteriaPathTranslatorBase
    {
        /// <summary>
        /// Rewrites a path by assigning e.TargetPath on the event arguments instead of returning a
        /// value, so any change must be made on e before returning.
        /// </summary>
        protected override void TranslatePath(TranslateTargetPathEventArgs e)
        {
            // string.Equals here is an exact, case-sensitive ordinal comparison, so only the
            // literal path Revision.ApprovalCycle is intercepted; a longer path such as
            // Revision.ApprovalCycle.Status does not match and goes to the base translation.
            if (e.TargetPath.Equals("Revision.ApprovalCycle"))
            {
                // The approval cycle relation itself becomes the ID member, the same target that
                // GetPropertyPaths gives for Revision.DocumentAction.
                e.TargetPath = ("ID");
                // Returning here keeps base.TranslatePath from seeing this path, so the ID set
                // above is final and is not run through the base translation.
                return;
            }
            // Every path not matched above, including all longer approval cycle paths, is left to
            // the base class.
            base.TranslatePath(e);
        }

        /// <summary>
        /// Works in one of two modes, chosen by whether e.Criteria already holds something. With no
        /// criteria yet, it can build a custom function call for one of two exact field names. With
        /// existing criteria, it can only extend a group whose source condition has the description
        /// 371. A source condition that is not a SimpleCondition, and every case not matched below,
        /// leaves e unchanged.
        /// </summary>
        protected override void CustomiseCriteria(CustomCriteriaEventArgs e)
        {
            // The as cast gives null for any other condition type instead of throwing, and the
            // null check then exits without touching the arguments.
            SimpleCondition condition = e.SourceCondition as SimpleCondition;
            if (condition == null)
            {
                return;
            }
            // Null criteria means nothing has been produced for this condition yet, so this branch
            // creates criteria from scratch; the else branch only edits criteria that already
            // exist.
            if (e.Criteria == null)
            {
                // The two field-name checks are separate ifs rather than else-if, but one name
                // cannot equal both strings, so at most one of them acts on a condition.
                if (condition.FieldName.Equals("Document.Revision.RevisionAttachmentItem.FileData"))
                {
                    // Only a single string value is handled; with no value, several values or a
                    // non-string value, nothing is set and e.Criteria stays null.
                    if (condition.Values.Count == 1 && condition.Values[0] is string)
                    {
                        string fullText = condition.Values[0] as string;

                        // Each run of spaces becomes an AND, so every word must appear: " quality
                        // manual " becomes "quality AND manual". Only the space character is
                        // replaced; tabs and other whitespace are kept as they are.
                        fullText =  string.Join(" AND ", fullText.Trim()
                            .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                        // Builds a Custom function operator: the first OperandValue is the name
                        // XPO looks the function up by, and the remaining operands are its
                        // arguments, here the FileData member and the joined search text. Example:
                        // an input of "  policy  review " becomes FullTextContains(FileData,
                        // "policy AND review"). Input made only of spaces trims to nothing and
                        // joins to an empty search string, which is still passed as the third
                        // operand. FileData is also the target GetPropertyPaths gives for
                        // Revision.RevisionAttachmentItem.FileData.
                        e.Criteria = new  FunctionOperator(FunctionOperatorType.Custom, new CriteriaOperator[]
                        {
                            new  OperandValue("FullTextContains"),
                            new  OperandProperty("FileData"),
                            new  OperandValue(fullText)
                        });
                        // ReplaceWholeExpression is set only in this full-text case; the approval
                        // cycle branch below assigns e.Criteria and leaves this flag as it was.
                        e.ReplaceWholeExpression = true;
                    }
                    
                }
                // Handles a condition whose value is a query-builder Field expression rather than
                // a literal, and replaces it with an XPO custom function call.
                if (condition.FieldName.Equals("Document.Revision.ApprovalCycle.ID"))
                {
                    // Requires exactly one value and that it be a Field; a literal ID or several
                    // values skip this block and reach the end of the method with no criteria set.
                    if (condition.Values.Count == 1
                        && condition.Values[0] is Field)
                    {
                        // The Field's Format must equal this SQL function template exactly,
                        // including the dbo prefix and the {0} placeholder; any other Format
                        // leaves e.Criteria null.
                        if ((condition.Values[0] as Field).Format
                            .Equals("dbo.GetCurrentApprovalCycleID({0})"))
                        {
                            // Follows the same Custom function layout as the full-text case: the
                            // name GetCurrentApprovalCycleID, then one argument. In XPO criteria
                            // syntax ^ refers to the enclosing parent object, so ^.ID passes the
                            // ID of the outer object in the criteria's nesting rather than of the
                            // current one.
                            e.Criteria = new  FunctionOperator(FunctionOperatorType.Custom, new CriteriaOperator[]
                            {
                                new  OperandValue("GetCurrentApprovalCycleID"),
                                new  OperandProperty("^.ID")
                            });
                        }
                        // Returns whenever a single Field value was seen, whether or not its
                        // Format matched, so a Field with another format ends the method with
                        // e.Criteria still null.
                        return;
                    }
                }
                
            }
            else if (!string.IsNullOrEmpty(condition.Description)
                 && condition.Description.Equals("371"))
            {
                // Reaching this point needs existing criteria and a description of exactly 371;
                // string.IsNullOrEmpty keeps Equals from being called on a null Description. Only
                // a GroupOperator is rewritten; a lone BinaryOperator or any other criteria type
                // falls through with nothing changed.
                GroupOperator op = e.Criteria as GroupOperator;
                if (op != null)
                {
                    // Counts only the group's direct operands that are binary comparisons with the
                    // ActiveDateTime property on the left side; nested groups are not searched and
                    // a comparison with the property on the right is not counted. For the group
                    // [ActiveDateTime >= A, ActiveDateTime < B, Title = C] the count is 2.
                    // ActiveDateTime is the target GetPropertyPaths gives for
                    // Revision.ActiveDateTime.
                    var count = op.Operands.OfType<BinaryOperator>()
                        .Select(op1 => op1.LeftOperand)
                        .OfType<OperandProperty>()
                        .Count(p => p.PropertyName.Equals("ActiveDateTime"));
                    // Exactly two such comparisons are required, for example a range's lower and
                    // upper bound; with 0, 1 or 3 the criteria stays as it was built.
                    if (count!= 2)
                    {
                        return;
                    }
                    // An Exists aggregate over Document.Revisions is true when at least one
                    // revision in that collection satisfies the inner condition; StatusID there is
                    // read from each revision in the collection, not from the outer object. The
                    // GroupOperator built next uses the constructor that takes only operands,
                    // which joins them with AND, so (A AND B) becomes ((A AND B) AND
                    // Exists(Document.Revisions, StatusID = 2)).
                    AggregateOperand revisions = new AggregateOperand("Document.Revisions",
                        Aggregate.Exists,
                        new BinaryOperator("StatusID", 2, BinaryOperatorType.Equal));

                    // this line is important ! Somehow simply adding the operands to the operands
                    // doesn't trigger the criteria to be reparsed, and the query file is not generated
                    // along with the proper where clause
                    e.Criteria = new  GroupOperator(new CriteriaOperator[] { op, revisions });


                }
            }
        }

        /// <summary>
        /// Returns a new dictionary on every call, mapping source collection paths to XPO
        /// collection member paths. Keys must stay unique because the collection initializer calls
        /// Add, which throws ArgumentException on a repeated key when the dictionary is built;
        /// values may repeat, and OwnerPerson.PersonGroups appears twice.
        /// </summary>
        protected override IDictionary<string, string> GetCollectionPaths()
        {
            // Keys mix a Documents. prefix, the same string
            // DocumentXpoCollectionHelper.CriteriaContext returns, with shorter prefixes such as
            // Document. and Revision. Segments ending in ID, such as OwnerPersonID, appear in
            // values as the reference without the suffix, as in OwnerPerson.PersonGroups. Values
            // are a bare collection name like CopyHolders, a step through the document like
            // Document.Notes, or a step through a person like Person.PersonGroups. Eight values,
            // CopyHolders, DocumentActions, ChangeRequests, ApprovalCycles, CheckOuts,
            // AttachmentItems, Document.Notes and Document.Reviews, also appear in the
            // DocumentXpoCollectionHelper prefetch list.
            return new  Dictionary<string, string>() {
                {
                    "Documents.ChangeRequest.DocumentID.Revision",
                    "Revisions"
                },
                {
                    "Documents.ChangeRequest",
                    "ChangeRequests"
                },
                {
                    "Documents.Document.DocumentNote",
                    "Document.Notes"
                },
                {
                    "Documents.Document.Revision.CopyHolder",
                    "CopyHolders"
                },
                {
                    "Documents.Document.Revision.NotifiedOnly",
                    "NotifiedOnlys"
                },
                {
                    "Documents.Document.ChangeRequest",
                    "Document.ChangeRequests"
                },
                {
                    "Documents.Document.Revision.DocumentRevisionCheckOut",
                    "CheckOuts"
                },
                {
                    "Documents.Document.Revision.ApprovalCycle",
                    "ApprovalCycles"
                },
                {
                    "Document.Revision.ApprovalCycle.ApprovalItem",
                    "ApprovalItems"
                },
                {
                    "Document.Revision.ApprovalCycle.ApprovalCycleNote",
                    "ApprovalCycleNotes"
                },
                {
                    "Documents.Document.DocumentReview",
                    "Document.Reviews"
                },
                {
                    "Document.DocumentReview.DocumentReviewAction",
                    "Actions"
                },
                {
                    "Documents.DocumentReview",
                    "Reviews"
                },
                {
                    "Documents.Document.RelatedAreaOfStandard",
                    "Document.RelatedAreaOfStandards"
                },
                {
                    "Documents.Document.RelatedDocument",
                    "Document.RelatedDocuments"
                },
                {
                    "Documents.Document.RelatedProcess",
                    "Document.RelatedProcesses"
                },
                {
                    "Documents.Document.RelatedDepartment",
                    "Document.RelatedDepartments"
                },
                {
                    "Documents.Document.Revision.DocumentTag",
                    "DocumentTags"
                },
                {
                    "Documents.Document.DocumentFolderDocument",
                    "Document.DocumentFolders"
                },
                {
                    "Documents.Document.Revision.DocumentAction",
                    "DocumentActions"
                },
                {
                    "Documents.Document.Revision.RevisionAttachmentItem",
                    "AttachmentItems"
                },
                {
                    "Documents.Document.Revision.OwnerPersonID.PersonGroup",
                    "OwnerPerson.PersonGroups"
                },
                {
                    "Document.Revision.CopyHolder.PersonID.PersonGroup",
                    "Person.PersonGroups"
                },
                {
                    "Revision.ApprovalCycle.ApprovalItem.NotifiedPersonID.PersonGroup",
                    "NotifiedPerson.PersonGroups"
                },
                {
                    "Document.DocumentReview.ReviewedByPersonID.PersonGroup",
                    "ReviewedByPerson.PersonGroups"
                },
                {
                    "Document.Revision.DocumentAction.OwnerPersonID.PersonGroup",
                    "OwnerPerson.PersonGroups"
                }
            };
        }

        /// <summary>
        /// Returns a new map from source property paths to XPO member paths on each call, under the
        /// same unique-key rule as GetCollectionPaths. Most entries drop leading segments, so
        /// Revision.Title becomes Title; some add them, so Number becomes Document.Number; and some
        /// rename, so Revision.Status becomes StatusID, Revision.Status.Name becomes StatusName and
        /// DocumentReviewAction.ReviewedDateTime becomes ReviewedDate.
        /// </summary>
        protected override IDictionary<string, string> GetPropertyPaths()
        {
            // Many keys share one value, for example Comment, Person, NoteText and Group, so a
            // value alone does not show which source path produced it. Revision.DocumentAction
            // maps to ID, the same target TranslatePath sets in code for Revision.ApprovalCycle.
            // The UserDefinedField1 to 4 entries point at the same document fields whose lookup
            // helpers DocumentXpoCollectionHelper registers.
            return new  Dictionary<string, string>() {
                {
                    "DocumentFolderDocument.DocumentFolderID",
                    "DocumentFolder.ID"
                },
                {
                    "DocumentType",
                    "Document.DocumentType"
                },
                {
                    "DocumentType.Name",
                    "Document.DocumentType.Name"
                },
                {
                    "Revision.DocumentRevisionCheckOut.CheckOutPerson",
                    "CheckOutPerson"
                },
                {
                    "Revision.DocumentRevisionCheckOut.CheckOutPerson.FullName",
                    "CheckOutPerson.FullName"
                },
                {
                    "Revision.ActiveDateTime",
                    "ActiveDateTime"
                },
                {
                    "Revision.ObsoleteDateTime",
                    "ObsoleteDateTime"
                },
                {
                    "Revision.InactiveDateTime",
                    "InactiveDateTime"
                },
                {
                    "Revision.AuthorPerson",
                    "AuthorPerson"
                },
                {
                    "Revision.AuthorPerson.FullName",
                    "AuthorPerson.FullName"
                },
                {
                    "Revision.ChangeDetails",
                    "ChangeDetails"
                },
                {
                    "Revision.AttachmentName",
                    "AttachmentName"
                },
                {
                    "Revision.Keywords",
                    "Keywords"
                },
                {
                    "Number",
                    "Document.Number"
                },
                {
                    "Revision.OwnerPerson",
                    "OwnerPerson"
                },
                {
                    "Revision.OwnerPerson.Department",
                    "OwnerPerson.Department"
                },
                {
                    "Revision.OwnerPerson.Department.Description",
                    "OwnerPerson.Department.Description"
                },
                {
                    "Revision.OwnerPerson.FullName",
                    "OwnerPerson.FullName"
                },
                {
                    "Revision.ReviewDateTime",
                    "ReviewDateTime"
                },
                {
                    "Revision.RevisionReference",
                    "RevisionReference"
                },
                {
                    "Revision.Status",
                    "StatusID"
                },
                {
                    "Revision.Status.Name",
                    "StatusName"
                },
                {
                    "Revision.Title",
                    "Title"
                },
                {
                    "Revision.ImplementByDateTime",
                    "ImplementByDateTime"
                },
                {
                    "Revision.CreatedByPerson",
                    "CreatedByPerson"
                },
                {
                    "Revision.CreatedByPerson.FullName",
                    "CreatedByPerson.FullName"
                },
                {
                    "Revision.CopyHolder",
                    "Person"
                },
                {
                    "Revision.ChangeAttachmentName",
                    "ChangeAttachmentName"
                },
                {
                    "UserDefinedField1",
                    "Document.UserDefinedField1"
                },
                {
                    "UserDefinedField1.Name",
                    "Document.UserDefinedField1.Name"
                },
                {
                    "UserDefinedField2",
                    "Document.UserDefinedField2"
                },
                {
                    "UserDefinedField2.Name",
                    "Document.UserDefinedField2.Name"
                },
                {
                    "UserDefinedField3",
                    "Document.UserDefinedField3"
                },
                {
                    "UserDefinedField3.Name",
                    "Document.UserDefinedField3.Name"
                },
                {
                    "UserDefinedField4",
                    "Document.UserDefinedField4"
                },
                {
                    "UserDefinedField4.Name",
                    "Document.UserDefinedField4.Name"
                },
                {
                    "UserDefinedField5Person",
                    "Document.UserDefinedField5Person"
                },
                {
                    "UserDefinedField5Person.FullName",
                    "Document.UserDefinedField5Person.FullName"
                },
                {
                    "RelatedAreaOfStandard.AreaOfStandard",
                    "AreaOfStandard"
                },
                {
                    "RelatedAreaOfStandard.AreaOfStandard.Name",
                    "AreaOfStandard.Name"
                },
                {
                    "RelatedDepartment.Department",
                    "Department"
                },
                {
                    "RelatedDepartment.Department.Name",
                    "Department.Name"
                },
                {
                    "RelatedDocument.RelatedDocument",
                    "RelatedDocument"
                },
                {
                    "RelatedDocument.RelatedDocument.Number",
                    "RelatedDocument.Number"
                },
                {
                    "RelatedProcess.Process",
                    "Process"
                },
                {
                    "RelatedProcess.Process.Name",
                    "Process.Name"
                },
                {
                    "DocumentNote.NoteText",
                    "NoteText"
                },
                {
                    "DocumentNote.NoteSubject",
                    "NoteSubject"
                },
                {
                    "DocumentNote.CreatedByPerson",
                    "CreatedByPerson"
                },
                {
                    "DocumentNote.CreatedByPerson.FullName",
                    "CreatedByPerson.FullName"
                },
                {
                    "ChangeRequest.Details",
                    "Details"
                },
                {
                    "ChangeRequest.RaisedAgainstRevision.Title",
                    "RaisedAgainstRevision.Title"
                },
                {
                    "ChangeRequest.ImplementedInRevision",
                    "ImplementedInRevision"
                },
                {
                    "ChangeRequest.ImplementedInRevision.Title",
                    "ImplementedInRevision.Title"
                },
                {
                    "ChangeRequest.OwnerPerson",
                    "OwnerPerson"
                },
                {
                    "ChangeRequest.OwnerPerson.FullName",
                    "OwnerPerson.FullName"
                },
                {
                    "ChangeRequest.Number",
                    "Number"
                },
                {
                    "ChangeRequest.RaisedByPerson",
                    "RaisedByPerson"
                },
                {
                    "ChangeRequest.RaisedByPerson.FullName",
                    "RaisedByPerson.FullName"
                },
                {
                    "ChangeRequest.RaisedDate",
                    "RaisedDate"
                },
                {
                    "ChangeRequest.ResponseComment",
                    "ResponseComment"
                },
                {
                    "ChangeRequest.Severity",
                    "Severity"
                },
                {
                    "ChangeRequest.Severity.Name",
                    "Severity.Name"
                },
                {
                    "ChangeRequest.Status",
                    "Status"
                },
                {
                    "ChangeRequest.Status.Name",
                    "Status.Name"
                },
                {
                    "ChangeRequest.TargetDateTime",
                    "TargetDateTime"
                },
                {
                    "ChangeRequest.AttachmentName",
                    "AttachmentName"
                },
                {
                    "Revision.ApprovalCycle.Revision.Title",
                    "Revision.Title"
                },
                {
                    "Revision.ApprovalCycle.StartDateTime",
                    "StartDateTime"
                },
                {
                    "Revision.ApprovalCycle.Status",
                    "Status"
                },
                {
                    "Revision.ApprovalCycle.Status.Name",
                    "Status.Name"
                },
                {
                    "Revision.ApprovalCycle.InitiatorPerson",
                    "InitiatorPerson"
                },
                {
                    "Revision.ApprovalCycle.InitiatorPerson.FullName",
                    "InitiatorPerson.FullName"
                },
                {
                    "ApprovalCycle.ApprovalItem.NotifiedPerson",
                    "NotifiedPerson"
                },
                {
                    "ApprovalCycle.ApprovalItem.NotifiedPerson.Department",
                    "NotifiedPerson.Department"
                },
                {
                    "ApprovalCycle.ApprovalItem.NotifiedPerson.Department.Description",
                    "NotifiedPerson.Department.Description"
                },
                {
                    "ApprovalCycle.ApprovalItem.NotifiedPerson.FullName",
                    "NotifiedPerson.FullName"
                },
                {
                    "ApprovalCycle.ApprovalItem.RespondedByPerson",
                    "RespondedByPerson"
                },
                {
                    "ApprovalCycle.ApprovalItem.RespondedByPerson.FullName",
                    "RespondedByPerson.FullName"
                },
                {
                    "ApprovalCycle.ApprovalItem.NotifyDateTime",
                    "NotifyDateTime"
                },
                {
                    "ApprovalCycle.ApprovalItem.ResponseDateTime",
                    "ResponseDateTime"
                },
                {
                    "ApprovalCycle.ApprovalItem.Response",
                    "Response"
                },
                {
                    "ApprovalCycle.ApprovalItem.ResponseName",
                    "ResponseName"
                },
                {
                    "ApprovalCycle.ApprovalCycleNote.NoteText",
                    "NoteText"
                },
                {
                    "ApprovalCycle.ApprovalCycleNote.NoteSubject",
                    "NoteSubject"
                },
                {
                    "ApprovalCycle.ApprovalCycleNote.CreatedByPerson",
                    "CreatedByPerson"
                },
                {
                    "ApprovalCycle.ApprovalCycleNote.CreatedByPerson.FullName",
                    "CreatedByPerson.FullName"
                },
                {
                    "Revision.CopyHolder.CopyType",
                    "CopyType"
                },
                {
                    "Revision.CopyHolder.CopyType.Name",
                    "CopyType.Name"
                },
                {
                    "Revision.CopyHolder.AcknowledgedDateTime",
                    "AcknowledgedDateTime"
                },
                {
                    "Revision.CopyHolder.NotifiedDateTime",
                    "NotifiedDateTime"
                },
                {
                    "Revision.CopyHolder.CopyNumber",
                    "CopyNumber"
                },
                {
                    "Revision.CopyHolder.Person",
                    "Person"
                },
                {
                    "Revision.CopyHolder.Person.FullName",
                    "Person.FullName"
                },
                {
                    "Revision.CopyHolder.AcknowledgedByPerson",
                    "AcknowledgedByPerson"
                },
                {
                    "Revision.CopyHolder.AcknowledgedByPerson.FullName",
                    "AcknowledgedByPerson.FullName"
                },
                {
                    "Revision.CopyHolder.Person.Department",
                    "Person.Department"
                },
                {
                    "Revision.CopyHolder.Person.Customer",
                    "Person.Customer"
                },
                {
                    "Revision.CopyHolder.Person.Supplier",
                    "Person.Supplier"
                },
                {
                    "Revision.CopyHolder.Comment",
                    "Comment"
                },
                {
                    "Revision.NotifiedOnly.NotifiedDateTime",
                    "NotifiedDateTime"
                },
                {
                    "Revision.NotifiedOnly.Person",
                    "Person"
                },
                {
                    "Revision.NotifiedOnly.Person.FullName",
                    "Person.FullName"
                },
                {
                    "Revision.NotifiedOnly.Person.Department",
                    "Person.Department"
                },
                {
                    "Revision.NotifiedOnly.Person.Customer",
                    "Person.Customer"
                },
                {
                    "Revision.NotifiedOnly.Person.Supplier",
                    "Person.Supplier"
                },
                {
                    "Revision.NotifiedOnly.Comment",
                    "Comment"
                },
                {
                    "DocumentReview.ReviewedDateTime",
                    "ReviewedDateTime"
                },
                {
                    "DocumentReview.ReviewedByPerson",
                    "ReviewedByPerson"
                },
                {
                    "DocumentReview.ReviewedByPerson.FullName",
                    "ReviewedByPerson.FullName"
                },
                {
                    "DocumentReview.ReviewedByPerson.Department",
                    "ReviewedByPerson.Department"
                },
                {
                    "DocumentReview.Comment",
                    "Comment"
                },
                {
                    "DocumentReview.Outcome",
                    "Outcome"
                },
                {
                    "DocumentReview.Outcome.Name",
                    "Outcome.Name"
                },
                {
                    "DocumentReview.RevisionReference",
                    "RevisionReference"
                },
                {
                    "DocumentReviewAction.Comment",
                    "Comment"
                },
                {
                    "DocumentReviewAction.ActionRequired",
                    "ActionRequired"
                },
                {
                    "DocumentReviewAction.ReviewedDateTime",
                    "ReviewedDate"
                },
                {
                    "DocumentReviewAction.TargetDateTime",
                    "TargetDate"
                },
                {
                    "DocumentReviewAction.ReviewerPerson",
                    "ReviewerPerson"
                },
                {
                    "DocumentReviewAction.ReviewerPerson.FullName",
                    "ReviewerPerson.FullName"
                },
                {
                    "Revision.DocumentTag.TagSource",
                    "TagSource"
                },
                {
                    "Revision.DocumentTag.TagReference",
                    "TagReference"
                },
                {
                    "Revision.DocumentTag.TagText",
                    "TagText"
                },
                {
                    "Revision.DocumentAction.CompletedDateTime",
                    "CompletedDateTime"
                },
                {
                    "Revision.DocumentAction.TargetDateTime",
                    "TargetDateTime"
                },
                {
                    "Revision.DocumentAction.Details",
                    "Details"
                },
                {
                    "Revision.DocumentAction.Response",
                    "Response"
                },
                {
                    "Revision.DocumentAction.OwnerPerson",
                    "OwnerPerson"
                },
                {
                    "Revision.DocumentAction.OwnerPerson.FullName",
                    "OwnerPerson.FullName"
                },
                {
                    "Revision.DocumentAction.OwnerPerson.Department",
                    "OwnerPerson.Department"
                },
                {
                    "Revision.DocumentAction.OwnerPerson.PersonGroup.Group",
                    "OwnerPerson.PersonGroup.Group"
                },
                {
                    "DocumentType.ApprovalTemplate.UseDraftApproved",
                    "Document.DocumentType.ApprovalTemplate.UseDraftApproved"
                },
                {
                    "DocumentType.ApprovalTemplate",
                    "Document.DocumentType.ApprovalTemplate"
                },
                {
                    "Revision.DocumentAction",
                    "ID"
                },
                {
                    "Revision.RevisionAttachmentItem.FileData",
                    "FileData"
                },
                {
                    "Revision.OwnerPerson.PersonGroup.Group",
                    "Group"
                },
                {
                    "CopyHolder.Person.PersonGroup.Group",
                    "Group"
                },
                {
                    "ApprovalItem.NotifiedPerson.PersonGroup.Group",
                    "Group"
                },
                {
                    "ReviewedByPerson.PersonGroup.Group",
                    "Group"
                },
                {
                    "DocumentAction.OwnerPerson.PersonGroup.Group",
                    "Group"
                }
            };
        }
    }
}
