/*
 * Registers client metadata for people-related business objects in the shared
 * ObjectDescriptorStore singleton: lookup lists, Person and its child records, groups, folders,
 * and training, competency and job-role objects. The registration follows one repeated pattern:
 * add a descriptor, fetch it back by name, then add field descriptors to its Fields collection and
 * set its Parent. Two ArrayLists and the extraFieldsForDisplay string are reused across many
 * descriptors, so what each descriptor receives depends on the Clear and Add calls just above it.
 * Order matters: later steps look up descriptors added earlier, and the display-field-name calls
 * run last.
 */
using System;
using Csla;
using System.Collections;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars {
  /// <summary>
  /// Holds only the static Register entry point; it keeps no state between calls.
  /// </summary>
  static class PeopleFieldsRegistrar {

    /// <summary>
    /// Runs every registration in one pass, top to bottom. The locals parentBod,
    /// personCompetencyBod and personJobRoleBod hold descriptors added earlier so that later
    /// objects can name them as Parent, so blocks cannot be reordered freely.
    /// </summary>
    public static void Register()
    {
      // Scratch lists shared by several descriptor constructors. Each block clears and refills
      // them before the Add that uses them, and a block that does not refill them passes on
      // whatever the previous block left.
      ArrayList dispCols = new ArrayList();
      ArrayList filterDefs = new ArrayList();

      // Simple lookup objects registered with no explicit key. They are the targets named by
      // weak-reference fields further down: Title for TitleID, the two PersonUserDefinedField
      // objects for UserDefinedField1ID and UserDefinedField2ID, and PersonReviewType for
      // ReviewTypeID.
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("Title",
         ObjectSelectStyle.Simple));

      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonUserDefinedField1",
        ObjectSelectStyle.Simple));

      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonUserDefinedField2",
        ObjectSelectStyle.Simple));

      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonReviewType",
        ObjectSelectStyle.Simple));

      // Column set for Person and its child records. DepartmentOrganisationPath, the second
      // argument of the second column, matches the String field added to Person below.
      dispCols.Clear();
      dispCols.Add(new DisplayColumnDefinition("FullName", "FullName"));
      dispCols.Add(new DisplayColumnDefinition("DepartmentOrganisationDescription", "DepartmentOrganisationPath"));
      // Both filter paths start at Person. Person.PersonGroup.GroupID runs through the PersonGroup
      // child and its GroupID field, which are both registered later in this method.
      filterDefs.Clear();
      filterDefs.Add(new FilterDefinition("Person.PersonGroup.GroupID", "Group", "Group"));
      filterDefs.Add(new FilterDefinition("Person.DepartmentID", "Department", "Department"));

      //Objeckt Person

      string extraFieldsForDisplay = "Person.Number;" +
      "Person.FullName;" +
      "Person.FirstName;" +
      "Person.MiddleName;" +
      "Person.LastName;" +
      "Person.SupplierID.Name;" +
      "Person.CustomerID.Name";

      // Holds the labels for extraFieldsForDisplay. Both strings have seven semicolon-separated
      // entries in the same order; for example, the sixth entry Person.SupplierID.Name lines up
      // with Supplier Name. Adding or removing an entry in only one of them shifts every later
      // pairing.
      string extraFieldDescriptionsForDisplay = "Number;" +
        "Full Name;" +
        "First Name;" +
        "Middle Name;" +
        "Last Name;" +
        "Supplier Name;" +
        "Customer Name";

      // Person is the only descriptor here that gets both the field string and the description
      // string. The false flag contrasts with the true passed for the training location and
      // category objects.
      ObjectDescriptorStore.Instance.Add("Person",
        new BusinessObjectDescriptor("Person", false,
                  dispCols, filterDefs, extraFieldsForDisplay, extraFieldDescriptionsForDisplay));

      // The descriptor is read back from the store to be extended. parentBod keeps a reference to
      // Person after bod is reassigned, so the child objects below can point their Parent at it.
      BusinessObjectDescriptor bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("Person");
      BusinessObjectDescriptor parentBod = bod;

      // Given an explicit String type so that the DepartmentOrganisationPath display column has a
      // matching typed field.
      bod.Fields.Add("DepartmentOrganisationPath", new BusinessObjectFieldDescriptor("Department/Organisation", FieldDataType.String));

      //Fields
      bod.Fields.Add("TitleID", new BusinessObjectFieldDescriptor("TitleID",
        FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "Title"));
      // A single-argument descriptor supplies only readable text such as Full Name. The dictionary
      // key is the property name that other code refers to.
      bod.Fields.Add("FullName", new BusinessObjectFieldDescriptor("Full Name"));
      bod.Fields.Add("JobTitle", new BusinessObjectFieldDescriptor("Job Title"));
      bod.Fields.Add("Email1", new BusinessObjectFieldDescriptor("Email1"));
      bod.Fields.Add("Email2", new BusinessObjectFieldDescriptor("Email2"));
      bod.Fields.Add("Email3", new BusinessObjectFieldDescriptor("Email3"));
      bod.Fields.Add("TelephoneNumber", new BusinessObjectFieldDescriptor("Telephone Number"));
      bod.Fields.Add("StartDate", new BusinessObjectFieldDescriptor("Start Date"));
      bod.Fields.Add("DateOfBirth", new BusinessObjectFieldDescriptor("Date of Birth"));

      // The following references on Person are all done as weak references
      bod.Fields.Add("DepartmentID", new BusinessObjectFieldDescriptor("Department",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Department"));
      // Weak-reference descriptors take label, data type, subtype and target object name.
      // Department, Customer and Supplier use the Simple subtype, while TitleID uses
      // ReferenceList.
      bod.Fields.Add("CustomerID", new BusinessObjectFieldDescriptor("Customer",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Customer"));
      bod.Fields.Add("SupplierID", new BusinessObjectFieldDescriptor("Supplier",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Supplier"));

      bod.Fields.Add("Number", new BusinessObjectFieldDescriptor("Employee Number"));
      bod.Fields.Add("PreviousEmployment", new BusinessObjectFieldDescriptor("Previous Employment"));
      bod.Fields.Add("NextOfKin", new BusinessObjectFieldDescriptor("Next of Kin"));

      bod.Fields.Add("Banking", new BusinessObjectFieldDescriptor("Banking"));
      bod.Fields.Add("History", new BusinessObjectFieldDescriptor("Employee History"));

      bod.Fields.Add("IsPersonDeleted", new BusinessObjectFieldDescriptor("Is Person Deleted"));

      // The targets PersonUserDefinedField1 and PersonUserDefinedField2 are the lookup objects
      // registered at the top of Register.
      bod.Fields.Add("UserDefinedField1ID", new BusinessObjectFieldDescriptor("User Defined Field 1",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "PersonUserDefinedField1"));
      bod.Fields.Add("UserDefinedField2ID", new BusinessObjectFieldDescriptor("User Defined Field 2",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "PersonUserDefinedField2"));


      //Object PersonNote
      ObjectDescriptorStore.Instance.Add("PersonNote",
        new BusinessObjectDescriptor("PersonNote", false,
                 dispCols, filterDefs, extraFieldsForDisplay));
      // PersonNote receives the same column, filter and Person field-string values as Person, but
      // no description string. Its Parent is set to the captured Person descriptor.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonNote");
      bod.Parent = parentBod;
      bod.Fields.Add("NoteText", new BusinessObjectFieldDescriptor("Note", FieldDataType.String));
      bod.Fields.Add("NoteSubject", new BusinessObjectFieldDescriptor("Note Subject", FieldDataType.String));
      // A note's author points back at Person through the PersonList subtype, so one object type
      // both owns notes and is referenced by them.
      bod.Fields.Add("CreatedByPersonID", new BusinessObjectFieldDescriptor("Note Created By", FieldDataType.WeakReference,
        FieldDataSubType.PersonList, "Person"));


      //Object PersonAttachment
      ObjectDescriptorStore.Instance.Add("PersonAttachment",
        new BusinessObjectDescriptor("PersonAttachment", false,
                 dispCols, filterDefs, extraFieldsForDisplay));
      // PersonAttachment is another child of Person with a single String field and the same list
      // arguments as PersonNote.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonAttachment");
      bod.Parent = parentBod;
      bod.Fields.Add("Name", new BusinessObjectFieldDescriptor("Attachment Name", FieldDataType.String));



      //Object PersonRelatedPerson
      ObjectDescriptorStore.Instance.Add("PersonRelatedPerson",
        new BusinessObjectDescriptor("PersonRelatedPerson", false,
                  dispCols, filterDefs, extraFieldsForDisplay));
      // PersonRelatedPerson links one Person to another. Its reference field uses the PersonList
      // subtype, like the note author.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonRelatedPerson");
      bod.Parent = parentBod;
      bod.Fields.Add("aRelatedPersonID", new BusinessObjectFieldDescriptor("RelatedPerson",
          FieldDataType.WeakReference, FieldDataSubType.PersonList, "Person"));

      // From here on the lists hold plain strings instead of definition objects, which ArrayList
      // accepts. filterDefs is left empty, so Group gets no filters. extraFieldsForDisplay is now
      // Group.Name, and later Adds that pass it receive this value.
      dispCols.Clear();
      dispCols.Add("Name");
      filterDefs.Clear();
      extraFieldsForDisplay = "Group.Name";

      //Object Group
      ObjectDescriptorStore.Instance.Add("Group",
        new BusinessObjectDescriptor("Group", false,
                  dispCols, filterDefs, extraFieldsForDisplay));
      // Group gets no Parent. The PersonGroup descriptor below refers to it by name through its
      // GroupID field.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("Group");
      bod.Fields.Add("Name", new BusinessObjectFieldDescriptor("Name"));

      // Create descriptor for PersonReview
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonReview", ObjectSelectStyle.None,
        new BusinessObjectReferenceListFieldDescriptor("ReviewTypeID", "PersonReviewType"),
        new BusinessObjectReferenceListFieldDescriptor("ReviewerID", "Person", FieldDataSubType.PersonList),
        new BusinessObjectFieldDescriptor("DueDate"),
        new BusinessObjectFieldDescriptor("PerformedDate"),
        new BusinessObjectFieldDescriptor("Details")
        ));

      // PersonReview fields are supplied through the constructor rather than Fields.Add. Only the
      // Parent link needs to be set afterwards.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonReview");
      bod.Parent = parentBod;

      // The two-argument constructor supplies no columns, filters or display strings.
      ObjectDescriptorStore.Instance.Add("PeopleFolder",
               new BusinessObjectDescriptor("PeopleFolder", false));

      // Points at a FolderCategory target that is not registered in this method.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PeopleFolder");
      bod.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID",
        FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "FolderCategory"));




      ObjectDescriptorStore.Instance.Add("QuickAddPerson",
               new BusinessObjectDescriptor("QuickAddPerson", false));

      // QuickAddPerson repeats a subset of the Person field set as new descriptor instances and
      // has no Parent. Any change to those Person fields has to be made again here.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("QuickAddPerson");

      bod.Fields.Add("DepartmentID", new BusinessObjectFieldDescriptor("Department",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Department"));
      bod.Fields.Add("CustomerID", new BusinessObjectFieldDescriptor("Customer",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Customer"));
      bod.Fields.Add("SupplierID", new BusinessObjectFieldDescriptor("Supplier",
        FieldDataType.WeakReference, FieldDataSubType.Simple, "Supplier"));
      bod.Fields.Add("TitleID", new BusinessObjectFieldDescriptor("TitleID",
        FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "Title"));
      bod.Fields.Add("FullName", new BusinessObjectFieldDescriptor("Full Name"));
      bod.Fields.Add("JobTitle", new BusinessObjectFieldDescriptor("Job Title"));
      bod.Fields.Add("Email1", new BusinessObjectFieldDescriptor("Email1"));
      bod.Fields.Add("Email2", new BusinessObjectFieldDescriptor("Email2"));
      bod.Fields.Add("Email3", new BusinessObjectFieldDescriptor("Email3"));
      bod.Fields.Add("TelephoneNumber", new BusinessObjectFieldDescriptor("Telephone Number"));



      ObjectDescriptorStore.Instance.Add("PersonGroup",
               new BusinessObjectDescriptor("PersonGroup", false));

      // PersonGroup links Person to Group. Its GroupID field is the middle step of the
      // Person.PersonGroup.GroupID filter path set up for Person.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonGroup");
      bod.Parent = parentBod;
      bod.Fields.Add("GroupID", new BusinessObjectFieldDescriptor("Group",
         FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "Group"));


      // Target of the LevelID reference lists in JobRoleCompetency, PersonCompetency and
      // CompetencyTemplateLevel.
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("CompetencyLevel",
        ObjectSelectStyle.Simple));


      //Job role competencues
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("JobRoleCompetency",
            ObjectSelectStyle.None,
            new BusinessObjectReferenceListFieldDescriptor("LevelID", "CompetencyLevel", FieldDataSubType.ReferenceList)
              {
                DisplayFieldName = "LevelDescription"
              }
            ));



      // Lookup targets for the UserDefinedField5ID and UserDefinedField6ID references on
      // PersonTrainingEvent.
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TrainingUserDefinedField5",
               ObjectSelectStyle.Simple));

      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("TrainingUserDefinedField6",
        ObjectSelectStyle.Simple));

      // The location object takes true as its flag and shows Name and CalculatedPath. Its filter
      // list holds the plain string Name.
      dispCols.Clear();
      dispCols.Add("Name");
      dispCols.Add("CalculatedPath");

      filterDefs.Clear();
      filterDefs.Add("Name");

      ObjectDescriptorStore.Instance.Add("TrainingEventLocation",
            new BusinessObjectDescriptor("TrainingEventLocation", true,
                dispCols, filterDefs,
                  "TrainingEventLocation.FullName"));


      // The same columns are rebuilt for the category object, but filterDefs is cleared and not
      // refilled, so it gets no filters.
      dispCols.Clear();
      dispCols.Add("Name");
      dispCols.Add("CalculatedPath");

      filterDefs.Clear();
      ObjectDescriptorStore.Instance.Add("TrainingEventCategory",
            new BusinessObjectDescriptor("TrainingEventCategory", true,
                dispCols, filterDefs,
                  "TrainingEventCategory.FullName"));




      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("CompetencyLevel",
        ObjectSelectStyle.Simple));

      // Target of the StatusID reference on PersonCompetency.
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("CompetencyStatus",
        ObjectSelectStyle.Simple));

      //Object PersonTrainingEvent
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonTrainingEvent",
             ObjectSelectStyle.None,
             new BusinessObjectFieldDescriptor("UserDefinedField5ID", false),
             new BusinessObjectReferenceListFieldDescriptor("UserDefinedField5ID", "TrainingUserDefinedField5"),
             new BusinessObjectReferenceListFieldDescriptor("UserDefinedField6ID", "TrainingUserDefinedField6"),
             new BusinessObjectReferenceListFieldDescriptor("EventCategoryID", "TrainingEventCategory"),
             new BusinessObjectReferenceListFieldDescriptor("EventLocationID", "TrainingEventLocation"),
             new BusinessObjectReferenceListFieldDescriptor("CurrencyID", "Currency", FieldDataSubType.ReferenceList),
             new BusinessObjectReferenceListFieldDescriptor("PersonID", "Person", FieldDataSubType.ReferenceList)
             ));

      // PersonTrainingEvent is a child of Person. TrainingEventID is added after construction,
      // while the other references come from the constructor arguments.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonTrainingEvent");
      bod.Parent = parentBod;
      bod.Fields.Add("TrainingEventID", new BusinessObjectFieldDescriptor("TrainingEventID",
        FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "TrainingEvent"));


      //Object PersonCompetency
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonCompetency",
            ObjectSelectStyle.None,
            new BusinessObjectReferenceListFieldDescriptor("LevelID", "CompetencyLevel", FieldDataSubType.ReferenceList),
            new BusinessObjectReferenceListFieldDescriptor("StatusID", "CompetencyStatus", FieldDataSubType.ReferenceList)
            ));
      // personCompetencyBod is captured so that PersonRequirement, added next, can name it as
      // Parent. This forms the chain Person to PersonCompetency to PersonRequirement.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonCompetency");
      BusinessObjectDescriptor personCompetencyBod = bod;
      bod.Parent = parentBod;

      //Objeckt PersonRequirement
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("PersonRequirement",
            ObjectSelectStyle.None));

      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonRequirement");
      // The Parent of a 'grandchild' object must be explicitely stated.
      // It is used to find all pecular 'Aggregate' fields defined for the object
      bod.Parent = personCompetencyBod;

      // Plain captioned fields. Title here belongs to PersonRequirement, separate from the Title
      // lookup object and the JobRole Title field.
      bod.Fields.Add("Comment", new BusinessObjectFieldDescriptor("Comment"));
      bod.Fields.Add("Title", new BusinessObjectFieldDescriptor("Title"));
      bod.Fields.Add("PlannedDate", new BusinessObjectFieldDescriptor("Planned Date"));
      bod.Fields.Add("ScheduledDate", new BusinessObjectFieldDescriptor("Scheduled Date"));
      bod.Fields.Add("CompletedDate", new BusinessObjectFieldDescriptor("Completed Date"));


      // Like JobRoleCompetency, this sets DisplayFieldName through the object initializer rather
      // than through DisplayFieldNameSetHelper. Here the value is LevelName.
      ObjectDescriptorStore.Instance.Add(new BusinessObjectDescriptor("CompetencyTemplateLevel",
        ObjectSelectStyle.None,
         new BusinessObjectReferenceListFieldDescriptor("LevelID", "CompetencyLevel", FieldDataSubType.ReferenceList)
         {
           DisplayFieldName = "LevelName"
         }));



      //Object PersonJobRole
      ObjectDescriptorStore.Instance.Add("PersonJobRole",
              new BusinessObjectDescriptor("PersonJobRole", false,
                        dispCols, filterDefs, extraFieldsForDisplay));

      // At this point dispCols holds Name and CalculatedPath, filterDefs is empty, and
      // extraFieldsForDisplay is Group.Name, so PersonJobRole and JobRole receive those values.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("PersonJobRole");
      bod.Parent = parentBod;

      // personJobRoleBod is captured so that JobRole can take it as Parent, giving the chain
      // Person to PersonJobRole to JobRole.
      BusinessObjectDescriptor personJobRoleBod = bod;
      bod.Fields.Add("JobRoleID", new BusinessObjectFieldDescriptor("JobRole",
        FieldDataType.WeakReference, FieldDataSubType.ReferenceList, "JobRole"));


      //Objeckt JobRole
      ObjectDescriptorStore.Instance.Add("JobRole",
        new BusinessObjectDescriptor("JobRole", false,
                 dispCols, filterDefs, extraFieldsForDisplay));
      // JobRole is added only after PersonJobRole, because its Parent must already exist as a
      // descriptor.
      bod = ObjectDescriptorStore.Instance.GetObjectDescriptor("JobRole");
      // The Parent of a 'grandchild' object must be explicitely stated.
      // It is used to find all pecular 'Aggregate' fields defined for the object
      bod.Parent = personJobRoleBod;

      // Title is the field that the PersonJobRole JobRoleID reference displays, as set near the
      // end of Register.
      bod.Fields.Add("Title", new BusinessObjectFieldDescriptor("Title"));
      bod.Fields.Add("Description", new BusinessObjectFieldDescriptor("Description"));
      bod.Fields.Add("Responsibilities", new BusinessObjectFieldDescriptor("Responsibilities"));



      // Set the DisplayFieldName for Weak Reference Fields.
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "DepartmentID", "DepartmentPath");
      // Each call names an object, a weak-reference field and the field to display in its place.
      // These calls run after every descriptor in this method has been added.
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "SupplierID", "SupplierPath");
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "CustomerID", "CustomerPath");
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "UserDefinedField1ID", "UserDefinedField1Description");
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "UserDefinedField2ID", "UserDefinedField2Description");
      DisplayFieldNameSetHelper.SetDisplayFieldName("Person", "TitleID", "TitleDescription");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonNote", "CreatedByPersonID", "CreatedByPersonName");

      // Each display name pairs with a reference whose target was registered above, such as
      // EventCategoryID with TrainingEventCategory.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "EventCategoryID", "EventCategoryDescription");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "EventLocationID", "EventLocationDescription");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "UserDefinedField5ID", "UserDefinedField5Description");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "UserDefinedField6ID", "UserDefinedField6Description");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "TrainerPersonID", "TrainerPersonName");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEvent", "TrainerSupplierID", "TrainerSupplierName");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonTrainingEventNote", "CreatedByPersonID", "CreatedByPersonName");


      // The same pattern of ID field shown by its description also applies to PersonCompetency,
      // whose constructor declared LevelID and StatusID as reference lists.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonCompetency", "LevelID", "LevelDescription");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonCompetency", "StatusID", "StatusDescription");
      // A job role reference is shown by the target's Title, rather than by a Description or Name
      // field as most other references here are.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonJobRole", "JobRoleID", "Title");



      // The ReviewerID display name is set as for PersonNote's CreatedByPersonID, another
      // reference to Person.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonReview", "ReviewTypeID", "ReviewTypeDescription");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonReview", "ReviewerID", "ReviewerName");
      // Pairs the FolderCategoryID reference added to PeopleFolder with its display field.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PeopleFolder", "FolderCategoryID", "FolderCategoryName");

      // These calls target PeopleFolderPublishedToItem, which does not get a descriptor in this
      // method.
      DisplayFieldNameSetHelper.SetDisplayFieldName("PeopleFolderPublishedToItem", "PersonID", "PersonName");
      DisplayFieldNameSetHelper.SetDisplayFieldName("PeopleFolderPublishedToItem", "GroupID", "GroupName");

      // Set display field name for WeakReferenceProperties not associated with Objects.

      DisplayFieldNameSetHelper.SetDisplayFieldName("PersonGroup", "GroupID", "GroupName");


    }
  }
}
