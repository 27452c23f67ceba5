/*
 * Builds the in-memory metadata for the audit area and its supporting types by registering sixteen
 * BusinessObjectDescriptor entries, keyed by type name, in the shared ObjectDescriptorStore
 * singleton. For each type it adds a descriptor, reads it back from the store by the same key, and
 * fills its Fields map with field descriptors giving a label, a data type and, for ID fields, the
 * list type that supplies their values. Two local references, parent and checklistDesc, carry
 * earlier descriptors forward so later ones can be linked to them through Parent. The order of the
 * statements therefore matters.
 */
using System;
using System.Collections;

using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    /// <summary>
    /// Holds no state of its own; every descriptor it builds lives in
    /// ObjectDescriptorStore.Instance once Register has run.
    /// </summary>
    internal static class AuditFieldsRegistrar
    {
        /// <summary>
        /// Runs top to bottom with no branching or checks, so every registration depends on the
        /// store accepting each key and returning the same descriptor from GetObjectDescriptor.
        /// </summary>
        public static void Register()
        {
            // The same two list instances are handed to every descriptor built with the
            // five-argument constructor, from ProductService through AuditScopeItem.
            ArrayList nameFields = new ArrayList();
            // Nothing is ever added to this list, so every descriptor that receives it gets an
            // empty searchable-field list.
            ArrayList searchableFields = new ArrayList();

            // The entries are "Name" and then "CalculatedPath", in that order.
            nameFields.Add("Name");
            nameFields.Add("CalculatedPath");

            // This one ordering string is passed unchanged to ProductService and to every
            // Audit-area descriptor that uses the long constructor, not only to ProductService.
            string orderByColumn = "ProductServiceView.Name";

            // ProductService and OtherSubject are registered before AuditScopeItem, whose
            // ProductServiceID and OtherSubjectID fields name them as their value lists.
            ObjectDescriptorStore.Instance.Add("ProductService", new BusinessObjectDescriptor("ProductService", true, nameFields, searchableFields, orderByColumn));

            // Uses the two-argument constructor, so no name fields, searchable fields or ordering
            // column are supplied for this type.
            ObjectDescriptorStore.Instance.Add("OtherSubject", new BusinessObjectDescriptor("OtherSubject", true));

            //** Audit **//
            ObjectDescriptorStore.Instance.Add("Audit", new BusinessObjectDescriptor("Audit", false, nameFields, searchableFields, orderByColumn));

            // Fetches the descriptor just stored under "Audit" so its Fields map can be filled;
            // each later block repeats this add-then-fetch step for its own key.
            BusinessObjectDescriptor desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("Audit");
            // Keeps the Audit descriptor after desc is reassigned, so the seven child types
            // registered next (note, attachment, auditor, auditee, checklist, observation, scope
            // item) can all point their Parent at it.
            BusinessObjectDescriptor parent = desc;

            // Field keys are unique within each descriptor; the same key, such as "Number",
            // "Title" or "PersonID", can appear again on other descriptors because each has its
            // own Fields map.
            desc.Fields.Add("ScheduledStart", new BusinessObjectFieldDescriptor("Scheduled Start", FieldDataType.Date));
            desc.Fields.Add("ScheduledEnd", new BusinessObjectFieldDescriptor("Scheduled End", FieldDataType.Date));
            desc.Fields.Add("ActualStart", new BusinessObjectFieldDescriptor("Actual Start", FieldDataType.Date));
            desc.Fields.Add("ActualEnd", new BusinessObjectFieldDescriptor("Actual End", FieldDataType.Date));
            desc.Fields.Add("Closed", new BusinessObjectFieldDescriptor("Closed", FieldDataType.Date));
            // ID fields take a subtype and the name of the list that supplies their values, and
            // DisplayFieldName names a second field carrying display text. Here AuditCategoryID is
            // shown through AuditCategoryName from the AuditCategory reference list.
            desc.Fields.Add("AuditCategoryID", new BusinessObjectFieldDescriptor("Audit Category", FieldDataType.ID, FieldDataSubType.ReferenceListValue, "AuditCategory") { DisplayFieldName = "AuditCategoryName" });
            // A DynamicListValue subtype over "Person"; the child types below use PersonListValue
            // for their person fields instead.
            desc.Fields.Add("LeadAuditorPersonID", new BusinessObjectFieldDescriptor("Lead Auditor", FieldDataType.ID, FieldDataSubType.DynamicListValue, "Person") { DisplayFieldName = "LeadAuditor" });
            desc.Fields.Add("Number", new BusinessObjectFieldDescriptor("Number", FieldDataType.String));
            desc.Fields.Add("Title", new BusinessObjectFieldDescriptor("Title", FieldDataType.String));
            desc.Fields.Add("BaselineStartDate", new BusinessObjectFieldDescriptor("Baseline Start Date", FieldDataType.String));
            desc.Fields.Add("BaselineEndDate", new BusinessObjectFieldDescriptor("Baseline End Date", FieldDataType.String));
            desc.Fields.Add("BaselineDuration", new BusinessObjectFieldDescriptor("Baseline Duration", FieldDataType.Integer));
            desc.Fields.Add("BaselineDurationUnitID", new BusinessObjectFieldDescriptor("Baseline Duration Unit", FieldDataType.ID, FieldDataSubType.DynamicListValue, "DurationUnit") { DisplayFieldName = "BaselineDurationUnitName" });
            desc.Fields.Add("ScheduledStartDate", new BusinessObjectFieldDescriptor("Scheduled Start Date", FieldDataType.String));
            desc.Fields.Add("ScheduledEndDate", new BusinessObjectFieldDescriptor("Scheduled End Date", FieldDataType.String));
            // The one-argument constructor gives only a label; its data type comes from whatever
            // default that constructor applies, which this file does not set.
            desc.Fields.Add("AllDayEvent", new BusinessObjectFieldDescriptor("All Day Event"));
            desc.Fields.Add("ScheduledDuration", new BusinessObjectFieldDescriptor("Scheduled Duration"));
            desc.Fields.Add("ScheduledDurationUnitID", new BusinessObjectFieldDescriptor("Scheduled Duration Unit", FieldDataType.ID, FieldDataSubType.DynamicListValue, "DurationUnit") { DisplayFieldName = "ScheduledDurationUnitName" });
            desc.Fields.Add("ScheduledConfirmed", new BusinessObjectFieldDescriptor("Scheduled Confirmed"));
            desc.Fields.Add("ActualStartDate", new BusinessObjectFieldDescriptor("Actual Start Date", FieldDataType.String));
            desc.Fields.Add("ActualEndDate", new BusinessObjectFieldDescriptor("Actual End Date", FieldDataType.String));
            desc.Fields.Add("ActualDuration", new BusinessObjectFieldDescriptor("Actual Duration", FieldDataType.Integer));
            desc.Fields.Add("ActualDurationUnitID", new BusinessObjectFieldDescriptor("Actual Duration Unit", FieldDataType.ID, FieldDataSubType.DynamicListValue, "DurationUnit") { DisplayFieldName = "ActualDurationUnitName" });
            desc.Fields.Add("ClosedDate", new BusinessObjectFieldDescriptor("Closed Date", FieldDataType.String));
            desc.Fields.Add("ClosedByPersonID", new BusinessObjectFieldDescriptor("Closed By Person",FieldDataType.ID,FieldDataSubType.DynamicListValue,"Person") { DisplayFieldName = "ClosedByPersonName" });
            desc.Fields.Add("AgreedByPersonID", new BusinessObjectFieldDescriptor("Agreed By Person", FieldDataType.ID,FieldDataSubType.DynamicListValue,"Person") { DisplayFieldName = "AgreedByPersonName" });
            desc.Fields.Add("StatusID", new BusinessObjectFieldDescriptor("Audit Status", FieldDataType.ID,FieldDataSubType.ReferenceListValue,"AuditStatus") { DisplayFieldName = "StatusName" });
            desc.Fields.Add("Overview", new BusinessObjectFieldDescriptor("Overview", FieldDataType.String));
            desc.Fields.Add("ScheduledStartDateMonth", new BusinessObjectFieldDescriptor("Scheduled Start Date Month", FieldDataType.String));
            desc.Fields.Add("ActualStartDateMonth", new BusinessObjectFieldDescriptor("Actual Start Date Month", FieldDataType.String));
            // The two user-defined fields each draw on their own reference list,
            // AuditUserDefinedField1 and AuditUserDefinedField2, and show through a matching
            // Description field.
            desc.Fields.Add("UserDefinedField1ID", new BusinessObjectFieldDescriptor("User Defined Field 1",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"AuditUserDefinedField1") { DisplayFieldName = "UserDefinedField1Description" });
            desc.Fields.Add("UserDefinedField2ID", new BusinessObjectFieldDescriptor("User Defined Field 2",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"AuditUserDefinedField2") { DisplayFieldName = "UserDefinedField2Description" });


            //** AuditNote **//
            ObjectDescriptorStore.Instance.Add("AuditNote", new BusinessObjectDescriptor("AuditNote", false, nameFields, searchableFields, orderByColumn));

            // Reusing desc means the previous descriptor must be completely filled before this
            // reassignment; parent still holds the Audit descriptor.
            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditNote");
            // Parent is assigned after the fetch and before any fields are added; the same pattern
            // repeats for each child of Audit.
            desc.Parent = parent;

            // Adds three fields: note text, subject and creator.
            desc.Fields.Add("NoteText", new BusinessObjectFieldDescriptor("Note", FieldDataType.String));
            desc.Fields.Add("NoteSubject", new BusinessObjectFieldDescriptor("Note Subject", FieldDataType.String));
            // DisplayFieldName "PersonName" is also used by the Auditor, Auditee and
            // AuditObservation person fields, each within its own descriptor.
            desc.Fields.Add("CreatedByPersonID", new BusinessObjectFieldDescriptor("Note Created By",FieldDataType.ID,FieldDataSubType.PersonListValue,"Person") { DisplayFieldName = "PersonName" });


            //** AuditAttachment **//
            ObjectDescriptorStore.Instance.Add("AuditAttachment", new BusinessObjectDescriptor("AuditAttachment", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditAttachment");
            desc.Parent = parent;

            // The key "Name" matches the first entry in nameFields, which this descriptor also
            // receives.
            desc.Fields.Add("Name", new BusinessObjectFieldDescriptor("Attachment Name", FieldDataType.String));


            //** Auditor **//
            ObjectDescriptorStore.Instance.Add("Auditor", new BusinessObjectDescriptor("Auditor", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("Auditor");
            desc.Parent = parent;

            // The label "Lead Auditor" also appears on Audit.LeadAuditorPersonID; the two are
            // separate fields on different descriptors.
            desc.Fields.Add("IsLeadAuditor", new BusinessObjectFieldDescriptor("Lead Auditor"));
            desc.Fields.Add("PersonID", new BusinessObjectFieldDescriptor("Auditor Name",FieldDataType.ID,FieldDataSubType.PersonListValue,"Person") { DisplayFieldName = "PersonName" });


            //** Auditee **//
            ObjectDescriptorStore.Instance.Add("Auditee", new BusinessObjectDescriptor("Auditee", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("Auditee");
            desc.Parent = parent;

            desc.Fields.Add("PersonID", new BusinessObjectFieldDescriptor("Auditee Name", FieldDataType.ID, FieldDataSubType.PersonListValue, "Person") { DisplayFieldName = "PersonName" });


            //** AuditChecklist **//
            ObjectDescriptorStore.Instance.Add("AuditChecklist", new BusinessObjectDescriptor("AuditChecklist", false, nameFields, searchableFields, orderByColumn));

            // AuditChecklist is registered as a child of Audit and as the parent of
            // AuditChecklistQuestion.
            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditChecklist");
            // Saves the checklist descriptor before desc moves on, because the question block
            // needs it as Parent. This variable is later overwritten with the template descriptor.
            BusinessObjectDescriptor checklistDesc = desc;
            desc.Parent = parent;

            desc.Fields.Add("Title", new BusinessObjectFieldDescriptor("Checklist Title"));
            desc.Fields.Add("Description", new BusinessObjectFieldDescriptor("Description"));
            desc.Fields.Add("CompletedByPersonID", new BusinessObjectFieldDescriptor("Completed By Person", FieldDataType.ID, FieldDataSubType.PersonListValue, "Person") { DisplayFieldName = "CompletedByPersonName" });
            desc.Fields.Add("CompletedDate", new BusinessObjectFieldDescriptor("Completed Date"));


            //** AuditChecklistQuestion **//
            ObjectDescriptorStore.Instance.Add("AuditChecklistQuestion", new BusinessObjectDescriptor("AuditChecklistQuestion", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditChecklistQuestion");
            // The question's Parent is AuditChecklist, not Audit. That makes Audit, then
            // AuditChecklist, then AuditChecklistQuestion the deepest parent chain built here.
            desc.Parent = checklistDesc;

            // The key and the label are the same text, "QuestionText".
            desc.Fields.Add("QuestionText", new BusinessObjectFieldDescriptor("QuestionText"));
            desc.Fields.Add("Score", new BusinessObjectFieldDescriptor("Score"));
            desc.Fields.Add("Guidance", new BusinessObjectFieldDescriptor("Guidance"));
            // The four NC fields pair a source from the IncidentSourceType reference list with a
            // severity from the Severity dynamic list, once for no response and once for a partial
            // response. The same eight-line block recurs for the template question and the bank
            // question.
            desc.Fields.Add("NoResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"IncidentSourceType") { DisplayFieldName = "NoResponseNcSourceDescription" });
            desc.Fields.Add("NoResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity",FieldDataType.ID,FieldDataSubType.DynamicListValue,"Severity") { DisplayFieldName = "NoResponseNcSeverityDescription" });
            desc.Fields.Add("PartialResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"IncidentSourceType") { DisplayFieldName = "PartialResponseNcSourceDescription" });
            desc.Fields.Add("PartialResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity",FieldDataType.ID,FieldDataSubType.DynamicListValue,"Severity") { DisplayFieldName = "PartialResponseNcSeverityDescription" });

            //** AuditObservation **//
            ObjectDescriptorStore.Instance.Add("AuditObservation", new BusinessObjectDescriptor("AuditObservation", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditObservation");
            desc.Parent = parent;

            desc.Fields.Add("Number", new BusinessObjectFieldDescriptor("Observation Number"));
            desc.Fields.Add("RaisedByPersonID", new BusinessObjectFieldDescriptor("Raised By Person",FieldDataType.ID,FieldDataSubType.PersonListValue,"Person") { DisplayFieldName = "PersonName" });
            desc.Fields.Add("DateRaised", new BusinessObjectFieldDescriptor("Raised Date"));
            desc.Fields.Add("Details", new BusinessObjectFieldDescriptor("Details"));


            //** AuditScopeItem **//
            ObjectDescriptorStore.Instance.Add("AuditScopeItem", new BusinessObjectDescriptor("AuditScopeItem", false, nameFields, searchableFields, orderByColumn));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditScopeItem");
            desc.Parent = parent;

            // AuditScopeItem is the last type parented to Audit; the types registered after it get
            // no link to parent.
            desc.Fields.Add("IsMain", new BusinessObjectFieldDescriptor("Main Scope Item"));
            // Unlike most ID fields in this file, these eight set no DisplayFieldName.
            desc.Fields.Add("AreaOfStandardID", new BusinessObjectFieldDescriptor("Area Of Standard",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"AreaOfStandard"));
            desc.Fields.Add("DepartmentID", new BusinessObjectFieldDescriptor("Department",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"Department"));
            desc.Fields.Add("RevisionID", new BusinessObjectFieldDescriptor("Document",FieldDataType.ID,FieldDataSubType.DynamicListValue,"Revision"));
            desc.Fields.Add("ProcessID", new BusinessObjectFieldDescriptor("Process",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"Process"));
            desc.Fields.Add("SupplierID", new BusinessObjectFieldDescriptor("Supplier",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"Supplier"));
            desc.Fields.Add("ProductServiceID", new BusinessObjectFieldDescriptor("Product/Service",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"ProductService"));
            desc.Fields.Add("OtherSubjectID", new BusinessObjectFieldDescriptor("Other Subject",FieldDataType.ID,FieldDataSubType.ReferenceListValue,"OtherSubject"));



            //** AuditFolder **//
            ObjectDescriptorStore.Instance.Add("AuditFolder", new BusinessObjectDescriptor("AuditFolder", true));

            // AuditFolder has no Parent set and uses the two-argument constructor, with true as
            // its flag, like ProductService and OtherSubject.
            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditFolder");

            // The key is reused as the label, so this field is labelled "FolderCategoryID".
            desc.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.ID, FieldDataSubType.DynamicListValue, "FolderCategory") { DisplayFieldName = "FolderCategoryName" });


            // A separate type with one field pointing at a person and one pointing at a group.
            ObjectDescriptorStore.Instance.Add("AuditFolderPublishedToItem", new BusinessObjectDescriptor("AuditFolderPublishedToItem", false));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditFolderPublishedToItem");
            // BusinessObjectReferenceListFieldDescriptor takes its arguments in a different order
            // from the ID overload used elsewhere: label, then list name, then subtype.
            desc.Fields.Add("PersonID", new BusinessObjectReferenceListFieldDescriptor("PersonID", "Person", FieldDataSubType.PersonListValue) { DisplayFieldName = "PersonName" });
            desc.Fields.Add("GroupID", new BusinessObjectReferenceListFieldDescriptor("GroupID", "Group", FieldDataSubType.DynamicListValue) { DisplayFieldName = "GroupName" });


            //** AuditChecklistTemplate **//
            ObjectDescriptorStore.Instance.Add("AuditChecklistTemplate", new BusinessObjectDescriptor("AuditChecklistTemplate", false));

            // No Parent is assigned to the template descriptor itself.
            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditChecklistTemplate");
            // Reassigns checklistDesc only after AuditChecklistQuestion has taken its Parent from
            // it. Moving this line earlier would make that question type point at the template
            // instead of AuditChecklist.
            checklistDesc = desc;

            desc.Fields.Add("Title", new BusinessObjectFieldDescriptor("Title"));
            desc.Fields.Add("Description", new BusinessObjectFieldDescriptor("Description"));


            //** AuditChecklistTemplateQuestion **//
            ObjectDescriptorStore.Instance.Add("AuditChecklistTemplateQuestion", new BusinessObjectDescriptor("AuditChecklistTemplateQuestion", false));

            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("AuditChecklistTemplateQuestion");
            // The template question's Parent is AuditChecklistTemplate, mirroring the
            // AuditChecklist and AuditChecklistQuestion pair but as a separate hierarchy.
            desc.Parent = checklistDesc;

            desc.Fields.Add("QuestionText", new BusinessObjectFieldDescriptor("QuestionText"));
            desc.Fields.Add("Score", new BusinessObjectFieldDescriptor("Score"));
            desc.Fields.Add("Guidance", new BusinessObjectFieldDescriptor("Guidance"));
            desc.Fields.Add("NoResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source", FieldDataType.ID, FieldDataSubType.ReferenceListValue, "IncidentSourceType") { DisplayFieldName = "NoResponseNcSourceDescription" });
            desc.Fields.Add("NoResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity", FieldDataType.ID, FieldDataSubType.DynamicListValue, "Severity") { DisplayFieldName = "NoResponseNcSeverityDescription" });
            desc.Fields.Add("PartialResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source", FieldDataType.ID, FieldDataSubType.ReferenceListValue, "IncidentSourceType") { DisplayFieldName = "PartialResponseNcSourceDescription" });
            desc.Fields.Add("PartialResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity", FieldDataType.ID, FieldDataSubType.DynamicListValue, "Severity") { DisplayFieldName = "PartialResponseNcSeverityDescription" });


            //** BankQuestion **//
            ObjectDescriptorStore.Instance.Add("BankQuestion", new BusinessObjectDescriptor("BankQuestion", false));

            // BankQuestion has no Parent, so it stands apart from both checklist hierarchies even
            // though its fields match theirs.
            desc = ObjectDescriptorStore.Instance.GetObjectDescriptor("BankQuestion");

            // The last three blocks use the two-argument constructor, so they receive none of the
            // shared name fields, searchable fields or ordering column.
            desc.Fields.Add("QuestionText", new BusinessObjectFieldDescriptor("QuestionText"));
            desc.Fields.Add("Score", new BusinessObjectFieldDescriptor("Score"));
            desc.Fields.Add("Guidance", new BusinessObjectFieldDescriptor("Guidance"));
            desc.Fields.Add("NoResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source", FieldDataType.ID, FieldDataSubType.ReferenceListValue, "IncidentSourceType") { DisplayFieldName = "NoResponseNcSourceDescription" });
            desc.Fields.Add("NoResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity", FieldDataType.ID, FieldDataSubType.DynamicListValue, "Severity") { DisplayFieldName = "NoResponseNcSeverityDescription" });
            desc.Fields.Add("PartialResponseNcSourceID", new BusinessObjectFieldDescriptor("No Response NC Source", FieldDataType.ID, FieldDataSubType.ReferenceListValue, "IncidentSourceType") { DisplayFieldName = "PartialResponseNcSourceDescription" });
            desc.Fields.Add("PartialResponseNcSeverityID", new BusinessObjectFieldDescriptor("No Response NC Severity", FieldDataType.ID, FieldDataSubType.DynamicListValue, "Severity") { DisplayFieldName = "PartialResponseNcSeverityDescription" });
        }
    }
}
