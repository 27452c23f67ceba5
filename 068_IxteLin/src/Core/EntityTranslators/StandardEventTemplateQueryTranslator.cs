/*
 * Turns a template search query into a filter expression. A non-empty Title adds a Contains
 * condition on StandardEventTemplate.Title, a null or empty title adds nothing, and the inner
 * conjunction is returned wrapped in a new Conjunction.
 */
using OblaVo.Bacchus.BusinessObjects.Audits;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class StandardEventTemplateQueryTranslator
    {
        public static Conjunction ContractToObject(StandardEventTemplateQuery query)
        {
            var expression = new Conjunction();

            if (!string.IsNullOrEmpty(query.Title)) {
                var condition = new SimpleCondition("StandardEventTemplate.Title", Operator.Contains, query.Title);
                expression.Add(condition);
            }            
            
            // Return non-null expression, regardless if any conditions generated
            return new Conjunction(expression);
        }
    }
}
