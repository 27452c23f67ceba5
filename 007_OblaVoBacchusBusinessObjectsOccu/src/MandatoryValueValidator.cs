/*
 * Rule that fails when a field has no value, with the meaning of "no value" chosen per field
 * subclass.
 */
using System;

using Csla;
using Csla.Validation;

using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable]
    public class MandatoryValueValidator : Validator, IValidator
    {
        public bool ValidateMandatoryValue(object target, RuleArgs e)
        {
            BaseDataField theField = target as BaseDataField;
            string typeName = theField.GetType().Name;
            // Dispatches on the exact runtime class name, so any other class, subclasses included,
            // passes.
            switch (typeName)
            {
                case "StringDataField":
                    StringDataField sf = theField as StringDataField;
                    // Passes only for a non-null value whose text is non-empty or whose field is
                    // confidential.
                    if (sf.Value != null && (sf.Value.ToString() != string.Empty || sf.IsConfidential))
                        return true;
                    e.Description = PropertyFriendlyName + " : A value must be specified";
                    return false;

                case "NumericDataField":
                    NumericDataField nf = theField as NumericDataField;
                    if (nf.Value == null)
                    {
                        e.Description = PropertyFriendlyName + " : A value must be specified";
                        return false;
                    }
                    return true;

                case "DateTimeDataField":
                    DateTimeDataField d = theField as DateTimeDataField;
                    // Only a SmartDate fails, which the date field stores for empty or non-date
                    // text; a parsed DateTime or null passes.
                    if (!(d.Value is SmartDate)) return true;
                    e.Description = PropertyFriendlyName + " : A value must be specified";
                    return false;

                case "ReferenceListDataField":
                    ReferenceListDataField rf = theField as ReferenceListDataField;
                    // && binds tighter than ||, so null always fails, while "" or "-1" fails only
                    // when the field is not confidential.
                    if (rf.Value == null ||
                        (rf.Value.ToString() == string.Empty || rf.Value.ToString() == "-1") && !rf.IsConfidential)
                    {
                        e.Description = PropertyFriendlyName + " : A value must be specified";
                        return false;
                    }
                    return true;

                default:
                    return true;
            }
        }

        /// <summary>
        /// BaseDataField.ApplyValidators registers the returned handler as an instance rule on
        /// "Value".
        /// </summary>
        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidateMandatoryValue;
        }
    }
}
