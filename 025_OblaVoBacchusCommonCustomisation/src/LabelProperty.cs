/*
 * Sets a named property on any object through TypeDescriptor, matching the name case-insensitively
 * and doing nothing when no such property exists.
 */
namespace OblaVo.Bacchus.Common.Customisation
{
    using System;
    using System.ComponentModel;

    public class LabelProperty
    {
        public static void SetLabel(Object controlToChange, String property, String value)
        {
            PropertyDescriptorCollection controlPropertyCollection = TypeDescriptor.GetProperties(controlToChange);
            PropertyDescriptor propertyDesc = controlPropertyCollection.Find(property, true);

            if (propertyDesc != null)
            {
                propertyDesc.SetValue(controlToChange, value);
            }
        }
    }
}
