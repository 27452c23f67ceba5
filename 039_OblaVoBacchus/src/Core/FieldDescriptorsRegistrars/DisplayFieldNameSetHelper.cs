/*
 * Sets one field's DisplayFieldName in ObjectDescriptorStore.Instance. If the store lacks the
 * object descriptor or the field descriptor, it first creates a bare one.
 */
namespace OblaVo.Bacchus.Core.FieldDescriptorsRegistrars
{
    using OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata;

    internal static class DisplayFieldNameSetHelper
    {
        public static void SetDisplayFieldName(string objectName, string fieldName, string displayFieldName)
        {
            var fieldDescriptor = ObjectDescriptorStore.Instance.GetFieldDescriptor(objectName, fieldName);

            if (fieldDescriptor == null)
            {
                var objectDescriptor = ObjectDescriptorStore.Instance.GetObjectDescriptor(objectName);
                if (objectDescriptor == null)
                {
                    objectDescriptor = new BusinessObjectDescriptor(objectName, false);
                    // The new field goes onto the descriptor returned by Add, not the local one
                    // built above. A call for an unknown object thus leaves a new object
                    // descriptor in the store, holding one field descriptor whose only setting is
                    // the display name.
                    objectDescriptor = ObjectDescriptorStore.Instance.Add(objectDescriptor);
                }

                fieldDescriptor = new BusinessObjectFieldDescriptor(fieldName);
                objectDescriptor.Fields.Add(fieldName, fieldDescriptor);
            }

            fieldDescriptor.DisplayFieldName = displayFieldName;
        }
    }
}
