/*
 * Registers with ObjectDescriptorStore the metadata for TrainingEvent, its template and their
 * related objects. Some descriptors are built in one expression from an ObjectSelectStyle and an
 * array of field descriptors; others are added empty by name and filled through Fields.Add after
 * being fetched back. Display properties for reference fields are then attached through
 * DisplayFieldNameSetHelper, which takes the object name, the field key and the display property.
 * Parent links run from TrainingEvent to Attendee to AttendeeNote, while TrainingEventTemplate and
 * TrainingEventFolder get no Parent.
 */
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    internal static class TrainingFieldsRegistrar
    {
        /// <summary>
        /// The steps depend on their order: each SetDisplayFieldName call and each Parent
        /// assignment refers to a descriptor added earlier in the method.
        /// </summary>
        public static void Register()
        {
            // start generated FieldDescriptors code for TrainingEvent
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TrainingEvent",ObjectSelectStyle.Read,
                new BusinessObjectFieldDescriptor[]
                    {
                        new BusinessObjectReferenceListFieldDescriptor("UserDefinedField5ID", "TrainingUserDefinedField5"), 
                        new BusinessObjectReferenceListFieldDescriptor("UserDefinedField6ID", "TrainingUserDefinedField6"), 
                        new BusinessObjectReferenceListFieldDescriptor("EventCategoryID", "TrainingEventCategory", FieldDataSubType.AllowNull),
                        new BusinessObjectReferenceListFieldDescriptor("EventLocationID", "TrainingEventLocation", FieldDataSubType.AllowNull) 					
                    }));



            // The event descriptor is fetched back so that four more reference fields can be added
            // after construction, and so that it can be assigned as Parent further down.
            var trainingEvent = ObjectDescriptorStore.Instance.GetObjectDescriptor("TrainingEvent");
            // The TrainingEvent descriptor is the parent of attendees, folder published-to items
            // and event notes.
            trainingEvent.Fields.Add("EventTemplateID", new BusinessObjectFieldDescriptor("TrainingEventTemplate", FieldDataType.ReferenceCombo, FieldDataSubType.Read, "TrainingEventTemplate"));
            trainingEvent.Fields.Add("TrainerPersonID", new BusinessObjectFieldDescriptor("Trainer", FieldDataType.ReferenceCombo, FieldDataSubType.ReadWrite, "Person"));
            trainingEvent.Fields.Add("TrainerSupplierID", new BusinessObjectFieldDescriptor("Trainer Supplier", FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "Supplier"));
            trainingEvent.Fields.Add("CurrencyID", new BusinessObjectFieldDescriptor("Currency", FieldDataType.ReferenceCombo, FieldDataSubType.Read, "Currency"));

            // Each call names the object, the field key and the property shown for it. Every key
            // used here is created either in the constructor array or by the Fields.Add lines
            // above.
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "EventCategoryID", "EventCategoryDescription");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "EventLocationID", "EventLocationDescription");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "TrainerSupplierID", "TrainerSupplierName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "TrainerPersonID", "TrainerPersonName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "CurrencyID", "CurrencyName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "UserDefinedField5ID", "UserDefinedField5Description");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEvent", "UserDefinedField6ID", "UserDefinedField6Description");

            // The template repeats several event keys, but display properties are set per object,
            // so the same key can differ. CurrencyID shows CurrencyDescription here but
            // CurrencyName on TrainingEvent, and the template's category field has no AllowNull
            // subtype.
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TrainingEventTemplate", ObjectSelectStyle.Read,
                new BusinessObjectFieldDescriptor[]
                    {
                        new BusinessObjectReferenceListFieldDescriptor("UserDefinedField5ID", "TrainingUserDefinedField5"), 
                        new BusinessObjectReferenceListFieldDescriptor("UserDefinedField6ID", "TrainingUserDefinedField6"), 
                        new BusinessObjectReferenceListFieldDescriptor("EventCategoryID", "TrainingEventCategory"), 
                        new BusinessObjectReferenceListFieldDescriptor("CurrencyID", "Currency", FieldDataSubType.Read),
                        new BusinessObjectFieldDescriptor("RenewValue"),
                        new BusinessObjectFieldDescriptor("RenewMeasure")					
                    }));



            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventTemplate", "EventCategoryID", "EventCategoryDescription");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventTemplate", "CurrencyID", "CurrencyDescription");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventTemplate", "UserDefinedField5ID", "UserDefinedField5");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventTemplate", "UserDefinedField6ID", "UserDefinedField6");

            // The folder descriptor uses the two-argument constructor and gets its
            // FolderCategoryID reference afterwards, the same way SupplierFolder does in the
            // Supplier registrar.
            ObjectDescriptorStore.Instance.Add("TrainingEventFolder", new BusinessObjectDescriptor("TrainingEventFolder", false));
            var trainingEventFolder = ObjectDescriptorStore.Instance.GetObjectDescriptor("TrainingEventFolder");
            trainingEventFolder.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.ReferenceCombo, FieldDataSubType.Read, "FolderCategory"));

            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventFolder", "CreatedByPersonID", "PersonName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("TrainingEventFolder", "FolderCategoryID", "FolderCategoryName");
			
			// This descriptor takes its Parent through an object initializer on the constructor
			// call, so the link is set as it is added. The Attendee descriptor below gets its
			// Parent afterwards instead.
			ObjectDescriptorStore.Instance.Add("TrainingEventFolderPublishedToItem", new BusinessObjectDescriptor("TrainingEventFolderPublishedToItem",ObjectSelectStyle.ReadWriteNull,
				new BusinessObjectFieldDescriptor[]
					{
						new BusinessObjectFieldDescriptor("PersonID"){DisplayFieldName = "PersonName"},
						new BusinessObjectFieldDescriptor("GroupID"){DisplayFieldName = "GroupName"},
					}){ Parent = trainingEvent });

		    ObjectDescriptorStore.Instance.Add("Attendee", new BusinessObjectDescriptor("Attendee", false));
            var attendee = ObjectDescriptorStore.Instance.GetObjectDescriptor("Attendee");
            attendee.Parent = trainingEvent;
            attendee.Fields.Add("PersonID", new BusinessObjectFieldDescriptor("Person", FieldDataType.ReferenceCombo, FieldDataSubType.ReadWrite, "Person"));
			
		    ObjectDescriptorStore.Instance.Add("AttendeeNote", new BusinessObjectDescriptor("AttendeeNote", false));
            var attendeeNote = ObjectDescriptorStore.Instance.GetObjectDescriptor("AttendeeNote");
            // AttendeeNote hangs under Attendee rather than directly under TrainingEvent, which
            // gives a two-level chain.
            attendeeNote.Parent = attendee;
		    attendeeNote.Fields.Add("CreatedByPersonID", new BusinessObjectFieldDescriptor("CreatedByPerson",FieldDataType.ReferenceCombo, FieldDataSubType.ReadWrite, "Person")
                                                                    { DisplayFieldName = "CreatedByPersonName" }
                                               );
            // The note mixes plain text fields, a DateField-typed date and a ReadWrite reference
            // to Person. Its Parent is set only after it has been added and fetched back.
            ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TrainingEventNote", ObjectSelectStyle.ReadWriteNull,
                new BusinessObjectFieldDescriptor[]
                    {
                        new BusinessObjectFieldDescriptor("NoteText"), 
                        new BusinessObjectFieldDescriptor("NoteSubject"), 
                        new BusinessObjectFieldDescriptor("DateCreated", FieldDataType.DateField),
                        new BusinessObjectReferenceListFieldDescriptor("CreatedByPersonID", "Person", FieldDataSubType.ReadWrite)
                            { DisplayFieldName = "CreatedByPersonName" }
                    }));
            var trainingEventNote = ObjectDescriptorStore.Instance.GetObjectDescriptor("TrainingEventNote");
            trainingEventNote.Parent = trainingEvent;
            // end generated FieldDescriptors code for TrainingEvent
        }
    }
}
