/*
 * Holds one named, typed occurrence field and its value for the CSLA-based business layer, and
 * typed subclasses override Value to convert input. Every access through Value passes a
 * confidential flag, which hides the value on read and drops writes. The field writes itself as an
 * XML fragment that DataFieldList joins and parses back. Validators given from outside are
 * attached as instance rules on "Value", but only once the field is marked initialized. Broken
 * rules are re-wrapped with the field name so an owning object can collect them.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using Csla;
using Csla.Core;
using Csla.Validation;
using Csla.Data;

using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using Garnoro.BusinessObjects.OccurrencesCommon;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public abstract class BaseDataField : BacchusBusinessBase<BaseDataField>, IDataField
    {
        /// <summary>
        /// Field name; it is also the CSLA identity (GetIdValue) and the XML element name.
        /// </summary>
        protected string mName;

        protected string mDataType;

        /// <summary>
        /// Raw stored value; each subclass decides its runtime type, such as decimal or DateTime.
        /// </summary>
        protected Object mValue;

        /// <summary>
        /// Gates ApplyValidators: no rule is attached until this is true, as DataFieldFactory sets
        /// it.
        /// </summary>
        protected bool mIsInitialised = false;

        public string PropertyFriendlyName { get; set; }

        //this value stores only information used to display records
        protected object mFriendlyValue;

        //this information is used to hide fields 
        protected bool mIsConfidential = false;

        protected BaseDataField()
        {
        }

        public virtual object FriendlyValue
        {
            get
            {
                // can't return value if Confidential
                if (mIsConfidential)
                    return null;
                else return mValue;
            }
            set { mFriendlyValue = value; } // just assign the value
        }

        #region Properié

        public string Name
        {
            get
            {
                return mName;
            }

            set
            {
                mName = value;
            }
        }

        public string DataType
        {
            get
            {
                return mDataType;
            }
            set
            {
                mDataType = value;
            }
        }

        /// <summary>
        /// When confidential, the getter returns null and the setter ignores input, so the field
        /// neither shows nor accepts a value through this property.
        /// </summary>
        public virtual object Value
        {
            get
            {
                // can't return value if Confidential
                if (!mIsConfidential)

                    return mValue;
                else return null;
            }

            set
            {
                // can't set value if Confidential
                if (mIsConfidential)
                    return;
                else
                {
                    mValue = value;
                    // CSLA change handling marks the object dirty and reruns the rules that
                    // ApplyValidators attached to "Value".
                    PropertyHasChanged("Value");
                }
            }
        }

        public bool IsInitialized
        {
            get
            {
                CanReadProperty("IsInitialized");
                return mIsInitialised;
            }

            set
            {
                CanWriteProperty("IsInitialized");

                // Only a real change marks the object dirty and raises the notification.
                if (mIsInitialised != value)
                {
                    mIsInitialised = value;
                    PropertyHasChanged("IsInitialized");
                }
            }
        }

        #endregion

        /// <summary>
        /// Lets code in this assembly, such as DataFieldFactory, run the protected AfterFetch hook
        /// once it has filled a new field.
        /// </summary>
        internal void CallAfterFetch()
        {
            AfterFetch();
        }

        /// <summary>
        /// Writes an element named after the trimmed field name, in the OccurrenceFields namespace,
        /// with DataType, Value and Archived children; DataFieldList.FromXml reads this shape back.
        /// </summary>
        public virtual string GetXml()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Fragment conformance lets the output of several fields be joined without a single
            // root element.
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            string schema = "http://www.oblavo.com/Bacchus/OccurrenceFields";

            StringBuilder xml = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(xml, settings);
            writer.WriteStartElement(mName.Trim(), schema);
            // Declares the xsi prefix on the field element so the nil attribute below can use it.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");

            writer.WriteElementString("DataType", mDataType);
            //If the value is null then just record it as nil...            
            writer.WriteStartElement("Value");
            // A null value becomes an empty Value element marked xsi:nil, which FromXml reads back
            // as empty text, not null.
            if (mValue == null)
            {
                writer.WriteAttributeString("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
            }
            else
            {
                writer.WriteValue(StringValue);
            }

            writer.WriteEndElement(); // </Value>
            writer.WriteElementString("Archived", "false");
            writer.WriteEndElement(); //DataField        
            writer.Flush();
            writer.Close();

            return xml.ToString();
        }

        /// <summary>
        /// Text for the XML Value element; the base version calls ToString, so GetXml reaches it
        /// only for non-null values.
        /// </summary>
        public virtual string StringValue
        {
            get { return mValue.ToString(); }
        }

        /// <summary>
        /// When the field is not initialized, nothing is attached; otherwise each validator's rule
        /// method becomes an instance rule on "Value".
        /// </summary>
        public void ApplyValidators(ValidatorList list)
        {
            // applies the validation rules defined in the validator list
            // based on the passed parameter

            // only apply validators if the field is initialised 
            if (mIsInitialised)
            {
                foreach (IValidator validator in list)
                    ValidationRules.AddInstanceRule<BaseDataField>(validator.GetRuleMethod(), "Value");
            }
        }

        #region AbstractBACCHUSBUSINESSBASE members

        protected override bool AlwaysCopyFrom(BaseDataField dbObj)
        {
            return true;
        }

        /// <summary>
        /// mValue is read from the source's field, not its Value property, so a confidential
        /// source's value is copied rather than replaced by null.
        /// </summary>
        protected override void CopyValuesFrom(BaseDataField dbObj)
        {
            mName = dbObj.Name;
            mFriendlyValue = dbObj.FriendlyValue;
            mDataType = dbObj.DataType;
            mValue = dbObj.mValue;
            mIsInitialised = dbObj.IsInitialized;
            mIsConfidential = dbObj.IsConfidential;
        }

        protected override void ReFetch() { }

        /// <summary>
        /// CSLA uses this identity value, so fields are told apart by name.
        /// </summary>
        protected override object GetIdValue()
        {
            return mName;
        }

        #endregion

        /// <summary>
        /// A plain flag: setting it raises no change notification and does not mark the object
        /// dirty.
        /// </summary>
        public bool IsConfidential
        {
            get { return mIsConfidential; }
            set { mIsConfidential = value; }
        }

        /// <summary>
        /// Each broken rule of this field is wrapped with the field name and added to the caller's
        /// collection, so an owner can tell which field failed.
        /// </summary>
        public override void GetMyBrokenRules(BrokenRulesCollection rulesCollection)
        {
            foreach (Csla.Validation.BrokenRule brule in BrokenRulesCollection)
            {
                DataFieldBrokenRule newBrokenRule = new DataFieldBrokenRule(brule, Name);
                rulesCollection.Add(newBrokenRule);
            }
        }
    }
}
