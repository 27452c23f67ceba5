/*
 * Passes each dynamic field condition's operator through
 * DynamicFieldOperatorTranslator.ContractToObject and discards the result, so any effect comes
 * from that call; a null array throws on enumeration.
 */
using IxteLin.Contracts.Data;
using OblaVo.Utilities;
using Velnozo.SQL.Bacchus;
using IxteLin.Core.EntityTranslators;

namespace IxteLin.Core.Utils
{
    public class OccurrenceQueryValidator
    {

        internal static void Validate(IxteLin.Contracts.Data.DynamicFieldCondition[] conditions)
        {
            foreach (IxteLin.Contracts.Data.DynamicFieldCondition condition in conditions)
            {
                DynamicFieldOperatorTranslator.ContractToObject(condition.Operator);
                BacchusMetadata metadata = new BacchusMetadata();
            }
        }
    }
}
