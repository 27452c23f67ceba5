/*
 * Registers with the shared ObjectDescriptorStore the metadata for Supplier and six related
 * objects. Each object gets a BusinessObjectDescriptor added under its name, is fetched back by
 * that name, and is filled with field descriptors keyed by property name; each field descriptor
 * carries its own text, such as "Tel." for Telephone. Reference fields also name the object they
 * point to and, through DisplayFieldName, the property shown in place of the stored ID. The note,
 * attachment, contact and standard descriptors take the Supplier descriptor as Parent, while the
 * two folder descriptors are registered with none.
 */
using System.Collections;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    internal static class SupplierFieldsRegistrar
    {
        /// <summary>
        /// Register takes no input and works only through ObjectDescriptorStore.Instance. Every Add
        /// uses a fixed name, so what a second call does depends on how the store treats a name it
        /// already holds.
        /// </summary>
        public static void Register()
        {
            // start generated FieldDescriptors code for Supplier
            ArrayList systemFields = new ArrayList();
            ArrayList businessFields = new ArrayList();
            
            systemFields.Clear();
            systemFields.Add("CalculatedPath");
            businessFields.Clear();
            // "Supplier.Name" is passed unchanged as the display field name to Supplier and to its
            // note, attachment, contact and standard descriptors, so none of those gets a display
            // field of its own here.
            var displayFieldName = "Supplier.Name";
            // Supplier uses the seven-argument constructor with two trailing true flags. This Add
            // must come before GetObjectDescriptor below, which looks the descriptor up by the
            // same name.
            ObjectDescriptorStore.Instance.Add("Supplier", new BusinessObjectDescriptor("Supplier", false, systemFields, businessFields, displayFieldName, true, true));
            var Supplier = ObjectDescriptorStore.Instance.GetObjectDescriptor("Supplier");
            // bod holds the Supplier descriptor as a BusinessObjectDescriptor. It is the value
            // given as Parent to the note, attachment, contact and standard descriptors, so it
            // must be assigned before those descriptors are registered.
            BusinessObjectDescriptor bod = Supplier;
            Supplier.Fields.Add("Name", new BusinessObjectFieldDescriptor("Name"));
            // The key is the property name, and the text given to the constructor can differ from
            // it: ReferenceNumber is registered with "Number".
            Supplier.Fields.Add("ReferenceNumber", new BusinessObjectFieldDescriptor("Number"));
            // A ReferenceCombo field names the object it refers to, here SupplierCategory. Its
            // DisplayFieldName, here CategoryPath, is the property shown for the stored ID. The
            // subtype varies between fields: AllowNull here, Read for CountryID and ReadWrite for
            // AccountManagerID.
            Supplier.Fields.Add("SupplierCategoryID", new BusinessObjectFieldDescriptor("Category",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierCategory") { DisplayFieldName = "CategoryPath" });
            Supplier.Fields.Add("Address", new BusinessObjectFieldDescriptor("Address"));
            Supplier.Fields.Add("City", new BusinessObjectFieldDescriptor("City"));
            Supplier.Fields.Add("County", new BusinessObjectFieldDescriptor("County"));
            Supplier.Fields.Add("CountryID", new BusinessObjectFieldDescriptor("Country",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "Country") { DisplayFieldName = "Country" });
            Supplier.Fields.Add("PostCode", new BusinessObjectFieldDescriptor("Post Code"));
            Supplier.Fields.Add("Telephone", new BusinessObjectFieldDescriptor("Tel."));
            Supplier.Fields.Add("Fax", new BusinessObjectFieldDescriptor("fax"));
            Supplier.Fields.Add("WebsiteURL", new BusinessObjectFieldDescriptor("web"));
            Supplier.Fields.Add("AccountManagerID", new BusinessObjectFieldDescriptor("Account Manager",FieldDataType.ReferenceCombo, FieldDataSubType.ReadWrite, "Person") { DisplayFieldName = "AccountManager" });
            Supplier.Fields.Add("SupplierApprovalStatusID", new BusinessObjectFieldDescriptor("Approved Status",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "SupplierApprovalStatus") { DisplayFieldName = "ApprovalStatusName" });
            Supplier.Fields.Add("SupplierApprovalBasisID", new BusinessObjectFieldDescriptor("Approval Basis",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "SupplierApprovalBasis") { DisplayFieldName = "ApprovalBasisName" });
            Supplier.Fields.Add("ApprovalDate", new BusinessObjectFieldDescriptor("Approved On"));
            Supplier.Fields.Add("Rating", new BusinessObjectFieldDescriptor("Rating"));
            // User defined fields 1, 2, 8 and 9 are references with an ID suffix and a Path
            // display property. Fields 3 to 7 are plain fields keyed without the suffix.
            Supplier.Fields.Add("SupplierUserDefinedField1ID", new BusinessObjectFieldDescriptor("User Defined Field 1",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierUserDefinedField1") { DisplayFieldName = "SupplierUserDefinedField1Path" });
            Supplier.Fields.Add("SupplierUserDefinedField2ID", new BusinessObjectFieldDescriptor("User Defined Field 2",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierUserDefinedField2") { DisplayFieldName = "SupplierUserDefinedField2Path" });
            Supplier.Fields.Add("SupplierUserDefinedField3", new BusinessObjectFieldDescriptor("User Defined Field 3"));
            Supplier.Fields.Add("SupplierUserDefinedField4", new BusinessObjectFieldDescriptor("User Defined Field 4"));
            Supplier.Fields.Add("SupplierUserDefinedField5", new BusinessObjectFieldDescriptor("User Defined Field 5"));
            Supplier.Fields.Add("SupplierUserDefinedField6", new BusinessObjectFieldDescriptor("User Defined Field 6"));
            Supplier.Fields.Add("SupplierUserDefinedField7", new BusinessObjectFieldDescriptor("User Defined Field 7"));
            Supplier.Fields.Add("SupplierUserDefinedField8ID", new BusinessObjectFieldDescriptor("User Defined Field 8",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierUserDefinedField8") { DisplayFieldName = "SupplierUserDefinedField8Path" });
            Supplier.Fields.Add("SupplierUserDefinedField9ID", new BusinessObjectFieldDescriptor("User Defined Field 9",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierUserDefinedField9") { DisplayFieldName = "SupplierUserDefinedField9Path" });
            Supplier.Fields.Add("ParentCompanyDetails", new BusinessObjectFieldDescriptor("Parent Company Details"));
            Supplier.Fields.Add("BusinessScope", new BusinessObjectFieldDescriptor("Business Scope"));
            Supplier.Fields.Add("CompanyRegistrationNumber", new BusinessObjectFieldDescriptor("Company Reg.Number"));
            Supplier.Fields.Add("TaxNumber", new BusinessObjectFieldDescriptor("VAT No."));
            Supplier.Fields.Add("Turnover", new BusinessObjectFieldDescriptor("Turnover"));

            // Child descriptors use the five-argument constructor and receive the same
            // systemFields and businessFields list objects and display field name as Supplier.
            ObjectDescriptorStore.Instance.Add("SupplierNote", new BusinessObjectDescriptor("SupplierNote", false, systemFields, businessFields, displayFieldName));
            var SupplierNote = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierNote");
            // Parent is set on the descriptor fetched back from the store after its Add, using
            // bod, which already holds Supplier at this point.
            SupplierNote.Parent = bod;
            SupplierNote.Fields.Add("NoteText", new BusinessObjectFieldDescriptor("Note"));
            SupplierNote.Fields.Add("NoteSubject", new BusinessObjectFieldDescriptor("Note Subject"));
            SupplierNote.Fields.Add("CreatedByPersonID", new BusinessObjectFieldDescriptor("Note Created By",FieldDataType.ReferenceCombo, FieldDataSubType.ReadWrite, "Person") { DisplayFieldName = string.Empty });

            ObjectDescriptorStore.Instance.Add("SupplierAttachment", new BusinessObjectDescriptor("SupplierAttachment", false, systemFields, businessFields, displayFieldName));
            var SupplierAttachment = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierAttachment");
            SupplierAttachment.Parent = bod;
            SupplierAttachment.Fields.Add("Name", new BusinessObjectFieldDescriptor("Attachment Name"));

            ObjectDescriptorStore.Instance.Add("SupplierContact", new BusinessObjectDescriptor("SupplierContact", false, systemFields, businessFields, displayFieldName));
            var SupplierContact = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierContact");
            SupplierContact.Parent = bod;
            // The contact's own ID key is a Read reference to Person, so a contact is described as
            // pointing at a Person record. TitleID refers to Title in the same way.
            SupplierContact.Fields.Add("ID", new BusinessObjectFieldDescriptor("ID",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "Person"));
            SupplierContact.Fields.Add("TitleID", new BusinessObjectFieldDescriptor("TitleID",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "Title"));
            SupplierContact.Fields.Add("FullName", new BusinessObjectFieldDescriptor("Person name"));
            SupplierContact.Fields.Add("JobTitle", new BusinessObjectFieldDescriptor("Job Title"));
            SupplierContact.Fields.Add("PrimaryEmailAddress", new BusinessObjectFieldDescriptor("E-mail address"));
            SupplierContact.Fields.Add("TelephoneNumber", new BusinessObjectFieldDescriptor("Telephone No"));

            ObjectDescriptorStore.Instance.Add("SupplierStandard", new BusinessObjectDescriptor("SupplierStandard", false, systemFields, businessFields, displayFieldName));
            var SupplierStandard = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierStandard");
            SupplierStandard.Parent = bod;
            // Both standard fields are nullable references whose display properties follow the
            // Path pattern used by the Supplier category and user defined fields.
            SupplierStandard.Fields.Add("TypeID", new BusinessObjectFieldDescriptor("TypeID",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "SupplierStandardType") { DisplayFieldName = "TypePath" });
            SupplierStandard.Fields.Add("AssessmentBodyID", new BusinessObjectFieldDescriptor("AssessmentBodyID",FieldDataType.ReferenceCombo, FieldDataSubType.AllowNull, "AssessmentBody") { DisplayFieldName = "AssessmentBodyPath" });

            // The folder descriptor uses the two-argument constructor and gets no field lists or
            // display field name. Unlike the other Supplier children, it is given no Parent.
            ObjectDescriptorStore.Instance.Add("SupplierFolder", new BusinessObjectDescriptor("SupplierFolder", false));
            var SupplierFolder = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierFolder");
            SupplierFolder.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID",FieldDataType.ReferenceCombo, FieldDataSubType.Read, "FolderCategory"));

            ObjectDescriptorStore.Instance.Add("SupplierFolderPublishedToItem", new BusinessObjectDescriptor("SupplierFolderPublishedToItem", false));
            var SupplierPublishToItem = ObjectDescriptorStore.Instance.GetObjectDescriptor("SupplierFolderPublishedToItem");
            // Published-to items use BusinessObjectReferenceListFieldDescriptor, which takes the
            // key, referenced object and subtype directly. PersonID refers to Person with
            // ReadWrite and GroupID refers to Group with Read, each shown through its name
            // property.
            SupplierPublishToItem.Fields.Add("PersonID",new BusinessObjectReferenceListFieldDescriptor("PersonID","Person",FieldDataSubType.ReadWrite){DisplayFieldName = "PersonName"});
            SupplierPublishToItem.Fields.Add("GroupID", new BusinessObjectReferenceListFieldDescriptor("GroupID", "Group", FieldDataSubType.Read){ DisplayFieldName = "GroupName"});
			// end generated FieldDescriptors code for Supplier
        }
    }
}
