/*
 * Numeric rules for data fields, each giving its check to CSLA as a rule handler through
 * GetRuleMethod. A factory maps a rule name to a new validator. Minimum and maximum limits come
 * from the validator's Parameter, parsed as an int. Every rule passes a null value, leaving
 * missing values to the mandatory rule.
 */
using System;
using System.Globalization;

using Csla;
using Csla.Validation;

using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region NumericMinValueValidator

    [Serializable]
    public class NumericMinValueValidator : Validator, IValidator
    {
        public bool ValidateMinValue(object target, RuleArgs e)
        {
            BaseDataField theField = target as BaseDataField;
            // Parameter must be integer text; int.Parse throws on anything else, such as "1.5".
            int minValue = int.Parse(Parameter.ToString());

            if (theField.Value == null || theField.Value.ToString() == string.Empty)
            {
                // if the value is null then there is nothing to compare 
                // so return true. Check the mandatory attribute will cause the
                // rule to fail if there is a mandatory field with a null value
                return true;
            }

            // Parses the value's text with the current culture; a decimal from NumericDataField is
            // written and read back in that same culture.
            decimal value = decimal.Parse(theField.Value.ToString());
            // For example, a Parameter of "10" fails a value of 7.5 with "Value can't be less than
            // 10"; exactly 10 passes.
            if (value < minValue)
            {
                e.Description = PropertyFriendlyName + " : Value can't be less than " + minValue;
                return false;
            }
            return true;
        }

        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidateMinValue;
        }
    }

    #endregion

    #region NumericMaxValueValidator

    [Serializable]
    public class NumericMaxValueValidator : Validator, IValidator
    {
        public bool ValidateMaxValue(object target, RuleArgs e)
        {
            // As in the minimum rule, the limit is parsed as an int.
            int maxValue = int.Parse(Parameter.ToString());
            BaseDataField theField = target as BaseDataField;

            if (theField.Value == null || theField.Value.ToString() == string.Empty)
            {
                // if the value is nothing then there is nothing to compare 
                // so return true. Check the mandatory attribute will cause the
                // rule to fail if there is a mandatory field with no value
                return true;
            }

            decimal value = decimal.Parse(theField.Value.ToString());
            // For example, a Parameter of "100" fails 100.5 and passes 100.
            if (value > maxValue)
            {
                e.Description = PropertyFriendlyName + " : Value can't be greater than " + maxValue;
                return false;
            }
            return true;
        }

        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidateMaxValue;
        }
    }

    #endregion

    #region NumericPositiveValueValidator

    [Serializable]
    public class NumericPositiveValueValidator : Validator, IValidator
    {
        public bool ValidatePositiveValue(object target, RuleArgs e)
        {
            BaseDataField theField = target as BaseDataField;
            // Only null is skipped here; the min and max rules also skip empty text.
            if (theField.Value == null) return true;
            decimal value = decimal.Parse(theField.Value.ToString());
            // Zero passes, since only values below zero fail.
            if (value < 0)
            {
                e.Description = PropertyFriendlyName + " : Value must be positive";
                return false;
            }
            return true;
        }

        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidatePositiveValue;
        }
    }

    #endregion

    #region NumericNegativeValueValidator

    [Serializable]
    public class NumericNegativeValueValidator : Validator, IValidator
    {
        public bool ValidateNegativeValue(object target, RuleArgs e)
        {
            BaseDataField theField = target as BaseDataField;

            if (theField.Value == null) return true;

            decimal value = decimal.Parse(theField.Value.ToString());
            // Zero passes here too, so a field with both sign rules still accepts 0.
            if (value > 0)
            {
                e.Description = PropertyFriendlyName + " : Value must be negative";
                return false;
            }
            return true;
        }

        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidateNegativeValue;
        }
    }

    #endregion

    #region NumericIntegerValueValidator
    
    /// <summary>
    /// Rule that checks the value's text for a period or the current culture's decimal separator.
    /// For example, "3.0" fails and "3" passes.
    /// </summary>
    [Serializable]
    public class NumericIntegerValueValidator : Validator, IValidator
    {
        public bool ValidateIntegerValue(object target, RuleArgs e)
        {
            BaseDataField theField = target as BaseDataField;
            
           if (theField.Value == null) return true;
            
           // A decimal keeps its trailing zeros when parsed, so a NumericDataField given "3.0"
           // still shows the separator and fails.
           if (theField.Value.ToString().Contains(".") || theField.Value.ToString().Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)) // this is not integer value 
        
            {
                e.Description = PropertyFriendlyName + " : Value must be integer";
                return false;
            }
            return true;
        }

        public RuleHandler<BaseDataField, RuleArgs> GetRuleMethod()
        {
            return ValidateIntegerValue;
        }
    }

    #endregion
   

    public class NumericValidatorFactory
    {
        /// <summary>
        /// Rule names match exactly; an unknown name returns null, and "Mandatory" is handed to
        /// UniversalValidatorFactory.
        /// </summary>
        public static Validator GetValidator(string type)
        {
            switch (type)
            {
                case "MaxValue":
                    return GetDecimalMaxValueValidator();
                case "MinValue":
                    return GetDecimalMinValueValidator();
                case "PositiveValue":
                    return GetPositiveValueValidator();
                case "NegativeValue":
                    return GetNegativeValueValidator();
                case "IntegerValue":
                    return GetIntegerValueValidator();
                case "Mandatory":
                    return UniversalValidatorFactory.GetMandatoryValueValidator();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each getter returns a new instance on every call.
        /// </summary>
        public static NumericPositiveValueValidator GetPositiveValueValidator()
        {
            NumericPositiveValueValidator validator = new NumericPositiveValueValidator();
            return validator;
        }
        
        public static NumericNegativeValueValidator GetNegativeValueValidator()
        {
            NumericNegativeValueValidator validator = new NumericNegativeValueValidator();
            return validator;
        }

        public static NumericMaxValueValidator GetDecimalMaxValueValidator()
        {
            NumericMaxValueValidator validator = new NumericMaxValueValidator();
            return validator;
        }

        public static NumericMinValueValidator GetDecimalMinValueValidator()
        {
            NumericMinValueValidator validator = new NumericMinValueValidator();
            return validator;
        }

        public static NumericIntegerValueValidator GetIntegerValueValidator()
        {
            NumericIntegerValueValidator validator = new NumericIntegerValueValidator();
            return validator;
        }
    }
}
