/*
 * Loads the incidents business-object assembly from the directory of whichever assembly calls
 * Register and registers its Incident type with the object type factory. It then fills
 * ObjectDescriptorStore with descriptors for incidents and their related objects. Each block adds
 * a BusinessObjectDescriptor under a string key, fetches it back with GetObjectDescriptor, and
 * adds BusinessObjectFieldDescriptor entries keyed by property name. Most integer id fields carry
 * a DisplayFieldName companion. Two ArrayLists are shared across registrations and are cleared and
 * refilled before each descriptor that takes them. Parent links form a hierarchy rooted at
 * Incident, so each descriptor must be added before it is fetched, and a parent must be fetched
 * before a child points at it.
 */
using System;
using System.IO;
using System.Reflection;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Collections;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    /// <summary>
    /// Holds no fields; its one method writes everything into the Instance objects of
    /// ObjectTypeFactory and ObjectDescriptorStore, so its effects outlive the call.
    /// </summary>
    static class IncidentFieldsRegistrar
    {
        /// <summary>
        /// Runs strictly top to bottom and keeps no state between calls; the order of
        /// registrations, fetches and Parent assignments below is what makes each later step find
        /// what it needs.
        /// </summary>
        public static void Register()
        {
            var locationPath = new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath;
            var path = Path.GetDirectoryName(locationPath);
            // The incidents assembly is expected beside the calling assembly; LoadFile needs this
            // absolute path and throws if the file is absent.
            path = Path.Combine(path, "OblaVo.Bacchus.BusinessObjects.Incidents.dll");
            Assembly assembly = Assembly.LoadFile(path);
            // Assembly.GetType with only a name returns null rather than throwing when the type is
            // missing, and that result goes straight to the factory under the key "Incident".
            Type type = assembly.GetType("OblaVo.Bacchus.BusinessObjects.Incidents.Incident");
            ObjectTypeFactory.Instance.Register("Incident", type);

            // Both lists are reused for several descriptors below; each section clears and refills
            // them just before the constructor that receives them, so each descriptor is handed
            // the contents set for it at that moment.
            ArrayList DefaultNameValueCriteriaFilteredFields = new ArrayList();
            ArrayList filterDefinitions = new ArrayList();

            // Uses the single-argument Add overload, unlike the keyed calls elsewhere; the key
            // "Currency" is later the target of Incident's CurrencyID list field.
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("Currency",
                ObjectSelectStyle.SelectNameValue));


            // Registered before Incident because the filter definition and the
            // IncidentSourceTypeID field below both name this key.
            ObjectDescriptorStore.Instance.Add("IncidentSourceType",
                new BusinessObjectDescriptor("IncidentSourceType", true));

            // Clear does nothing on the fresh list here but keeps the clear-then-fill step used
            // before every later descriptor.
            DefaultNameValueCriteriaFilteredFields.Clear();
            // Number and Details match field keys added below, while Source matches the label of
            // IncidentSourceTypeID and the second argument of the filter definition.
            DefaultNameValueCriteriaFilteredFields.Add("Number");
            DefaultNameValueCriteriaFilteredFields.Add("Details");
            DefaultNameValueCriteriaFilteredFields.Add("Source");

            filterDefinitions.Clear();
            // The path Incident.IncidentSourceTypeID.ID reaches through the source-type field;
            // "Source" repeats that field's label and "IncidentSourceType" is the key registered
            // just above.
            filterDefinitions.Add(new FilterDefinition("Incident.IncidentSourceTypeID.ID", "Source", "IncidentSourceType"));

            // Semicolon-separated and prefixed with Incident; all three fields are added to the
            // Incident descriptor below, and the same string is passed again for
            // OccurrenceIncidentStageNonConformance near the end.
            const string keywordSearchFields = "Incident.Number;Incident.Details;Incident.Keywords";

            // At this call the criteria list holds Number, Details and Source, and the filter list
            // holds the one source-type filter.
            ObjectDescriptorStore.Instance.Add("Incident",
                new BusinessObjectDescriptor("Incident", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions, keywordSearchFields)
                );

            // These four are built before the Incident descriptor is fetched and added later by
            // key; the third argument pairs them, "RaisedBy" for both raised-by entries and
            // "RaisedAgainst" for both raised-against ones, the same string passed last to the
            // department and revision fields.
            var raisedBy = new BusinessObjectFieldDescriptor("Raised By", false, "RaisedBy");
            var raisedAgainst = new BusinessObjectFieldDescriptor("Raised Against", false, "RaisedAgainst");
            var raisedByExternal = new BusinessObjectFieldDescriptor("Raised By External", false, "RaisedBy");
            var raisedAgainstExternal = new BusinessObjectFieldDescriptor("Raised Against External", false, "RaisedAgainst");

            // Fetched only after the Add above; every Incident field below is added through this
            // reference, and several child descriptors later take it as their Parent.
            var incidentDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("Incident");


            // An integer id with the Lookup subtype; DisplayFieldName names the companion
            // IncidentSourceTypePath. The boolean in this five-argument overload is true here and
            // on both StatusID fields, and false on RaisingPersonID.
            incidentDescriptor.Fields.Add("IncidentSourceTypeID",
                new BusinessObjectFieldDescriptor("Source", FieldDataType.Integer, FieldDataSubType.Lookup, true,
                    "IncidentSourceType")
                {
                    DisplayFieldName = "IncidentSourceTypePath"
                });

            // Ten-argument overload: label, two flags, null, data type, subtype, three more flags,
            // then the target key, here "Audit".
            incidentDescriptor.Fields.Add("AuditID",
                new BusinessObjectFieldDescriptor("Audit", false, false, null, FieldDataType.Integer,
                    FieldDataSubType.List, false, false, false, "Audit") { DisplayFieldName = "AuditTitle" });

            // One of two fields in this block passing true as the first flag of the ten-argument
            // overload; RaisingContactID is the other.
            incidentDescriptor.Fields.Add("RaisedAgainstPersonID",
                new BusinessObjectFieldDescriptor("Raised Against Person", true, false, null, FieldDataType.Integer,
                    FieldDataSubType.Select, false, false, false, "Person") { DisplayFieldName = "RaisedAgainstPersonName" });

            // AuditTitle is the name AuditID gives as its DisplayFieldName, registered here as a
            // plain string field with an empty target key.
            incidentDescriptor.Fields.Add("AuditTitle",
                new BusinessObjectFieldDescriptor("Audit", false, false, null, FieldDataType.String, FieldDataSubType.None,
                    false, false, false, ""));

            // Number also appears in the default criteria and the keyword search string, so this
            // key has to stay in step with both.
            incidentDescriptor.Fields.Add("Number",
                new BusinessObjectFieldDescriptor("Number", false, false, null, FieldDataType.String, FieldDataSubType.None,
                    false, false, false, ""));

            // Uses the five-argument overload with an explicit false, where the other Person
            // selects use the four-argument form.
            incidentDescriptor.Fields.Add("RaisingPersonID",
                new BusinessObjectFieldDescriptor("Raised By Person", FieldDataType.Integer,
                    FieldDataSubType.Select, false, "Person")
                {
                    DisplayFieldName = "RaisingPersonName"
                });

            // Shares its label with the raisedByExternal descriptor added two entries later, and
            // sets no DisplayFieldName.
            incidentDescriptor.Fields.Add("RaisingContactID",
    new BusinessObjectFieldDescriptor("Raised By External", true, false, null, FieldDataType.Integer,
        FieldDataSubType.Select, false, false, false, "Person")
    );

            // Most Lookup fields in this method pair with a ...Path display name, and every Select
            // field that sets one uses a ...Name.
            incidentDescriptor.Fields.Add("RaisingCustomerID",
                new BusinessObjectFieldDescriptor("Raised By Customer", false, false, null, FieldDataType.Integer,
                    FieldDataSubType.Lookup, false, false, false, "Customer")
                {
                    DisplayFieldName = "RaisingCustomerPath"
                });

            // The pre-built raised-by descriptors go in after the three Raising* id fields, under
            // keys that carry no data type of their own.
            incidentDescriptor.Fields.Add("RaisedByExternal", raisedByExternal);
            incidentDescriptor.Fields.Add("RaisedBy", raisedBy);

            incidentDescriptor.Fields.Add("RaisedAgainstSupplierID",
                new BusinessObjectFieldDescriptor("Raised Against Supplier", false, false, null, FieldDataType.Integer,
                    FieldDataSubType.Lookup, false, false, false, "Supplier")
                {
                    DisplayFieldName = "RaisedAgainstSupplierPath"
                });

            // The overload with a trailing string passes "RaisedAgainst", the value given to the
            // raisedAgainst and raisedAgainstExternal descriptors; RaisedAgainstRevisionID does
            // the same.
            incidentDescriptor.Fields.Add("RaisedAgainstDepartmentID",
                    new BusinessObjectFieldDescriptor("Raised Against Department", FieldDataType.Integer,
                        FieldDataSubType.Lookup, "Department", "RaisedAgainst")
                    {
                        DisplayFieldName = "RaisedAgainstDepartmentPath"
                    });

            // Added after the supplier and department fields, as the raised-by pair follows its id
            // fields.
            incidentDescriptor.Fields.Add("RaisedAgainstExternal", raisedAgainstExternal);
            incidentDescriptor.Fields.Add("RaisedAgainst", raisedAgainst);

            // The four-argument form (label, data type, subtype, target key) is the most common
            // shape for Person selects in this method.
            incidentDescriptor.Fields.Add("RecordedByPersonID",
                new BusinessObjectFieldDescriptor("Recorded By Person", FieldDataType.Integer,
                    FieldDataSubType.Select, "Person")
                {
                    DisplayFieldName = "RecordedByPersonName"
                });

            incidentDescriptor.Fields.Add("RaisedAgainstRevisionID",
                new BusinessObjectFieldDescriptor("Raised Against Revision", FieldDataType.Integer,
                    FieldDataSubType.List, "Revision", "RaisedAgainst")
                {
                    DisplayFieldName = "RaisedAgainstRevisionTitle"
                });

            incidentDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner", FieldDataType.Integer,
                    FieldDataSubType.Select, "Person")
                {
                    DisplayFieldName = "OwnerPersonName"
                });

            incidentDescriptor.Fields.Add("ClosedByPersonID",
                            new BusinessObjectFieldDescriptor("Closed by", FieldDataType.Integer,
                                FieldDataSubType.Select, "Person")
                            {
                                DisplayFieldName = "ClosedByPersonName"
                            });

            // Area of standard, process and product/service are Lookups with no grouping string,
            // unlike the department and revision fields above.
            incidentDescriptor.Fields.Add("RaisedAgainstAreaOfStandardID",
                new BusinessObjectFieldDescriptor("Area of Standard", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "AreaOfStandard")
                {
                    DisplayFieldName = "RaisedAgainstAreaOfStandardPath"
                });

            incidentDescriptor.Fields.Add("RaisedAgainstProcessID",
                new BusinessObjectFieldDescriptor("Process", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "Process")
                {
                    DisplayFieldName = "RaisedAgainstProcessDescription"
                });


            // The only call in this method that passes a second string before the data type; it
            // carries the same name set as DisplayFieldName.
            incidentDescriptor.Fields.Add("RaisedAgainstProductServiceID",
                new BusinessObjectFieldDescriptor("Product/Service", "RaisedAgainstProductServiceDescription", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "ProductService")
                {
                    DisplayFieldName = "RaisedAgainstProductServiceDescription"
                });

            // Date fields use the two-argument overload, with no subtype or target key.
            incidentDescriptor.Fields.Add("RaisedDate",
                new BusinessObjectFieldDescriptor("Raised Date", FieldDataType.Date));

            incidentDescriptor.Fields.Add("TargetDate",
                new BusinessObjectFieldDescriptor("Target Date", FieldDataType.Date));

            incidentDescriptor.Fields.Add("ClosedDate",
                new BusinessObjectFieldDescriptor("Closed Date", FieldDataType.Date));

            incidentDescriptor.Fields.Add("Details",
                new BusinessObjectFieldDescriptor("Details", FieldDataType.String, FieldDataSubType.LongText));

            incidentDescriptor.Fields.Add("Keywords",
                new BusinessObjectFieldDescriptor("Keywords", FieldDataType.String, FieldDataSubType.LongText));

            // Targets the Currency descriptor registered near the top with the SelectNameValue
            // style.
            incidentDescriptor.Fields.Add("CurrencyID",
                new BusinessObjectFieldDescriptor("Currency", FieldDataType.Integer, FieldDataSubType.List,
                    "Currency") { DisplayFieldName = "CurrencyName" });

            // Cost1 to Cost5 and TotalCost are separate Double fields; nothing in this method
            // derives the total from the parts.
            incidentDescriptor.Fields.Add("Cost1",
                new BusinessObjectFieldDescriptor("Cost 1", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Cost2",
                new BusinessObjectFieldDescriptor("Cost 2", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Cost3",
                new BusinessObjectFieldDescriptor("Cost 3", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Cost4",
                new BusinessObjectFieldDescriptor("Cost 4", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Cost5",
                new BusinessObjectFieldDescriptor("Cost 5", FieldDataType.Double));

            incidentDescriptor.Fields.Add("TotalCost",
                new BusinessObjectFieldDescriptor("Total Cost", FieldDataType.Double));

            // Time1 to Time5 and TotalTime follow the same shape as the cost fields.
            incidentDescriptor.Fields.Add("Time1",
                new BusinessObjectFieldDescriptor("Time 1", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Time2",
                new BusinessObjectFieldDescriptor("Time 2", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Time3",
                new BusinessObjectFieldDescriptor("Time 3", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Time4",
                new BusinessObjectFieldDescriptor("Time 4", FieldDataType.Double));

            incidentDescriptor.Fields.Add("Time5",
                new BusinessObjectFieldDescriptor("Time 5", FieldDataType.Double));

            incidentDescriptor.Fields.Add("TotalTime",
                new BusinessObjectFieldDescriptor("Total Time", FieldDataType.Double));

            // The only ten-argument call with true in its eighth and ninth positions; its target
            // key is empty even though it is a List with DurationUnitName as display name.
            incidentDescriptor.Fields.Add("DurationUnitID",
                new BusinessObjectFieldDescriptor("Duration Measure", false, false, null, FieldDataType.Integer,
                    FieldDataSubType.List, false, true, true, string.Empty) { DisplayFieldName = "DurationUnitName" });

            incidentDescriptor.Fields.Add("RootCauseID",
                new BusinessObjectFieldDescriptor("Root Cause", FieldDataType.Integer, FieldDataSubType.Lookup,
                    "RootCause")
                {
                    DisplayFieldName = "RootCausePath"
                });

            incidentDescriptor.Fields.Add("ResolutionID",
                new BusinessObjectFieldDescriptor("Resolution", FieldDataType.Integer, FieldDataSubType.Lookup,
                    "Resolution")
                {
                    DisplayFieldName = "ResolutionPath"
                });

            // The list targets the IncidentStatus key; IncidentTemplate later registers StatusID
            // with the same key and flag but no DisplayFieldName.
            incidentDescriptor.Fields.Add("StatusID",
                new BusinessObjectFieldDescriptor("Status", FieldDataType.Integer, FieldDataSubType.List, true,
                    "IncidentStatus")
                {
                    DisplayFieldName = "StatusName"
                });

            incidentDescriptor.Fields.Add("SeverityID",
                new BusinessObjectFieldDescriptor("Severity", FieldDataType.Integer, FieldDataSubType.List,
                    "Severity")
                {
                    DisplayFieldName = "SeverityName"
                });

            incidentDescriptor.Fields.Add("FaultCategoryID",
                new BusinessObjectFieldDescriptor("Fault Category", FieldDataType.Integer, FieldDataSubType.Lookup,
                    "FaultCategory")
                {
                    DisplayFieldName = "FaultCategoryPath"
                });

            // UserDefinedField1 and 2 target Incident-specific keys, while 5 and 6 target Person
            // and 3, 4, 7 and 8 are plain dates or long text.
            incidentDescriptor.Fields.Add("UserDefinedField1ID",
                new BusinessObjectFieldDescriptor("User Defined Field 1", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "IncidentUserDefinedField1")
                {
                    DisplayFieldName = "UserDefinedField1Path"
                });

            incidentDescriptor.Fields.Add("UserDefinedField2ID",
                new BusinessObjectFieldDescriptor("User Defined Field 2", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "IncidentUserDefinedField2")
                {
                    DisplayFieldName = "UserDefinedField2Path"
                });

            incidentDescriptor.Fields.Add("UserDefinedField3",
                new BusinessObjectFieldDescriptor("User Defined Field 3", FieldDataType.Date));

            incidentDescriptor.Fields.Add("UserDefinedField4",
                new BusinessObjectFieldDescriptor("User Defined Field 4", FieldDataType.Date));

            incidentDescriptor.Fields.Add("UserDefinedField5PersonID",
                new BusinessObjectFieldDescriptor("User Defined Field 5", FieldDataType.Integer,
                    FieldDataSubType.Select, "Person")
                {
                    DisplayFieldName = "UserDefinedField5PersonName"
                });

            incidentDescriptor.Fields.Add("UserDefinedField6PersonID",
                new BusinessObjectFieldDescriptor("User Defined Field 6", FieldDataType.Integer,
                    FieldDataSubType.Select, "Person")
                {
                    DisplayFieldName = "UserDefinedField6PersonName"
                });

            incidentDescriptor.Fields.Add("UserDefinedField7",
                new BusinessObjectFieldDescriptor("User Defined Field 7", FieldDataType.String,
                    FieldDataSubType.LongText));

            incidentDescriptor.Fields.Add("UserDefinedField8",
                new BusinessObjectFieldDescriptor("User Defined Field 8", FieldDataType.String,
                    FieldDataSubType.LongText));

            // Collection fields use the (label, false, true) overload; the descriptors for their
            // item objects are registered below with Parent set to Incident.
            incidentDescriptor.Fields.Add("IncidentAttachmentsCollection",
                new BusinessObjectFieldDescriptor("Attachment", false, true));

            incidentDescriptor.Fields.Add("BatchesCollection",
                new BusinessObjectFieldDescriptor("Batches", false, true));
            incidentDescriptor.Fields.Add("IncidentRelatedStandardsCollection",
               new BusinessObjectFieldDescriptor("RelatedStandards", false, true));

            // EquipmentItems differs from the ...Collection naming of its neighbours, and keys
            // have to match exactly.
            incidentDescriptor.Fields.Add("EquipmentItems",
                new BusinessObjectFieldDescriptor("Assets", false, true));

            incidentDescriptor.Fields.Add("IncidentNotesCollection",
                    new BusinessObjectFieldDescriptor("Note", false, true));



            // RaisedAgainstSupplier is registered with no Parent and gets a single Person select
            // field.
            ObjectDescriptorStore.Instance.Add("RaisedAgainstSupplier",
                new BusinessObjectDescriptor("RaisedAgainstSupplier", false)
            );
            var raisedAgainstSupplierDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("RaisedAgainstSupplier");

            raisedAgainstSupplierDescriptor.Fields.Add("SupplierContact",
                new BusinessObjectFieldDescriptor("SupplierContact", FieldDataType.Integer,
                    FieldDataSubType.Select, "Person")
                );



            ObjectDescriptorStore.Instance.Add("IncidentNote",
                new BusinessObjectDescriptor("IncidentNote", false)
            );
            var incidentNoteDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentNote");

            // Set after fetching, so it refers to the Incident descriptor already filled above.
            incidentNoteDescriptor.Parent = incidentDescriptor;

            // The single-argument overload passes only a label, with no data type or subtype.
            incidentNoteDescriptor.Fields.Add("NoteText",
                new BusinessObjectFieldDescriptor("Note")
            );

            incidentNoteDescriptor.Fields.Add("NoteSubject",
                new BusinessObjectFieldDescriptor("Subject")
            );

            incidentNoteDescriptor.Fields.Add("DateCreated",
                new BusinessObjectFieldDescriptor("Date Created", FieldDataType.Date)
            );

            incidentNoteDescriptor.Fields.Add("CreatedByPersonID",
                new BusinessObjectFieldDescriptor("Created By",
                    FieldDataType.Integer, FieldDataSubType.Select, "Person") { DisplayFieldName = "CreatedByPersonName" }
            );

            // Batch is registered without criteria lists and is linked to Incident in the same way
            // as the note descriptor.
            ObjectDescriptorStore.Instance.Add("Batch",
                new BusinessObjectDescriptor("Batch", false)
            );

            var batchDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("Batch");

            batchDescriptor.Parent = incidentDescriptor;

            // Both Batch fields are Lookups whose display names end in Description rather than
            // Path.
            batchDescriptor.Fields.Add("CustomerReferenceID",
                new BusinessObjectFieldDescriptor("Customer Reference", FieldDataType.Integer,
                    FieldDataSubType.Lookup, "CustomerReference")
                    {
                        DisplayFieldName = "CustomerReferenceDescription"
                    });

            batchDescriptor.Fields.Add("WorkOrderNumberID",
                                       new BusinessObjectFieldDescriptor("Work Order Number", FieldDataType.Integer, FieldDataSubType.Lookup,
                                                                         "WorkOrderNumber")
                                       {
                                           DisplayFieldName = "WorkOrderNumberDescription"
                                       });

            ObjectDescriptorStore.Instance.Add("IncidentEquipmentItem",
                new BusinessObjectDescriptor("IncidentEquipmentItem", false)
            );

            var incidentEquipmentItemDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentEquipmentItem");

            incidentEquipmentItemDescriptor.Parent = incidentDescriptor;

            // Its label repeats the key; the helper call near the end sets Description as the
            // display field for this same descriptor and field.
            incidentEquipmentItemDescriptor.Fields.Add("EquipmentItemID",
                new BusinessObjectFieldDescriptor("EquipmentItemID", 
                    FieldDataType.Integer, FieldDataSubType.List, "EquipmentItem")
            );


            ObjectDescriptorStore.Instance.Add("IncidentAttachment",
                    new BusinessObjectDescriptor("IncidentAttachment", false)
            );
            var incidentAttachmentDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentAttachment");

            incidentAttachmentDescriptor.Parent = incidentDescriptor;

            // Attachments get only a label-only Name field.
            incidentAttachmentDescriptor.Fields.Add("Name",
                        new BusinessObjectFieldDescriptor("Name")
            );

            // Both lists are emptied so IncidentTemplate receives empty criteria and filters;
            // Incident's entries are not carried over.
            DefaultNameValueCriteriaFilteredFields.Clear();

            filterDefinitions.Clear();

            ObjectDescriptorStore.Instance.Add("IncidentTemplate",
                new BusinessObjectDescriptor("IncidentTemplate", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));


            var incidentTemplateDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentTemplate");

            // Template fields repeat the Owner and Status shapes used on Incident.
            incidentTemplateDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner", FieldDataType.Integer, FieldDataSubType.Select, "Person"
                ) { DisplayFieldName = "OwnerPersonName" });

            incidentTemplateDescriptor.Fields.Add("StatusID",
                new BusinessObjectFieldDescriptor("Status", FieldDataType.Integer, FieldDataSubType.List, true,
                    "IncidentStatus"));

            DefaultNameValueCriteriaFilteredFields.Clear();
            // IncidentTemplateStage's criteria hold StageTypeName alone.
            DefaultNameValueCriteriaFilteredFields.Add("StageTypeName");

            filterDefinitions.Clear();

            ObjectDescriptorStore.Instance.Add("IncidentTemplateStage",
                new BusinessObjectDescriptor("IncidentTemplateStage", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));


            var incidentTemplateStageDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentTemplateStage");


            incidentTemplateStageDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner",
                    FieldDataType.Integer, FieldDataSubType.Select, "Person")
                { DisplayFieldName = "OwnerPersonName" });

            incidentTemplateStageDescriptor.Fields.Add("Details",
                new BusinessObjectFieldDescriptor("Details",FieldDataType.String)
            );

            incidentTemplateStageDescriptor.Fields.Add("TargetDuration",
                new BusinessObjectFieldDescriptor("TargetDuration", FieldDataType.Double)
            );

            // Targets IncidentStageType, the same key used by IncidentStage's IncidentStageTypeID
            // below.
            incidentTemplateStageDescriptor.Fields.Add("StageTypeID",
                new BusinessObjectFieldDescriptor("StageTypeID", FieldDataType.Integer, FieldDataSubType.List, "IncidentStageType")
            );

            incidentTemplateStageDescriptor.Fields.Add("WorkflowOrder",
                new BusinessObjectFieldDescriptor("Workflow",
                    FieldDataType.Double)
            );

            incidentTemplateStageDescriptor.Fields.Add("SortOrder",
                new BusinessObjectFieldDescriptor("SortOrder", FieldDataType.Double)
            );

            // Actions is a label-only field here, as IncidentStageActionsCollection is on the
            // stage descriptor.
            incidentTemplateStageDescriptor.Fields.Add("Actions",
                new BusinessObjectFieldDescriptor("Actions")
            );


            // Emptied again so IncidentTemplateStageAction gets no criteria and no filters.
            DefaultNameValueCriteriaFilteredFields.Clear();

            filterDefinitions.Clear();


            ObjectDescriptorStore.Instance.Add("IncidentTemplateStageAction",
                new BusinessObjectDescriptor("IncidentTemplateStageAction", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));


            var incidentTemplateStageActionDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentTemplateStageAction");

            incidentTemplateStageActionDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner",
                    FieldDataType.Integer, FieldDataSubType.Select, "Person")
                { DisplayFieldName = "OwnerPersonName" });


            DefaultNameValueCriteriaFilteredFields.Clear();
            // IncidentStageTypeName matches the DisplayFieldName set on IncidentStageTypeID below.
            DefaultNameValueCriteriaFilteredFields.Add("IncidentStageTypeName");

            filterDefinitions.Clear();

            ObjectDescriptorStore.Instance.Add("IncidentStage",
               new BusinessObjectDescriptor("IncidentStage", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));

            var incidentStageDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentStage");
            // Links stages to Incident; the stage-action descriptor later takes this stage
            // descriptor as its own Parent, giving a two-level chain.
            incidentStageDescriptor.Parent = incidentDescriptor;


            incidentStageDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner",
                    FieldDataType.Integer, FieldDataSubType.Select, "Person")
                    { DisplayFieldName = "OwnerPersonName" });

            incidentStageDescriptor.Fields.Add("Summary",
                new BusinessObjectFieldDescriptor("Summary", FieldDataType.String)
            );

            incidentStageDescriptor.Fields.Add("TargetDate",
                new BusinessObjectFieldDescriptor("TargetDate", FieldDataType.Date)
            );

            incidentStageDescriptor.Fields.Add("ClosedDate",
                new BusinessObjectFieldDescriptor("ClosedDate", FieldDataType.Date)
            );

            // The closer field has the same key and display name as Incident's ClosedByPersonID
            // but a different label.
            incidentStageDescriptor.Fields.Add("ClosedByPersonID",
                new BusinessObjectFieldDescriptor("Closer", FieldDataType.Integer, FieldDataSubType.Select, "Person")
                    { DisplayFieldName = "ClosedByPersonName" }
            );

            incidentStageDescriptor.Fields.Add("CostOfStage",
                new BusinessObjectFieldDescriptor("CostOfStage", FieldDataType.Double)
            );

            incidentStageDescriptor.Fields.Add("TimeForStage",
                new BusinessObjectFieldDescriptor("TimeForStage", FieldDataType.Double)
            );

            incidentStageDescriptor.Fields.Add("IncidentStageTypeID",
                new BusinessObjectFieldDescriptor("StageTypeID", FieldDataType.Integer, FieldDataSubType.List, "IncidentStageType")
                { DisplayFieldName = "IncidentStageTypeName" }
            );

            incidentStageDescriptor.Fields.Add("WorkflowOrder",
                new BusinessObjectFieldDescriptor("Workflow", FieldDataType.Double)
            );

            incidentStageDescriptor.Fields.Add("SortOrder",
                new BusinessObjectFieldDescriptor("SortOrder", FieldDataType.Double)
            );

            // IncidentID is a List whose target is the Incident key, pointing from the child back
            // to its parent.
            incidentStageDescriptor.Fields.Add("IncidentID",
                new BusinessObjectFieldDescriptor("IncidentID", FieldDataType.Integer, FieldDataSubType.List, "Incident")
            );

            incidentStageDescriptor.Fields.Add("IncidentStageActionsCollection",
                new BusinessObjectFieldDescriptor("Actions")
            );


            DefaultNameValueCriteriaFilteredFields.Clear();
            // Number is the criteria field, and it is registered below as Double, unlike
            // Incident's string Number.
            DefaultNameValueCriteriaFilteredFields.Add("Number");

            filterDefinitions.Clear();

            ObjectDescriptorStore.Instance.Add("IncidentStageAction",
               new BusinessObjectDescriptor("IncidentStageAction", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));

            var incidentStageActionDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentStageAction");
            // The parent is the stage, not Incident, so this descriptor sits one level below
            // IncidentStage.
            incidentStageActionDescriptor.Parent = incidentStageDescriptor;

            incidentStageActionDescriptor.Fields.Add("OwnerPersonID",
                new BusinessObjectFieldDescriptor("Owner",
                    FieldDataType.Integer, FieldDataSubType.Select, "Person"
                    )
                    { DisplayFieldName = "OwnerPersonName" });

            incidentStageActionDescriptor.Fields.Add("Details",
                new BusinessObjectFieldDescriptor("Details", FieldDataType.String)
            );

            incidentStageActionDescriptor.Fields.Add("TargetDate",
                new BusinessObjectFieldDescriptor("TargetDate", FieldDataType.Date)
            );

            incidentStageActionDescriptor.Fields.Add("CompletedDate",
                new BusinessObjectFieldDescriptor("CompletedDate", FieldDataType.Date)
            );

            incidentStageActionDescriptor.Fields.Add("CompletedByPersonID",
                new BusinessObjectFieldDescriptor("CompletedBy", FieldDataType.Integer, FieldDataSubType.Select, "Person")
                    { DisplayFieldName = "CompletedByPersonName"}
            );

            incidentStageActionDescriptor.Fields.Add("Number",
                new BusinessObjectFieldDescriptor("Number", FieldDataType.Double)
            );

            // IncidentStageID points back to the stage, as IncidentID does on the stage.
            incidentStageActionDescriptor.Fields.Add("IncidentStageID",
                new BusinessObjectFieldDescriptor("IncidentStageID", FieldDataType.Integer, FieldDataSubType.List, "IncidentStage")
            );

            DefaultNameValueCriteriaFilteredFields.Clear();
            // These values, Name in criteria and no filters, stay in the lists and are passed
            // again to OccurrenceIncidentStageNonConformance after the helper calls.
            DefaultNameValueCriteriaFilteredFields.Add("Name");

            filterDefinitions.Clear();

            ObjectDescriptorStore.Instance.Add("IncidentFolder",
                new BusinessObjectDescriptor("IncidentFolder", false, DefaultNameValueCriteriaFilteredFields, filterDefinitions));
            var incidentFolderDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentFolder");

            incidentFolderDescriptor.Fields.Add("Name",
                new BusinessObjectFieldDescriptor("Name", FieldDataType.String)
            );

            incidentFolderDescriptor.Fields.Add("FolderCategoryID",
                new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Integer, FieldDataSubType.List, "FolderCategory")
                { DisplayFieldName = "FolderCategoryName" }
            );

            // DateTime here, where the other date fields in this method use Date.
            incidentFolderDescriptor.Fields.Add("DateCreated",
                new BusinessObjectFieldDescriptor("DateCreated", FieldDataType.DateTime)
            );

            incidentFolderDescriptor.Fields.Add("FolderType",
                new BusinessObjectFieldDescriptor("FolderType", FieldDataType.Double)
            );

            // The only Person select on this descriptor that sets no DisplayFieldName.
            incidentFolderDescriptor.Fields.Add("CreatedByPersonID",
                new BusinessObjectFieldDescriptor("CreatedBy", FieldDataType.Integer, FieldDataSubType.Select, "Person")
            );

            incidentFolderDescriptor.Fields.Add("Comment",
                new BusinessObjectFieldDescriptor("Comment", FieldDataType.String)
            );

            // Each call gives a descriptor key, a field key and a display field name, the same
            // triple the DisplayFieldName initializers set inline; the IncidentSourceType and
            // IncidentEquipmentItem calls come after those descriptors and the EquipmentItemID
            // field were added.
            DisplayFieldNameSetHelper.SetDisplayFieldName("IncidentFolderPublishedToItem", "PersonID", "PersonName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("IncidentFolderPublishedToItem", "GroupID", "GroupName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("IncidentSourceType", "IncidentTemplateID", "IncidentTemplateName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("IncidentEquipmentItem", "EquipmentItemID", "Description");

            //OccurrenceIncidentNonConformanceDescriptor
            ObjectDescriptorStore.Instance.Add("OccurrenceIncidentStageNonConformance",
                new BusinessObjectDescriptor("OccurrenceIncidentStageNonConformance", 
                                             false, 
                                             DefaultNameValueCriteriaFilteredFields, 
                                             filterDefinitions,
                                             keywordSearchFields)
            );

            // The descriptor added just above received the lists still holding Name and no filters
            // from IncidentFolder, plus Incident's keyword search string; it is fetched back here
            // and linked to Incident.
            var oiNCDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("OccurrenceIncidentStageNonConformance");

            oiNCDescriptor.Parent = incidentDescriptor;

            // StageID targets the OccurrenceIncidentStage key and sets no DisplayFieldName.
            oiNCDescriptor.Fields.Add("StageID",
                new BusinessObjectFieldDescriptor("OccurrenceIncidentStage",
                    FieldDataType.Integer, FieldDataSubType.List, "OccurrenceIncidentStage"));



            // The stage and stage-action folder descriptors each get the same FolderCategoryID
            // list field as IncidentFolder, with no criteria lists and no Parent.
            ObjectDescriptorStore.Instance.Add("IncidentStageFolder",
                    new BusinessObjectDescriptor("IncidentStageFolder", false));
            var incidentStageFolderDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentStageFolder");

            incidentStageFolderDescriptor.Fields.Add("FolderCategoryID",
                new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Integer, FieldDataSubType.List, "FolderCategory")
                { DisplayFieldName = "FolderCategoryName" }
            );


            ObjectDescriptorStore.Instance.Add("IncidentStageActionFolder",
                    new BusinessObjectDescriptor("IncidentStageActionFolder", false));
            var incidentStageActionFolderDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("IncidentStageActionFolder");

            incidentStageActionFolderDescriptor.Fields.Add("FolderCategoryID",
                new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Integer, FieldDataSubType.List, "FolderCategory")
                { DisplayFieldName = "FolderCategoryName" }
            );

        }
    }
}
