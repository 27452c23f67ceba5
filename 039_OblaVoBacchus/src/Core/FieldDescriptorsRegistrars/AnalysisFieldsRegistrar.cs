/*
 * Registers the AnalysisFolder descriptor with one reference field for its folder category. It
 * then sets display name fields for the person and group references of
 * AnalysisFolderPublishedToItem.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    internal static class AnalysisFieldsRegistrar
    {
        #region Methods

        public static void Register()
        {
            // Register object descriptor for Analysis authorization rules
            ObjectDescriptorStore.Instance.Add("AnalysisFolder", new BusinessObjectDescriptor("AnalysisFolder", false));

            var xObjectDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor("AnalysisFolder");
            BusinessObjectFieldDescriptor xReferenceField;
            // Here the field's name matches its key, FolderCategoryID, and the category is shown
            // through FolderCategoryName.
            xReferenceField = new BusinessObjectFieldDescriptor("FolderCategoryID",
                FieldDataType.Object, FieldDataSubType.IdRefValueReferenceType, 
                "FolderCategory") { DisplayFieldName = "FolderCategoryName"  };
            xObjectDescriptor.Fields.Add("FolderCategoryID", xReferenceField);

            DisplayFieldNameSetHelper.SetDisplayFieldName("AnalysisFolderPublishedToItem", "PersonID", "PersonName");
            DisplayFieldNameSetHelper.SetDisplayFieldName("AnalysisFolderPublishedToItem", "GroupID", "GroupName");
        }
        #endregion
    }
}
