/*
 * Converts broken rules of two rule types into the contract BrokenRule. The Csla.Validation
 * overload copies the description and folds severity into two levels, throwing on any severity it
 * does not list. The CSLA.BrokenRules.Rule overload, which AuditTranslator uses, copies only the
 * description.
 */
using Csla.Validation;
using IxteLin.Contracts.Data;
using IxteLin.Core;
using System;
using System.Linq;
using BrokenRule = IxteLin.Contracts.Data.BrokenRule;

namespace IxteLin.Core.EntityTranslators
{
    class BrokenRulesTranslator
    {

        internal static BrokenRule ObjectToContract(Csla.Validation.BrokenRule from)
        {
            var to = new BrokenRule();

            to.Description = from.Description;
            switch (from.Severity)
            {
                case RuleSeverity.Error:
                    to.Severity = BrokenRuleSeverity.Error;
                    break;
                case RuleSeverity.Warning:
                case RuleSeverity.Information:
                    to.Severity = BrokenRuleSeverity.Warning;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return to;
        }

        /// <summary>
        /// Severity is never set here, so it keeps the contract's default value.
        /// </summary>
        public static BrokenRule ObjectToContract(CSLA.BrokenRules.Rule from)
        {
            return (new BrokenRule()
            {
                Description= from.Description
            });
         
        }
    }
}
