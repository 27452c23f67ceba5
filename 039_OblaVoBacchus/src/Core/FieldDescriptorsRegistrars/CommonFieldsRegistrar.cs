/*
 * Fills process-wide registries at startup. It registers named lookup lists with
 * LookupListFactory.Instance, named item and list types with ListFactory.Instance, and one
 * Location descriptor with ObjectDescriptorStore.Instance. Each call stands alone: it passes a
 * name string plus the types and flags the factory stores against that name. The method keeps no
 * state of its own. Names used here, such as "Person", "Country", "Department", "ProductService"
 * and "FolderCategory", are the same strings CustomerFieldsRegistrar passes as lookup names when
 * it declares domain fields.
 */
namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    using System.Collections;

    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;
    using OblaVo.Bacchus.BusinessObjects.Common;
    using OblaVo.Bacchus.BusinessObjects.CoreCommon;
    using OblaVo.Bacchus.Security.Common;

    internal static class CommonFieldsRegistrar
    {
        public static void Register()
        {
            // A lookup registration takes a name, the lookup list type, a securable command and a
            // field data subtype. The None/None registrations like this one carry no command and
            // no subtype, and they pass no business object type.
            LookupListFactory.Instance.Register("ReportItem", typeof(ReportItemLookupList), SecurableCommandID.None, FieldDataSubType.None);

            LookupListFactory.Instance.Register("Group", typeof(GroupLookupList), SecurableCommandID.None, FieldDataSubType.None);

            // A ListFactory registration takes a name, the item type, the list type, a module key
            // and a flag. Title is registered here as "Person Title" under ModuleKey.People, and
            // again as "Title" under ModuleKey.Generic further down.
            ListFactory.Instance.Register("Person Title", typeof(Title), typeof(TitleList), ModuleKey.People, true);
            LookupListFactory.Instance.Register("Person", typeof(PersonLookupList), SecurableCommandID.PeoplePeopleFolderItemOpen, FieldDataSubType.People);

            // Code-table lookups add a fifth argument, the business object type the list holds.
            // They pair it with the command guarding add and edit, here CurrencyAddEdit for
            // Currency.
            LookupListFactory.Instance.Register("Currency", typeof(CurrencyLookupList), SecurableCommandID.CurrencyAddEdit, FieldDataSubType.LocalCodeTable, typeof(Currency));

            // The AreaOfStandard and AreaOfStandardsList pair is registered under both the joined
            // name and the spaced name "Area of Standard". It is also registered under both
            // ModuleKey.Customers and ModuleKey.Generic, and the spaced name with Generic appears
            // once more below.
            ListFactory.Instance.Register("AreaOfStandard", typeof(AreaOfStandard), typeof(AreaOfStandardsList), ModuleKey.Generic, true);
            ListFactory.Instance.Register("Area of Standard", typeof(AreaOfStandard), typeof(AreaOfStandardsList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Area of Standard", typeof(AreaOfStandard), typeof(AreaOfStandardsList), ModuleKey.Generic, true);
            ListFactory.Instance.Register("Process", typeof(Process), typeof(ProcessesList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Product / Service", typeof(ProductService), typeof(ProductServicesList), ModuleKey.Customers, true);
            ListFactory.Instance.Register("Currency", typeof(Currency), typeof(CurrencyList), ModuleKey.Customers, true);
            LookupListFactory.Instance.Register("ProductService", typeof(ProductServiceLookupList), SecurableCommandID.ProductServicePDLAddEdit, FieldDataSubType.LocalCodeTable, typeof(ProductService));

            LookupListFactory.Instance.Register("DurationUnit", typeof(DurationUnitLookupList), SecurableCommandID.None, FieldDataSubType.None);
            LookupListFactory.Instance.Register("Document", typeof(DocumentLookupList), SecurableCommandID.None, FieldDataSubType.None);

            LookupListFactory.Instance.Register("Department", typeof(DepartmentLookupList), SecurableCommandID.DepartmentAddEdit, FieldDataSubType.LocalCodeTable, typeof(Department));
            LookupListFactory.Instance.Register("AreaOfStandard", typeof(AreaOfStandardLookupList), SecurableCommandID.AreaOfStandardAddEdit, FieldDataSubType.LocalCodeTable, typeof(AreaOfStandard));
            LookupListFactory.Instance.Register("Process", typeof(ProcessLookupList), SecurableCommandID.ProcessAddEdit, FieldDataSubType.LocalCodeTable, typeof(Process));

            // Supplier is the only LocalCodeTable lookup in this method registered without a
            // business object type, and it is guarded by a view-item command rather than an
            // add/edit one.
            LookupListFactory.Instance.Register("Supplier", typeof(SupplierLookupList), SecurableCommandID.ISSupplierViewItem, FieldDataSubType.LocalCodeTable);

            LookupListFactory.Instance.Register("Incident", typeof(IncidentLookupList), SecurableCommandID.None, FieldDataSubType.None);

            // FolderCategory is the only StaticCodeTable lookup registered in this method.
            LookupListFactory.Instance.Register("FolderCategory", typeof(FolderCategoryLookupList), SecurableCommandID.PeopleFolderCategoryAddEdit, FieldDataSubType.StaticCodeTable, typeof(FolderCategory));

            ListFactory.Instance.Register("Department", typeof(Department), typeof(DepartmentsList), ModuleKey.Generic, true);
            ListFactory.Instance.Register("Process", typeof(Process), typeof(ProcessesList), ModuleKey.Generic, true);
            ListFactory.Instance.Register("Area of Standard", typeof(AreaOfStandard), typeof(AreaOfStandardsList), ModuleKey.Generic, true);

            LookupListFactory.Instance.Register("Country", typeof(CountryLookupList), SecurableCommandID.CountryAddEdit, FieldDataSubType.LocalCodeTable, typeof(Country));
            LookupListFactory.Instance.Register("Title", typeof(TitleLookupList), SecurableCommandID.TitleAddEdit, FieldDataSubType.LocalCodeTable, typeof(Title));

            ListFactory.Instance.Register("Country", typeof(Country), typeof(CountryList), ModuleKey.Generic, true);
            ListFactory.Instance.Register("Title", typeof(Title), typeof(TitleList), ModuleKey.Generic, true);

            LookupListFactory.Instance.Register("EquipmentItem", typeof(EquipmentItemLookupList), SecurableCommandID.None, FieldDataSubType.None);

            // Location gets exactly one attribute, "CalculatedPath", and an empty field-name list.
            // The object initializer sets DefaultSearchFields after the four-argument constructor
            // runs. The descriptor is then added with the single-argument Add, without the
            // separate key that CustomerFieldsRegistrar passes.
            var attribs = new ArrayList { "CalculatedPath" };
            var fieldNames = new ArrayList();
            var locationBoDescriptor = new BusinessObjectDescriptor("Location", true, attribs, fieldNames) { DefaultSearchFields = "Location.Name" };
            ObjectDescriptorStore.Instance.Add(locationBoDescriptor);
        }
    }
}
