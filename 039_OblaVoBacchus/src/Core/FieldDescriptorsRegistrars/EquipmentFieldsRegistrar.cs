/*
 * Registers descriptors in ObjectDescriptorStore.Instance for equipment items and the activities
 * defined on them. EquipmentItem is the root. ActivityDefinition, EquipmentItemNote and
 * EquipmentItemAttachment point to it through Parent, ActivityItem points to ActivityDefinition,
 * and ActivityItemNote points to ActivityItem. The single local eqD is reassigned to each
 * descriptor while it is configured, and eqItemD, eqAD and eqID keep earlier ones so later
 * descriptors can name them as Parent. Lookup types are added as AddOnly lists, and the folder
 * descriptors at the end get reference fields but no Parent.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    static internal class EquipmentFieldsRegistrar
    {
        /// <summary>
        /// Called from FieldDescriptorsRegistrar.Register, after CommonFieldsRegistrar and the
        /// other area registrars listed before it.
        /// </summary>
        public static void Register()
        {
            // The single-argument Add returns the stored descriptor, so it can be configured
            // directly; EquipmentItemTypeDescription in the string array is the DisplayFieldName
            // given to the EquipmentItemTypeID reference added further down.
            var eqD = ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("EquipmentItem", ObjectSelectStyle.AddEditDelete, new string[] { "Number", "Description", "EquipmentItemTypeDescription" }));
            // eqItemD keeps EquipmentItem because eqD is reused; it later becomes Parent of
            // ActivityDefinition, EquipmentItemNote and EquipmentItemAttachment and receives its
            // reference fields through AddFields.
            var eqItemD = eqD;

            // The filter path goes from EquipmentItem through EquipmentItemTypeID to ID, is
            // labelled Type, and names the EquipmentItemType descriptor, which is registered later
            // in this method.
            eqD.FilterColumns.Add(new FilterDefinition("EquipmentItem.EquipmentItemTypeID.ID", "Type", "EquipmentItemType"));

            // Semicolon-separated, with every field qualified by the EquipmentItem prefix.
            eqD.DefaultSearchFields = "EquipmentItem.Description;EquipmentItem.Number;EquipmentItem.SerialNumber";

            // The keyed Add overload is used here, so the descriptor is fetched back by name
            // before it is configured.
            ObjectDescriptorStore.Instance.Add("ActivityDefinition", new BusinessObjectDescriptor("ActivityDefinition", false));
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("ActivityDefinition");
            eqD.Parent = eqItemD;

            // eqAD keeps ActivityDefinition so that ActivityItem can name it as Parent.
            var eqAD = eqD;
            eqD.Fields.Add("ActivityTypeID", new BusinessObjectFieldDescriptor("ActivityTypeID", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "ActivityType") { DisplayFieldName = "ActivityTypeDescription" });
            // Field keys and display names differ here (OwnerPersonID is labelled Owner); the
            // false argument appears only on the nullable Person references built with
            // BusinessObjectFieldDescriptor.
            eqD.Fields.Add("OwnerPersonID", new BusinessObjectFieldDescriptor("Owner", FieldDataType.Identifier, FieldDataSubType.IDReferenceListNullableIdentifier, false, "Person") { DisplayFieldName = "OwnerPersonName" });

            eqD.Fields.Add("SupplierID", new BusinessObjectFieldDescriptor("Supplier", FieldDataType.Identifier, FieldDataSubType.IDReferenceList, "Supplier") { DisplayFieldName = "SupplierName" });
            eqD.Fields.Add("DepartmentID", new BusinessObjectFieldDescriptor("Department", FieldDataType.Identifier, FieldDataSubType.IDReferenceList, "Department") { DisplayFieldName = "DepartmentName" });
            eqD.Fields.Add("AssociatedDocumentID", new BusinessObjectFieldDescriptor("Associated Document", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "Revision") { DisplayFieldName = "RevisionDescription" });
            // No DisplayFieldName is set, unlike the other references on this descriptor;
            // ActivityDefinitionID on ActivityItem is the same.
            eqD.Fields.Add("EquipmentItemID", new BusinessObjectFieldDescriptor("Asset", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "EquipmentItem"));

            ObjectDescriptorStore.Instance.Add("ActivityItem", new BusinessObjectDescriptor("ActivityItem", false));
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("ActivityItem");
            eqD.Parent = eqAD;

            // eqID keeps ActivityItem for use as the Parent of ActivityItemNote.
            var eqID = eqD;
            eqD.Fields.Add("OutcomeID", new BusinessObjectFieldDescriptor("Outcome", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "ActivityOutcome") { DisplayFieldName = "OutcomeDescription" });
            eqD.Fields.Add("StandardItemID", new BusinessObjectFieldDescriptor("Standard", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "StandardItem") { DisplayFieldName = "StandardItemDescription" });
            eqD.Fields.Add("OwnerPersonID", new BusinessObjectFieldDescriptor("Owner", FieldDataType.Identifier, FieldDataSubType.IDReferenceListNullableIdentifier, false, "Person") { DisplayFieldName = "OwnerPersonName" });
            eqD.Fields.Add("PerformedByPersonID", new BusinessObjectFieldDescriptor("PerformedBy", FieldDataType.Identifier, FieldDataSubType.IDReferenceListNullableIdentifier, false, "Person") { DisplayFieldName = "PerformedByPersonName" });
            eqD.Fields.Add("ActivityDefinitionID", new BusinessObjectFieldDescriptor("Activity Definition", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "ActivityDefinition"));

            // Activity item notes take the same four fields as EquipmentItemNote below, but use
            // AddEditDelete instead of AddEdit.
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("ActivityItemNote", ObjectSelectStyle.AddEditDelete,
                new BusinessObjectFieldDescriptor("NoteText"),
                new BusinessObjectFieldDescriptor("NoteSubject"),
                new BusinessObjectFieldDescriptor("DateCreated", FieldDataType.DateField),
                new BusinessObjectReferenceListFieldDescriptor("CreatedByPersonID", "Person", FieldDataSubType.IDReferenceListNullableIdentifier) { DisplayFieldName = "CreatedByPersonName" }
                ));
            // Fetched by name even though the single-argument Add returns the descriptor, which is
            // how EquipmentItemNote below is handled.
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("ActivityItemNote");
            eqD.Parent = eqID;

            // These four lookup lists are AddOnly and get no fields here; each is the target type
            // of one reference added to EquipmentItem next.
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("UnavailableReason", ObjectSelectStyle.AddOnly));
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("Manufacturer", ObjectSelectStyle.AddOnly));
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("EquipmentItemType", ObjectSelectStyle.AddOnly));
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("EquipmentItemLocation", ObjectSelectStyle.AddOnly));

            eqD = eqItemD;
            // AddFields takes the field descriptors directly instead of key/descriptor pairs;
            // EquipmentItemTypeID, EquipmentItemLocationID and DepartmentID pass no subtype and
            // rely on the constructor's default.
            eqD.AddFields(
                new BusinessObjectReferenceListFieldDescriptor("EquipmentItemTypeID", "EquipmentItemType") { DisplayFieldName = "EquipmentItemTypeDescription" },
                new BusinessObjectReferenceListFieldDescriptor("EquipmentItemLocationID", "EquipmentItemLocation") { DisplayFieldName = "EquipmentItemLocationDescription" },
                new BusinessObjectReferenceListFieldDescriptor("ManufacturerID", "Manufacturer", FieldDataSubType.IDReferenceListIdentifier) { DisplayFieldName = "ManufacturerDescription" },
                new BusinessObjectReferenceListFieldDescriptor("UnavailableReasonID", "UnavailableReason", FieldDataSubType.IDReferenceListIdentifier) { DisplayFieldName = "UnavailableReasonDescription" },
                new BusinessObjectReferenceListFieldDescriptor("OwnerPersonID", "Person", FieldDataSubType.IDReferenceListNullableIdentifier) { DisplayFieldName = "OwnerPersonName" },
                new BusinessObjectReferenceListFieldDescriptor("DepartmentID", "Department") { DisplayFieldName = "DepartmentDescription" },
                new BusinessObjectReferenceListFieldDescriptor("CurrencyID", "Currency", FieldDataSubType.IDReferenceListIdentifier) { DisplayFieldName = "CurrencyDescription" },
                new BusinessObjectReferenceListFieldDescriptor("AssociatedDocumentID", "Revision", FieldDataSubType.IDReferenceListIdentifier) { DisplayFieldName = "RevisionDescription" }
                );

            eqD = ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("EquipmentItemNote", ObjectSelectStyle.AddEdit,
                new BusinessObjectFieldDescriptor("NoteText"),
                new BusinessObjectFieldDescriptor("NoteSubject"),
                new BusinessObjectFieldDescriptor("DateCreated", FieldDataType.DateField),
                new BusinessObjectReferenceListFieldDescriptor("CreatedByPersonID", "Person", FieldDataSubType.IDReferenceListNullableIdentifier) { DisplayFieldName = "CreatedByPersonName" }
                ));
            // Parent is set on the returned descriptor directly, with no lookup by name.
            eqD.Parent = eqItemD;

            eqD = ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("EquipmentItemAttachment", false));
            eqD.Parent = eqItemD;

            // Folder descriptors get a FolderCategory reference but no Parent in this method.
            ObjectDescriptorStore.Instance.Add("EquipmentItemFolder", new BusinessObjectDescriptor("EquipmentItemFolder", false));
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("EquipmentItemFolder");
            eqD.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "FolderCategory") { DisplayFieldName = "FolderCategoryName" });

            ObjectDescriptorStore.Instance.Add("EquipmentItemFolderPublishedToItem", new BusinessObjectDescriptor("EquipmentItemFolderPublishedToItem", false));
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("EquipmentItemFolderPublishedToItem");
            // This descriptor holds a nullable Person reference and a Group reference, each shown
            // through its name field.
            eqD.Fields.Add("PersonID", new BusinessObjectReferenceListFieldDescriptor("PersonID", "Person", FieldDataSubType.IDReferenceListNullableIdentifier) { DisplayFieldName = "PersonName" });
            eqD.Fields.Add("GroupID", new BusinessObjectReferenceListFieldDescriptor("GroupID", "Group", FieldDataSubType.IDReferenceListIdentifier) { DisplayFieldName = "GroupName" });

            //This may be strange, but an activity can have the same folder type for Doc folder
            ObjectDescriptorStore.Instance.Add("ActivityItemFolder", new BusinessObjectDescriptor("ActivityItemFolder", false));
            eqD = ObjectDescriptorStore.Instance.GetObjectDescriptor("ActivityItemFolder");
            eqD.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Identifier, FieldDataSubType.IDReferenceListIdentifier, "FolderCategory") { DisplayFieldName = "FolderCategoryName" });
        }
    }
}
