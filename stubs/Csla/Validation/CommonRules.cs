// Stands in for CSLA .NET's Csla.Validation.CommonRules, written from the calls this product makes.
using System;

namespace Csla.Validation
{
    /// <summary>
    /// Rule methods for common checks; each reads the property named in the rule arguments.
    /// </summary>
    public static class CommonRules
    {
        private static object Value(object target, RuleArgs e)
        {
            return Utilities.CallByName(target, e.PropertyName, CallType.Get);
        }

        /// <summary>
        /// Broken when the string property is null or empty.
        /// </summary>
        public static bool StringRequired(object target, RuleArgs e)
        {
            if (string.IsNullOrEmpty((string)Value(target, e)))
            {
                e.Description = string.Format("{0} required", RuleArgs.GetPropertyName(e));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Broken when the string property is longer than MaxLength.
        /// </summary>
        public static bool StringMaxLength(object target, RuleArgs e)
        {
            int max = (int)((DecoratedRuleArgs)e)["MaxLength"];
            string value = (string)Value(target, e);
            if (!string.IsNullOrEmpty(value) && value.Length > max)
            {
                e.Description = string.Format("{0} can not exceed {1} characters", RuleArgs.GetPropertyName(e), max);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Broken when the string property is shorter than MinLength.
        /// </summary>
        public static bool StringMinLength(object target, RuleArgs e)
        {
            int min = (int)((DecoratedRuleArgs)e)["MinLength"];
            string value = (string)Value(target, e) ?? string.Empty;
            if (value.Length < min)
            {
                e.Description = string.Format("{0} must be at least {1} characters", RuleArgs.GetPropertyName(e), min);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Broken when the int property is less than MinValue.
        /// </summary>
        public static bool IntegerMinValue(object target, RuleArgs e)
        {
            int min = (int)((DecoratedRuleArgs)e)["MinValue"];
            if ((int)Value(target, e) < min)
            {
                e.Description = string.Format("{0} can not be less than {1}", RuleArgs.GetPropertyName(e), min);
                return false;
            }
            return true;
        }

        [Serializable]
        public class MaxLengthRuleArgs : DecoratedRuleArgs
        {
            public MaxLengthRuleArgs(string propertyName, int maxLength)
                : base(propertyName)
            {
                this["MaxLength"] = maxLength;
            }

            public MaxLengthRuleArgs(string propertyName, string friendlyName, int maxLength)
                : base(propertyName, friendlyName)
            {
                this["MaxLength"] = maxLength;
            }
        }

        [Serializable]
        public class MinLengthRuleArgs : DecoratedRuleArgs
        {
            public MinLengthRuleArgs(string propertyName, int minLength)
                : base(propertyName)
            {
                this["MinLength"] = minLength;
            }
        }

        [Serializable]
        public class MinValueRuleArgs<T> : DecoratedRuleArgs
        {
            public MinValueRuleArgs(string propertyName, T minValue)
                : base(propertyName)
            {
                this["MinValue"] = minValue;
            }
        }
    }
}
