/*
 * Registers metadata for two business object types, UserAccount and Deputy, in the shared
 * ObjectDescriptorStore singleton. Each block adds a descriptor under a type key and fetches it
 * back by that same key. It then adds field descriptors keyed by ID field name. For UserAccount it
 * also maps ID fields to display name fields through DisplayFieldNameSetHelper.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    internal static class AdminFieldsRegistrar
    {
        #region Methods

        public static void Register()
        {
            // Register object descriptor for Account authorization rules

            var xInclusionList = new System.Collections.ArrayList();
            var xExclusionList = new System.Collections.ArrayList();

            // UserAccount
            xInclusionList.Clear();
            xExclusionList.Clear();
            // The watermark is written as the type name, a dot, then the field name.
            string xWatermarkField = "UserAccount.Name";
            ObjectDescriptorStore.Instance.Add("UserAccount", new BusinessObjectDescriptor("UserAccount", false, xInclusionList, xExclusionList, xWatermarkField));

            var xObjectDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("UserAccount");
            xObjectDescriptor.Fields.Add("Name",
                new BusinessObjectFieldDescriptor("Name"));
            // The key is DepartmentID but the descriptor's name is Department; it refers to
            // Department objects, shown through DepartmentName.
            xObjectDescriptor.Fields.Add("DepartmentID",
                new BusinessObjectFieldDescriptor("Department", FieldDataType.Object, FieldDataSubType.IdNameReferenceType, "Department") { DisplayFieldName = "DepartmentName" });
            xObjectDescriptor.Fields.Add("TitleID",
                new BusinessObjectFieldDescriptor("Title", FieldDataType.Object, FieldDataSubType.IdRefValueReferenceType, "Title"));

            DisplayFieldNameSetHelper.SetDisplayFieldName("UserAccount", "SupplierID", "SupplierName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("UserAccount", "CustomerID", "CustomerName");

            // Deputy

            xInclusionList.Clear();
            xExclusionList.Clear();
            xWatermarkField = "Deputy.DeputeeID";
            ObjectDescriptorStore.Instance.Add("Deputy", new BusinessObjectDescriptor("Deputy", false, xInclusionList, xExclusionList, xWatermarkField));
            xObjectDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("Deputy");
            xObjectDescriptor.Fields.Add("DeputeeID",
                new BusinessObjectFieldDescriptor("DeputeeID", FieldDataType.Object, FieldDataSubType.IdRefValueReferenceType, "Person"));
        }
        #endregion
    }
}
