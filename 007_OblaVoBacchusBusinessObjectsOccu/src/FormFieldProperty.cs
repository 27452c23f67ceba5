/*
 * Holds one named property of a form field (field name, property name, value, read-only flag and
 * category) as an XML-serializable object that tracks its own edits. Every setter sets the dirty
 * flag, but only Value raises PropertyChanging before and PropertyChanged after its assignment, so
 * bound listeners are told about value edits and nothing else. IsDirty is not written to XML, and
 * because XmlSerializer restores the other properties through their setters, a freshly
 * deserialized instance reports dirty until IsDirty is reset.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class FormFieldProperty : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private string mFieldName;
        private string mPropertyName;
        private object mValue;
        private bool mReadOnly;
        private string mPropertyCategory;
        /// <summary>
        /// Every property setter sets this to true and nothing in this class clears it; callers
        /// reset it through IsDirty.
        /// </summary>
        private bool mIsDirty;

        /// <summary>
        /// Public field with no logic in this class; it is not marked XmlIgnore, so XmlSerializer
        /// writes it along with the elements.
        /// </summary>
        public bool IsNew;

        [XmlIgnore]
        public bool IsDirty
        {
            get { return mIsDirty; }
            set { mIsDirty = value; }
        }

        [XmlElement]
        public string FieldName
        {
            get { return mFieldName; }
            set
            {
                mFieldName = value;
                mIsDirty = true;
            }
        }

        [XmlElement]
        public string PropertyName
        {
            get { return mPropertyName; }
            set
            {
                mPropertyName = value;
                mIsDirty = true;
            }
        }

        [XmlElement]
        public object Value
        {
            get { return mValue; }
            set
            {
                // Changing is raised before the assignment so handlers can still read the old
                // value.
                OnPropertyChanging("Value");
                mValue = value;
                mIsDirty = true;
                OnPropertyChanged("Value");
            }
        }

        [XmlElement]
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set
            {
                mReadOnly = value;
                mIsDirty = true;
            }
        }

        [XmlElement]
        public string PropertyCategory
        {
            get { return mPropertyCategory; }
            set
            {
                mPropertyCategory = value;
                mIsDirty = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Raises only the PropertyChanging notification for Value; the value and the dirty flag
        /// stay as they are.
        /// </summary>
        public void ForcePropertyChanged()
        {
            OnPropertyChanging("Value");
        }

        /// <summary>
        /// Removes all subscribers from both events; with [Serializable] binary formatting,
        /// field-like event delegates are serialized with the object, and so are their targets.
        /// </summary>
        public void ClearEvents()
        {
            PropertyChanged = null;
            PropertyChanging = null;
        }
    }
}
