/*
 * Builds the customer metadata tree in ObjectDescriptorStore.Instance: a root Customer descriptor,
 * plus note, attachment, contact and compliment descriptors whose Parent is that root. It also
 * adds standalone ROCountry and CustomerFolder descriptors. Each block follows one order: reset
 * the shared attribs and fieldNames lists, add a descriptor under a string key, fetch it back by
 * that key, link Parent, then add field descriptors keyed by property name. A field descriptor
 * takes a caption and a FieldDataType. Domain fields also take a subtype and a lookup name, and
 * often a DisplayFieldName naming a companion property.
 */
namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    using System.Collections;

    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

    internal static class CustomerFieldsRegistrar
    {
        public static void Register()
        {
            // These two ArrayLists are reused by every descriptor block below. Each block clears
            // them and adds "CalculatedPath", so at each construction they hold exactly that one
            // attribute and no field names.
            var attribs = new ArrayList();
            var fieldNames = new ArrayList();
            attribs.Clear();
            attribs.Add("CalculatedPath");
            fieldNames.Clear();
            var defaultSearchFields = "Customer.Name";
            // Customer is the only descriptor in this method built with the seven-argument
            // constructor, which passes two extra true flags after the search fields.
            ObjectDescriptorStore.Instance.Add(
                "Customer",
                new BusinessObjectDescriptor("Customer", false, attribs, fieldNames, defaultSearchFields, true, true));
            // Fields are added to the descriptor fetched back from the store by key. rootNode
            // keeps that same reference so that each child block can set its Parent to it.
            var custBoDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("Customer");

            var rootNode = custBoDescriptor;

            // Each entry maps a property-name key to a caption. For example, "TelephoneNumber" is
            // captioned "tel." and "ReferenceNumber" is captioned "Number".
            custBoDescriptor.Fields.Add("Name", new BusinessObjectFieldDescriptor("Name", FieldDataType.String));
            custBoDescriptor.Fields.Add("Address", new BusinessObjectFieldDescriptor("Address", FieldDataType.String));
            custBoDescriptor.Fields.Add("City", new BusinessObjectFieldDescriptor("City", FieldDataType.String));
            // For a Domain field, the fourth argument is a lookup name. "Country" here, and
            // "Person" on AccountManagerID, match names CommonFieldsRegistrar registers with
            // LookupListFactory. DisplayFieldName names a companion property, Country for
            // CountryID.
            custBoDescriptor.Fields.Add("CountryID", new BusinessObjectFieldDescriptor("Country", FieldDataType.Domain, FieldDataSubType.StaticCodeTable, "Country") { DisplayFieldName = "Country" });
            custBoDescriptor.Fields.Add("PostCode", new BusinessObjectFieldDescriptor("Post Code", FieldDataType.String));
            custBoDescriptor.Fields.Add("ReferenceNumber", new BusinessObjectFieldDescriptor("Number", FieldDataType.String));
            custBoDescriptor.Fields.Add("TelephoneNumber", new BusinessObjectFieldDescriptor("tel.", FieldDataType.String));
            custBoDescriptor.Fields.Add("Fax", new BusinessObjectFieldDescriptor("Fax", FieldDataType.String));
            custBoDescriptor.Fields.Add("WebsiteURL", new BusinessObjectFieldDescriptor("web", FieldDataType.String));
            custBoDescriptor.Fields.Add("AccountManagerID", new BusinessObjectFieldDescriptor("Account Manager", FieldDataType.Domain, FieldDataSubType.People, "Person") { DisplayFieldName = "AccountManager" });
            // The five user-defined fields share one pattern for N from 1 to 5: key
            // UserDefinedFieldNID, caption "User Defined Field Na", lookup name
            // CustomerUserDefinedFieldN and display property UserDefinedFieldNDescription.
            custBoDescriptor.Fields.Add("UserDefinedField1ID", new BusinessObjectFieldDescriptor("User Defined Field 1a", FieldDataType.Domain, FieldDataSubType.LocalCodeTable, "CustomerUserDefinedField1") { DisplayFieldName = "UserDefinedField1Description" });
            custBoDescriptor.Fields.Add("UserDefinedField2ID", new BusinessObjectFieldDescriptor("User Defined Field 2a", FieldDataType.Domain, FieldDataSubType.LocalCodeTable, "CustomerUserDefinedField2") { DisplayFieldName = "UserDefinedField2Description" });
            custBoDescriptor.Fields.Add("UserDefinedField3ID", new BusinessObjectFieldDescriptor("User Defined Field 3a", FieldDataType.Domain, FieldDataSubType.LocalCodeTable, "CustomerUserDefinedField3") { DisplayFieldName = "UserDefinedField3Description" });
            custBoDescriptor.Fields.Add("UserDefinedField4ID", new BusinessObjectFieldDescriptor("User Defined Field 4a", FieldDataType.Domain, FieldDataSubType.LocalCodeTable, "CustomerUserDefinedField4") { DisplayFieldName = "UserDefinedField4Description" });
            custBoDescriptor.Fields.Add("UserDefinedField5ID", new BusinessObjectFieldDescriptor("User Defined Field 5a", FieldDataType.Domain, FieldDataSubType.LocalCodeTable, "CustomerUserDefinedField5") { DisplayFieldName = "UserDefinedField5Description" });

            custBoDescriptor.Fields.Add("PrimaryEmailAddress", new BusinessObjectFieldDescriptor("E-mail", FieldDataType.String));
            custBoDescriptor.Fields.Add("Since", new BusinessObjectFieldDescriptor("Since", FieldDataType.Date));

            custBoDescriptor.Fields.Add("County", new BusinessObjectFieldDescriptor("County", FieldDataType.String));

            custBoDescriptor.Fields.Add("CalculatedAddress", new BusinessObjectFieldDescriptor("Full Address", FieldDataType.String));

            // Notes
            attribs.Clear();
            attribs.Add("CalculatedPath");
            fieldNames.Clear();
            defaultSearchFields = "Customer.Name";
            ObjectDescriptorStore.Instance.Add(
                "CustomerNote",
                new BusinessObjectDescriptor("CustomerNote", false, attribs, fieldNames, defaultSearchFields));

            var custNoteDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("CustomerNote");
            // Parent links the note descriptor to the Customer descriptor held in rootNode. The
            // attachment, contact and compliment blocks set the same link.
            custNoteDescriptor.Parent = rootNode;

            custNoteDescriptor.Fields.Add("NoteText", new BusinessObjectFieldDescriptor("Note", FieldDataType.String));
            custNoteDescriptor.Fields.Add("NoteSubject", new BusinessObjectFieldDescriptor("Note Subject", FieldDataType.String));
            custNoteDescriptor.Fields.Add(
                "CreatedByPersonID",
                new BusinessObjectFieldDescriptor(
                    "Note Created By",
                    FieldDataType.Domain,
                    FieldDataSubType.People,
                    "Person") { DisplayFieldName = "CreatedByPersonName" });

            // Attachments
            attribs.Clear();
            attribs.Add("CalculatedPath");
            fieldNames.Clear();
            defaultSearchFields = "Customer.Name";
            ObjectDescriptorStore.Instance.Add(
                "CustomerAttachment",
                new BusinessObjectDescriptor("CustomerAttachment", false, attribs, fieldNames, defaultSearchFields));
            var custAttachmentDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("CustomerAttachment");
            custAttachmentDescriptor.Fields.Add("Name", new BusinessObjectFieldDescriptor("Attachment Name", FieldDataType.String));

            custAttachmentDescriptor.Parent = rootNode;

            // Contacts
            attribs.Clear();
            attribs.Add("CalculatedPath");
            fieldNames.Clear();
            defaultSearchFields = "Customer.Name";
            ObjectDescriptorStore.Instance.Add(
                "CustomerContact",
                new BusinessObjectDescriptor("CustomerContact", false, attribs, fieldNames, defaultSearchFields));
            var custContactDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("CustomerContact");

            custContactDescriptor.Parent = rootNode;
            // The contact's ID key is itself declared as a People domain field with the Person
            // lookup name and no DisplayFieldName. TitleID points at the Title lookup as a
            // StaticCodeTable field.
            custContactDescriptor.Fields.Add("ID", new BusinessObjectFieldDescriptor("ID", FieldDataType.Domain, FieldDataSubType.People, "Person"));
            custContactDescriptor.Fields.Add("TitleID", new BusinessObjectFieldDescriptor("Title", FieldDataType.Domain, FieldDataSubType.StaticCodeTable, "Title"));
            custContactDescriptor.Fields.Add("FullName", new BusinessObjectFieldDescriptor("Person name", FieldDataType.String));
            custContactDescriptor.Fields.Add("JobTitle", new BusinessObjectFieldDescriptor("Job Title", FieldDataType.String));
            custContactDescriptor.Fields.Add("PrimaryEmailAddress", new BusinessObjectFieldDescriptor("E-mail address", FieldDataType.String));
            custContactDescriptor.Fields.Add("TelephoneNumber", new BusinessObjectFieldDescriptor("Telephone No", FieldDataType.String));

            // ROCountry reuses the lists and search string left by the Contacts block. It
            // therefore gets the "CalculatedPath" attribute, no field names and "Customer.Name" as
            // its default search fields. It is not fetched back, and it gets no Parent and no
            // fields.
            ObjectDescriptorStore.Instance.Add(
                "ROCountry",
                new BusinessObjectDescriptor("ROCountry", false, attribs, fieldNames, defaultSearchFields));

            // Compliments
            attribs.Clear();
            attribs.Add("CalculatedPath");
            fieldNames.Clear();
            defaultSearchFields = "Customer.Name";
            ObjectDescriptorStore.Instance.Add(
                "CustomerCompliment",
                new BusinessObjectDescriptor("CustomerCompliment", false, attribs, fieldNames, defaultSearchFields));
            // complaintDescriptor holds the CustomerCompliment descriptor. Its Number field is the
            // only Numeric field declared in this method.
            var complaintDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("CustomerCompliment");

            complaintDescriptor.Parent = rootNode;
            complaintDescriptor.Fields.Add("Number", new BusinessObjectFieldDescriptor("Number", FieldDataType.Numeric));
            complaintDescriptor.Fields.Add(
                "RaisedByPersonID",
                new BusinessObjectFieldDescriptor(
                    "Who raised",
                    FieldDataType.Domain,
                    FieldDataSubType.People,
                    "Person") { DisplayFieldName = "RaisedByPersonName" });
            // RecordedByPerson sets no DisplayFieldName, so unlike the other People fields in this
            // block it names no companion display property.
            complaintDescriptor.Fields.Add("RecordedByPerson", new BusinessObjectFieldDescriptor("Who recorded", FieldDataType.Domain, FieldDataSubType.People, "Person"));
            complaintDescriptor.Fields.Add("RaisedDate", new BusinessObjectFieldDescriptor("Raised Date", FieldDataType.Date));
            complaintDescriptor.Fields.Add("Details", new BusinessObjectFieldDescriptor("Details", FieldDataType.String));
            // RegardingDepartmentID and ProductServiceID use LocalCodeTable with the Department
            // and ProductService lookup names. CommonFieldsRegistrar registers both of those as
            // LocalCodeTable lookups.
            complaintDescriptor.Fields.Add(
                "RegardingDepartmentID",
                new BusinessObjectFieldDescriptor(
                    "Relates to Department",
                    FieldDataType.Domain,
                    FieldDataSubType.LocalCodeTable,
                    "Department") { DisplayFieldName = "DepartmentDescription" });
            complaintDescriptor.Fields.Add(
                "RegardingPersonID",
                new BusinessObjectFieldDescriptor(
                    "Relates to Person",
                    FieldDataType.Domain,
                    FieldDataSubType.People,
                    "Person") { DisplayFieldName = "RegardingPersonName" });
            complaintDescriptor.Fields.Add(
                "ProductServiceID",
                new BusinessObjectFieldDescriptor(
                    "Relates to Product/Service",
                    FieldDataType.Domain,
                    FieldDataSubType.LocalCodeTable,
                    "ProductService") { DisplayFieldName = "ProductServiceDescription" });

            // Customer folders
            ObjectDescriptorStore.Instance.Add(
                "CustomerFolder",
                new BusinessObjectDescriptor("CustomerFolder", true));
            // CustomerFolder is built with the two-argument constructor and the flag true. It
            // skips the shared attribs, fieldNames and search string, and it gets no Parent.
            var customerFolderAttribDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("CustomerFolder");

            // FolderCategoryID is captioned with its own key and uses StaticCodeTable, matching
            // how CommonFieldsRegistrar registers the FolderCategory lookup.
            customerFolderAttribDescriptor.Fields.Add("FolderCategoryID", new BusinessObjectFieldDescriptor("FolderCategoryID", FieldDataType.Domain, FieldDataSubType.StaticCodeTable, "FolderCategory") { DisplayFieldName = "FolderCategoryName" });
        }
    }
}
