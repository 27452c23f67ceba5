/*
 * A bindable, XML-rooted list of form field properties with lookups by field name, property name
 * or both, plus a combined dirty check. Each lookup scans in list order and returns the first
 * match or null, using ordinal string equality, so matching is case-sensitive.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    [XmlRoot("PropertyList")]
    public class FormFieldPropertyList : BindingList<FormFieldProperty>
    {
        /// <summary>
        /// Returns a new list holding the same property objects, not copies, so edits made through
        /// the result change this list's items; an unmatched name gives an empty list.
        /// </summary>
        public FormFieldPropertyList GetPropertiesForElement(string elementName)
        {
            FormFieldPropertyList retVal = new FormFieldPropertyList();
            foreach (FormFieldProperty p in this)
            {
                if (p.FieldName == elementName)
                {
                    retVal.Add(p);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Ignores FieldName, so when two fields share a property name the one earlier in the list
        /// wins.
        /// </summary>
        public FormFieldProperty PropertyByName(string propertyName)
        {
            foreach (FormFieldProperty p in this)
            {
                if (p.PropertyName == propertyName)
                {
                    return p;
                }
            }
            return null;
        }

        public FormFieldProperty PropertyByFieldAndPropertyName(string elementName, string propertyName)
        {
            foreach (FormFieldProperty p in this)
            {
                if (p.PropertyName == propertyName && p.FieldName == elementName)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// True as soon as any item is dirty; an empty list reports false.
        /// </summary>
        public bool IsDirty
        {
            get 
            {
                foreach (FormFieldProperty p in this)
                {
                    if (p.IsDirty)
                        return true; 
                }
                return false; 
            }
        }
    }
}
