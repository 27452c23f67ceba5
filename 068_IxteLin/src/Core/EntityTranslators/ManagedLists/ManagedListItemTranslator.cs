/*
 * Builds a create response from a managed list item by copying its identity and path fields and
 * converting its broken rules through BrokenRulesTranslator.
 */
using System.Collections.Generic;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public class ManagedListItemTranslator
    {
        internal CreateManagedListItemResponse ObjectToContract(ManagedListItemBase @from)
        {
            var response = new CreateManagedListItemResponse
            {
                ID = from.ID,
                Name = from.Name,
                FullPath = from.CalculatedPath,
                ParentID = from.ParentID
            };

            var brokenRules = new List<BrokenRule>();

            // With no rules collection the loop is skipped, and the response still gets an empty,
            // non-null BrokenRules array.
            if (from.BrokenRulesCollection != null)
            {
                foreach (CSLA.BrokenRules.Rule brokenRule in from.GetAllBrokenRules())
                {
                    brokenRules.Add(BrokenRulesTranslator.ObjectToContract(brokenRule));
                }
            }

            response.BrokenRules = brokenRules.ToArray();

            return response;
        }

    }
}
