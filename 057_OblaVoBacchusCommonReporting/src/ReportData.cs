using System;
using System.Collections;
using System.ComponentModel;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.Common.Reporting
{
    /// <summary>
    /// A report's data source: the rows of a list (none when made from a type alone, for the
    /// designer's field list), whose fields are captioned with the customised label of their path
    /// ("ListName.Field"), which the subclass looks up in DoGetLabel. With a text provider each
    /// field value is printed as the provider's display text of it.
    /// </summary>
    public abstract class ReportData : ArrayList, ITypedList
    {
        private readonly ITypedList mData;
        private readonly bool mAll;
        private readonly IReportData mTextProvider;

        /// <summary>
        /// No rows; the browsable properties of the type.
        /// </summary>
        protected ReportData(Type type, IReportData textProvider)
            : this(new TypedList(type), false, textProvider)
        {
        }

        /// <summary>
        /// The rows of data; all its properties, or only the browsable ones.
        /// </summary>
        protected ReportData(ITypedList data, bool all, IReportData textProvider)
        {
            mData = data;
            mAll = all;
            mTextProvider = textProvider;
            foreach (object row in (IEnumerable)data)
                Add(row);
        }

        /// <summary>
        /// The label of a field path such as "Occurrence.Title".
        /// </summary>
        protected abstract string DoGetLabel(string path);

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            string listName = mData.GetListName(listAccessors);
            var properties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor property in mData.GetItemProperties(listAccessors))
            {
                if (mAll || property.IsBrowsable)
                    properties.Add(new LabelledProperty(this, listName + "." + property.Name, property));
            }
            return properties;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return mData.GetListName(listAccessors);
        }

        /// <summary>
        /// A field of the rows under its label, looked up when first shown (an export reads only
        /// the values); an empty label keeps the field's own caption.
        /// </summary>
        private class LabelledProperty : PropertyDescriptor
        {
            private readonly ReportData mOwner;
            private readonly string mPath;
            private readonly PropertyDescriptor mProperty;
            private readonly IReportData mTextProvider;
            private string mLabel;

            public LabelledProperty(ReportData owner, string path, PropertyDescriptor property)
                : base(property)
            {
                mOwner = owner;
                mPath = path;
                mProperty = property;
                mTextProvider = owner.mTextProvider;
            }

            public override string DisplayName
            {
                get
                {
                    if (mLabel == null)
                    {
                        string label = mOwner.DoGetLabel(mPath);
                        mLabel = string.IsNullOrEmpty(label) ? mProperty.DisplayName : label;
                    }
                    return mLabel;
                }
            }
            public override Type ComponentType { get { return mProperty.ComponentType; } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return mTextProvider == null ? mProperty.PropertyType : typeof(string); } }

            public override object GetValue(object component)
            {
                object value = mProperty.GetValue(component);
                return mTextProvider == null ? value : mTextProvider.GetTextValue(Convert.ToString(value));
            }

            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { throw new NotSupportedException(); }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
