using System;
using Csla;
using Csla.Validation;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
    /// <summary>
    /// Class which constructs commonly used Validation.RuleMethod instances
    /// </summary>
    public static class CommonRuleFactory
    {
        /// <summary>
        /// Produces a rule method that will always fail, can be used to implement error rules
        /// </summary>
        /// <param name="propertyName">The property name whose value will be used to produce the error message</param>
        /// <param name="errorMessage">The error message to be displayed</param>
        /// <remarks>The error message will contain the {0} format item whose value corresponds to the display value of the target property</remarks>
        public static RuleMethod GetAssertErrorRule(string propertyName, string errorMessage)
        {
            var args = new DecoratedRuleArgs(propertyName);
            args["ErrorText"] = errorMessage;
            return new RuleMethod(AssertErrorRule, args);
        }


        /// <summary>
        /// Treats -1 as "no reference chosen". The property must be readable as an int, otherwise
        /// the cast throws.
        /// </summary>
        public static bool ForeignKeyRequired(object target, RuleArgs e)
        {
            var val = (int)Csla.Utilities.CallByName(target, e.PropertyName, CallType.Get);
            if (val == -1)
            {
                // The message is built from the rule's friendly property name, or its property
                // name when no friendly name is given.
                e.Description = string.Format(Strings.ValueRequiredRule, RuleArgs.GetPropertyName(e));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always fails, taking the description from the ErrorText argument when present
        /// </summary>
        private static bool AssertErrorRule(object target, RuleArgs e)
        {
            // When the args are not DecoratedRuleArgs, the rule still fails but its description is
            // left unchanged.
            var decoratedRuleArgs = e as DecoratedRuleArgs;
            if (decoratedRuleArgs != null)
            {
                
                // A stored ErrorText with the {0} format item gets the value of the target property
                // in its place. Text the property cannot fill (a name that is no property, such as
                // ObjectConcurrency, or more format items than one) is used as given.
                var errorText = decoratedRuleArgs["ErrorText"].ToString();
                try
                {
                    if (errorText.Contains("{0}"))
                        errorText = string.Format(errorText, Csla.Utilities.CallByName(target, e.PropertyName, CallType.Get));
                }
                catch (Exception)
                {
                }
                e.Description = errorText;
            }

            // The rule always returns false, so it marks a broken rule on every check; severity
            // alone decides whether that counts as an error or a warning.
            return false;
        }

        /// <summary>
        /// Produces a warning rule method that will always fail, can be used to implement warning rules
        /// </summary>
        /// <param name="propertyName">The property name whose value will be used to produce the error message</param>
        /// <param name="errorMessage">The error message to be displayed</param>
        public static RuleMethod AssertWarning(string propertyName, string errorMessage)
        {
            var args = new DecoratedRuleArgs(propertyName);
            // This differs from GetAssertErrorRule only in severity, and both share the same rule
            // method.
            args.Severity = RuleSeverity.Warning;
            args["ErrorText"] = errorMessage;
            return new RuleMethod(AssertErrorRule, args);
        }
    }
}
