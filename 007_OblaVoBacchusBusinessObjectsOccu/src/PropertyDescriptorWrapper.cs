/*
 * Wraps an existing property descriptor so that subclasses provide their own GetValue and
 * SetValue, while read-only status, property type, attributes, reset and serialization queries are
 * all passed through to the wrapped descriptor. ComponentType reports TComponent instead of the
 * wrapped descriptor's component type.
 */
using System;
using System.ComponentModel;
using Csla;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    public abstract class PropertyDescriptorWrapper<TComponent> : PropertyDescriptor
    {
        protected readonly PropertyDescriptor mPropertyDescriptor;

        public abstract override object GetValue(object component);

        public abstract override void SetValue(object component, object value);

        /// <summary>
        /// The base receives the wrapped descriptor's display name as its name and null attributes,
        /// and the Attributes override then returns the wrapped descriptor's attributes. A null
        /// descriptor fails at DisplayName before any field is set.
        /// </summary>
        public PropertyDescriptorWrapper(PropertyDescriptor descriptor)
            : base(descriptor.DisplayName, null)
        {
            this.mPropertyDescriptor = descriptor;
        }

        public override bool CanResetValue(object component)
        {
            return mPropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get { return typeof(TComponent); }
        }

        public override bool IsReadOnly
        {
            get { return mPropertyDescriptor.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return mPropertyDescriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            mPropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return mPropertyDescriptor.ShouldSerializeValue(component);
        }

        public override AttributeCollection Attributes
        {
            get { return mPropertyDescriptor.Attributes; }
        }
    }
}
