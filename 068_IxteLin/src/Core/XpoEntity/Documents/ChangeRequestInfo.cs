/*
 * Extends ChangeRequest with read-only, flattened copies of its values. Each is evaluated from a
 * PersistentAlias expression, so it can be read in code or used in criteria like a plain column.
 * Because the class maps to the parent table, it reads the same rows as ChangeRequest and adds no
 * columns of its own. Lookups through references such as Status, Severity, RaisedAgainstRevision,
 * ImplementedInRevision and Document are wrapped in Iif null checks, so a missing reference yields
 * null. Most of the properties are hidden from code completion only; they are still evaluated and
 * usable in criteria.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel;

namespace IxteLin.Core.XpoEntity.Documents
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class ChangeRequestInfo : ChangeRequest
    {
        public ChangeRequestInfo(Session session) : base(session) { }

        /// <summary>
        /// Hiding the property from code completion does not change its evaluation: the alias still
        /// reads the base Number member and can be used in criteria by this name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Number")]
        public string ChangeRequestNumber { get { return (string)EvaluateAlias("ChangeRequestNumber"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Details")]
        public string ChangeRequestDetails { get { return (string)EvaluateAlias("ChangeRequestDetails"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("RaisedByPersonName")]
        public string ChangeRequestRaisedByPersonName { get { return (string)EvaluateAlias("ChangeRequestRaisedByPersonName"); } }
        
        /// <summary>
        /// The Iif returns null when no Status is set and otherwise the referenced status's Name,
        /// so the description is null for requests without a status.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(Status), Status.Name, null) ")]
        public string ChangeRequestStatusDescription { get { return (string)EvaluateAlias("ChangeRequestStatusDescription"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("RaisedDateTime")]
        public DateTime? ChangeRequestRaisedDateTime { get { return (DateTime?)EvaluateAlias("ChangeRequestRaisedDateTime"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("OwnerPersonName")]
        public string ChangeRequestOwnerPersonName { get { return (string)EvaluateAlias("ChangeRequestOwnerPersonName"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(Severity), Severity.Name, null)")]
        public string ChangeRequestSeverityDescription { get { return (string)EvaluateAlias("ChangeRequestSeverityDescription"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("TargetDateTime")]
        public DateTime? ChangeRequestTargetDateTime { get { return (DateTime?)EvaluateAlias("ChangeRequestTargetDateTime"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("AttachmentName")]
        public string ChangeRequestAttachmentDescription { get { return (string)EvaluateAlias("ChangeRequestAttachmentDescription"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("ResponseComment")]
        public string ChangeRequestResponseComment { get { return (string)EvaluateAlias("ChangeRequestResponseComment"); } }

        /// <summary>
        /// Joins the raised-against revision's Number and Title with a single space; for Number
        /// "42" and Title "Spec" it yields "42 Spec", and null when no revision is referenced.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), Concat(RaisedAgainstRevision.Number, ' ', RaisedAgainstRevision.Title), null)")]
        public string RaisedAgainstDocument { get { return (string)EvaluateAlias("RaisedAgainstDocument"); } }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.OwnerPersonName, null)")]
        public string RaisedAgainstOwnerPersonName { get { return (string)EvaluateAlias("RaisedAgainstOwnerPersonName"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.AuthorPersonName, null)")]
        public string RaisedAgainstAuthorPersonName { get { return (string)EvaluateAlias("RaisedAgainstAuthorPersonName"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.Keywords, null)")]
        public string RaisedAgainstKeywords { get { return (string)EvaluateAlias("RaisedAgainstKeywords"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistentAlias("Iif(Not IsNull(RaisedAgainstRevision), RaisedAgainstRevision.RevisionReference, null)")]
        public string RaisedAgainstRevisionReference { get { return (string)EvaluateAlias("RaisedAgainstRevisionReference"); } }

        /// <summary>
        /// Written with 'is null' rather than IsNull, but it follows the same pattern: null without
        /// an implementing revision, otherwise that revision's RevisionReference.
        /// </summary>
        [PersistentAlias("Iif(ImplementedInRevision is null,null,ImplementedInRevision.RevisionReference)")]
        public string ImplementedInRevisionReference { get { return (string)EvaluateAlias("ImplementedInRevisionReference"); } }

        [PersistentAlias("Iif(Not IsNull(ImplementedInRevision),ImplementedInRevision.Title, null)")]
        public string ImplementedInRevisionTitle { get { return (string)EvaluateAlias("ImplementedInRevisionTitle"); } }

        [PersistentAlias("Iif(RaisedAgainstRevision is null,null,RaisedAgainstRevision.Title)")]
        public string RaisedAgainstRevisionTitle { get { return (string)EvaluateAlias("RaisedAgainstRevisionTitle"); } }

        /// <summary>
        /// The value comes from whatever the related document's own DocumentTypeDescription
        /// evaluates to, rather than from a stored column.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(Document), Document.DocumentTypeDescription, null)")]
        public string DocumentTypeDescription { get { return (string)EvaluateAlias("DocumentTypeDescription"); } }
    }
}
