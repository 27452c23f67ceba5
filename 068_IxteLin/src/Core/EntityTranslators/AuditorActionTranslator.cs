/*
 * Converts auditor actions between business object and contract in both directions over the same
 * three fields: reference, action text and checked flag.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Audits;

namespace IxteLin.Core.EntityTranslators
{
    public class AuditorActionTranslator
    {
        internal static Contracts.Data.AuditorAction ObjectToContract(AuditChecklistQuestionAuditorAction boAuditorAction)
        {
            return new Contracts.Data.AuditorAction
            {
                Reference = boAuditorAction.Reference,
                Action = boAuditorAction.Action,
                IsChecked = boAuditorAction.IsChecked
            };
        }

        /// <summary>
        /// Overwrites the three fields of the given object in place; the ref variable is never
        /// reassigned, so the caller keeps the same instance.
        /// </summary>
        internal static void UpdateObjectFromContract(ref AuditChecklistQuestionAuditorAction to, Contracts.Data.AuditorAction from)
        {
            to.Reference = from.Reference;
            to.Action = from.Action;
            to.IsChecked = from.IsChecked;
        }
    }
}
