/*
 * Describes a read-only Int32 property named ID whose value is read from a ReferenceListRow
 * component, for data-binding code that works through property descriptors.
 */
using System;
using System.ComponentModel;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class IntPropertyDescriptor : PropertyDescriptor
    {
        public IntPropertyDescriptor(Attribute[] attrs) : base("ID", attrs)
        {
        }

        public override Type ComponentType
        {
            get { return typeof(Int32); }
        }

        public override Type PropertyType
        {
            get { return typeof(Int32); }
        }

        /// <summary>
        /// Writing, resetting and serialization queries are unsupported and throw, in line with
        /// IsReadOnly returning true.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            throw new NotSupportedException();
        }

        public override bool CanResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new NotSupportedException();
        }

        public override bool IsReadOnly
        {
            get { return true;}
        }

        /// <summary>
        /// The component must be a ReferenceListRow; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override object GetValue(object component)
        {
            return ((ReferenceListRow) component).ID;
        }
    }
}
