/*
 * Describes how each SecurableObjectType maps onto a database table: its key column, the columns
 * to select, the column and type of its parent, and the child types stored beneath it. Descriptors
 * are built by one large switch and cached per type in a static concurrent dictionary, so each
 * type's layout is normally built once per process. SecurityGraphNode copies these settings in its
 * constructor. The factory passes whole descriptors to SecurityGraphProvider to fetch single rows
 * and child rows. Together the cases form several separate trees rooted at Revision, Person,
 * Incident, EquipmentItem, OccurrenceIncident and ApprovalCycle, plus standalone types such as
 * Occurrence.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System;
using OblaVo.Bacchus.Security.Common;

namespace ZenteRio
{
    internal class SecurityGraphNodeDescriptor
    {
        /// <summary>
        /// This is a process-wide cache keyed by type, shared by every caller of GetMappingForType
        /// across threads.
        /// </summary>
        private static readonly ConcurrentDictionary<SecurableObjectType, SecurityGraphNodeDescriptor> descriptorCache =
            new ConcurrentDictionary<SecurableObjectType, SecurityGraphNodeDescriptor>();

        /// <summary>
        /// Rootness depends only on ParentIDField. For example, EquipmentItem sets
        /// ParentSecurableType but has no ParentIDField, so it counts as a root.
        /// </summary>
        public bool IsRootType { get { return string.IsNullOrEmpty(ParentIDField); } }
        /// <summary>
        /// These are the column names declared for the type. The key and parent columns of each
        /// case appear among them, which Populate relies on when it indexes the row.
        /// </summary>
        public string[] SelectFields { get; protected set; }
        public string ParentIDField { get; protected set; }
        public string TableName { get; protected set; }
        public string PKField { get; protected set; }
        /// <summary>
        /// This stays null for types whose case sets no children, such as ChangeRequest, and
        /// SecurityGraphNode copies that null as is.
        /// </summary>
        public List<SecurableObjectType> ChildCollectionTypes { get; protected set; }
        public SecurableObjectType SecurableType { get; protected set; }
        /// <summary>
        /// For root types this keeps the enum's default value unless a case sets it, so it has no
        /// meaning without a ParentIDField.
        /// </summary>
        public SecurableObjectType ParentSecurableType { get; protected set; }

        /// <summary>
        /// The check and the add are separate steps, so two threads can both build a descriptor for
        /// the same type. TryAdd keeps whichever arrives first, and both threads then return that
        /// cached instance. For an unknown type LoadMappingForType throws before anything is
        /// cached, so every later call throws again.
        /// </summary>
        public static SecurityGraphNodeDescriptor GetMappingForType(SecurableObjectType securableObjectType)
        {
            if (!descriptorCache.ContainsKey(securableObjectType))
            {
                descriptorCache.TryAdd(securableObjectType, LoadMappingForType(securableObjectType));
            }
            return descriptorCache[securableObjectType];
        }
        /// <summary>
        /// Each call returns a new descriptor. Types not listed in the switch fall through to the
        /// default branch and throw.
        /// </summary>
        private static SecurityGraphNodeDescriptor LoadMappingForType(SecurableObjectType securableObjectType)
        {
            switch (securableObjectType)
            {
                // Revision is a root with six child types. Document and DocumentReview among them
                // link by DocumentID, not by the revision ID, and
                // SecurityGraphNodeFactory.ResolveParentID handles that translation.
                case SecurableObjectType.Revision:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "Revision",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "OwnerPersonID", "AuthorPersonID", "CreatedByPersonID", "StatusID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() 
                                                { 
                                                    SecurableObjectType.ChangeRequest, 
                                                    SecurableObjectType.Document, 
                                                    SecurableObjectType.DocumentReview, 
                                                    SecurableObjectType.CopyHolder, 
                                                    SecurableObjectType.NotifiedOnly, 
                                                    SecurableObjectType.DocumentAction
                                                }
                    };
                // A change request hangs off the revision it was raised against.
                case SecurableObjectType.ChangeRequest:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "ChangeRequest",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "RaisedByPersonID", "OwnerPersonID", "RaisedAgainstRevisionID" },
                        ParentIDField = "RaisedAgainstRevisionID",
                        ParentSecurableType = SecurableObjectType.Revision
                    };
                // CopyHolder and NotifiedOnly have the same shape: a person linked directly to a
                // revision by RevisionID.
                case SecurableObjectType.CopyHolder:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "CopyHolder",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "PersonID", "RevisionID" },
                        ParentIDField = "RevisionID",
                        ParentSecurableType = SecurableObjectType.Revision
                    };
                case SecurableObjectType.NotifiedOnly:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "NotifiedOnly",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "PersonID", "RevisionID" },
                        ParentIDField = "RevisionID",
                        ParentSecurableType = SecurableObjectType.Revision
                    };
                // This type reads the DocumentNote table. Its parent column holds a document ID,
                // so when children are fetched the parent revision ID is first converted to its
                // document ID.
                case SecurableObjectType.Document:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "DocumentNote",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "DocumentID" },
                        ParentIDField = "DocumentID",
                        ParentSecurableType = SecurableObjectType.Revision
                    };
                // Unlike Document, actions link straight to the revision through RevisionID and
                // need no ID translation.
                case SecurableObjectType.DocumentAction:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "DocumentAction",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "OwnerPersonID", "RevisionID" },
                        ParentIDField = "RevisionID",
                        ParentSecurableType = SecurableObjectType.Revision
                    };
                // Reviews also link by DocumentID, so they go through the same
                // revision-to-document conversion as Document.
                case SecurableObjectType.DocumentReview:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "DocumentReview",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "ReviewedByPersonID", "DocumentID" },
                        ParentIDField = "DocumentID",
                        ParentSecurableType = SecurableObjectType.Revision

                    };
                // Its parent is DocumentReview, but the DocumentReview case lists no child types,
                // so this link exists here only through ParentSecurableType and ParentIDField.
                case SecurableObjectType.DocumentReviewAction:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "DocumentReviewAction",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "ReviewerPersonID", "ReviewID" },
                        ParentIDField = "ReviewID",
                        ParentSecurableType = SecurableObjectType.DocumentReview
                    };
                // RevisionID is selected but is not the ParentIDField, so ApprovalCycle is a root
                // and its ParentID stays 0. Its only child type is ApprovalItem.
                case SecurableObjectType.ApprovalCycle:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "ApprovalCycle",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "InitiatorPersonID", "RevisionID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.ApprovalItem }
                    };
                // Items attach to their cycle through ApprovalCycleID.
                case SecurableObjectType.ApprovalItem:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "ApprovalItem",
                        PKField = "ID",
                        ParentIDField = "ApprovalCycleID",
                        ParentSecurableType = SecurableObjectType.ApprovalCycle,
                        SelectFields = new string[] { "ID", "NotifiedPersonID", "ApprovalCycleID" }
                    };
                // Person is a root whose children are notes and person relations.
                case SecurableObjectType.Person:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "Person",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "CreatedByPersonID"},
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.PersonNote, SecurableObjectType.PersonRelatedPerson }
                    };
                // A note links to its person through PersonID.
                case SecurableObjectType.PersonNote:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "PersonNote",
                        PKField = "ID",
                        ParentIDField = "PersonID",
                        ParentSecurableType = SecurableObjectType.Person,
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "PersonID" }
                    };
                // The join table has no ID column, so PersonID serves as the key and
                // RelatedPersonID as the parent. Populate sets ID from PersonID and ParentID from
                // RelatedPersonID, and PersonRelatedPersonSecurityGraphNode then copies PersonID
                // into an "ID" property.
                case SecurableObjectType.PersonRelatedPerson:
                     return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "xPersonRelatedPerson",
                        PKField = "PersonID",
                        ParentIDField = "RelatedPersonID",
                        ParentSecurableType = SecurableObjectType.Person,
                        SelectFields = new string[] { "PersonID", "RelatedPersonID"}
                    };
                // Incident is a root with stages and notes beneath it.
                case SecurableObjectType.Incident:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "Incident",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "IncidentSourceTypeID", "RaisedAgainstDepartmentID", "RaisingPersonID", "OwnerPersonID", "CreatedByPersonID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.IncidentStage, SecurableObjectType.IncidentNote }
                    };
                // A note links to its incident through IncidentID.
                case SecurableObjectType.IncidentNote:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "IncidentNote",
                        PKField = "ID",
                        ParentIDField = "IncidentID",
                        ParentSecurableType = SecurableObjectType.Incident,
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "IncidentID" }
                    };
                // Stages sit in the middle of the tree: they are children of Incident through
                // IncidentID and parents of IncidentStageAction.
                case SecurableObjectType.IncidentStage:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "IncidentStage",
                        PKField = "ID",
                        ParentIDField = "IncidentID",
                        ParentSecurableType = SecurableObjectType.Incident,
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "OwnerPersonID", "IncidentID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.IncidentStageAction }
                    };
                // An action links to its stage through IncidentStageID.
                case SecurableObjectType.IncidentStageAction:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "IncidentStageAction",
                        PKField = "ID",
                        ParentIDField = "IncidentStageID",
                        ParentSecurableType = SecurableObjectType.IncidentStage,
                        SelectFields = new string[] { "ID", "CreatedByPersonID", "OwnerPersonID", "IncidentStageID" }
                    };
                // EquipmentItem has no ParentIDField, so IsRootType is true and Populate leaves
                // ParentID at 0 even though ParentSecurableType is set.
                case SecurableObjectType.EquipmentItem:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "EquipmentItem",
                        PKField = "ID",
                        ParentSecurableType = SecurableObjectType.EquipmentItem,
                        SelectFields = new string[] { "ID", "OwnerPersonID", "CreatedByPersonID", "EquipmentItemTypeID", "DepartmentID"},
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.ActivityDefinition }
                    };
                // This middle level is a child of EquipmentItem through EquipmentItemID and a
                // parent of ActivityItem.
                case SecurableObjectType.ActivityDefinition:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "ActivityDefinition",
                        PKField = "ID",
                        ParentIDField = "EquipmentItemID",
                        ParentSecurableType = SecurableObjectType.EquipmentItem,
                        SelectFields = new string[] { "ID", "OwnerPersonID", "EquipmentItemID" },
                        ChildCollectionTypes =  new List<SecurableObjectType>() { SecurableObjectType.ActivityItem }
                    };
                // An item links to its definition through ActivityDefinitionID.
                case SecurableObjectType.ActivityItem:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "ActivityItem",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "OwnerPersonID", "ActivityDefinitionID", "PerformedByPersonID" },
                        ParentIDField = "ActivityDefinitionID",
                        ParentSecurableType = SecurableObjectType.ActivityDefinition
                    };
                // Occurrence has neither a parent column nor child types. IncidentID is only
                // selected as data and is not a tree link.
                case SecurableObjectType.Occurrence:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "Occurrence",
                        PKField = "ID",
                        SelectFields = new string[] { "ID", "ReportedByPersonID", "RecordedByPersonID",
                            "ReportTypeID", "StatusID", "IsRejected", "IncidentID"},
                    };
                // This root is separate from the Incident tree and has its own table and stage
                // type.
                case SecurableObjectType.OccurrenceIncident:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "OccurrenceIncident",
                        PKField = "ID",
                        SelectFields = new string[] { 
                        "ID", "ReportTypeID", "OwnerPersonID", "DepartmentID", "CreatedByPersonID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() { SecurableObjectType.OccurrenceIncidentStage }
                    };
                // Here IncidentID refers to an OccurrenceIncident row, not an Incident. Each stage
                // has two child types, actions and findings.
                case SecurableObjectType.OccurrenceIncidentStage:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "OccurrenceIncidentStage",
                        PKField = "ID",
                        ParentIDField = "IncidentID",
                        ParentSecurableType = SecurableObjectType.OccurrenceIncident,
                        SelectFields = new string[] { 
                        "ID", "CreatedByPersonID", "OwnerPersonID", "IncidentID" },
                        ChildCollectionTypes = new List<SecurableObjectType>() { 
                            SecurableObjectType.OccurrenceIncidentAction,
                            SecurableObjectType.OccurrenceIncidentFinding  
                            }
                        
                    };
                // Actions and findings both link to their stage through StageID.
                case SecurableObjectType.OccurrenceIncidentAction:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "OccurrenceIncidentAction",
                        PKField = "ID",
                        ParentIDField = "StageID",
                        ParentSecurableType = SecurableObjectType.OccurrenceIncidentStage,
                        SelectFields = new string[] { 
                        "ID", "CreatedByPersonID", "OwnerPersonID", "StageID" }
                    };
                case SecurableObjectType.OccurrenceIncidentFinding:
                    return new SecurityGraphNodeDescriptor()
                    {
                        SecurableType = securableObjectType,
                        TableName = "OccurrenceIncidentFinding",
                        PKField = "ID",
                        ParentIDField = "StageID",
                        ParentSecurableType = SecurableObjectType.OccurrenceIncidentStage,
                        SelectFields = new string[] { 
                        "ID", "CreatedByPersonID", "RaisedByPersonID", "StageID" }
                    };
                // Any enum value without a case above ends up here, and the exception propagates
                // through GetMappingForType and the SecurityGraphNode constructor.
                default:
                    throw new ArgumentOutOfRangeException(String.Format("Type '{0}' was not found, and so no SecurityGraphNodeDescriptor could be loaded.", securableObjectType));
            }
        }
    }

}
