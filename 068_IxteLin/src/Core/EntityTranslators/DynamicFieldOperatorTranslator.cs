/*
 * Maps each contract DynamicFieldOperator to the filter library's Operator of the same name,
 * except SQLDatabaseNull, which becomes Equal. Values with no case are reported through
 * Global.Throw with the Workflow_Exception fault code. SkipDefaultFilter is returned only if that
 * call returns.
 */
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.EntityTranslators
{
  public class DynamicFieldOperatorTranslator
  {
    /// <summary>
    /// The mapping goes by enum member, not by numeric value, so the two enums may number their
    /// members differently.
    /// </summary>
    public static Operator ContractToObject(DynamicFieldOperator op)
    {
      switch (op)
      {
        case DynamicFieldOperator.IsNull:
          return Operator.IsNull;
        case DynamicFieldOperator.GreaterThan:
          return Operator.GreaterThan;
        case DynamicFieldOperator.GreaterThanEqual:
          return Operator.GreaterThanEqual;
        case DynamicFieldOperator.Equal:
        // SQLDatabaseNull shares Equal's mapping. The filter receives a plain equality operator,
        // and nothing afterwards distinguishes the two.
        case DynamicFieldOperator.SQLDatabaseNull:
          return Operator.Equal;
        case DynamicFieldOperator.IsNotNull:
          return Operator.IsNotNull;
        case DynamicFieldOperator.LessThan:
          return Operator.LessThan;
        case DynamicFieldOperator.LessThanEqual:
          return Operator.LessThanEqual;
        case DynamicFieldOperator.ListContains:
          return Operator.ListContains;
        case DynamicFieldOperator.StringIsEmpty:
          return Operator.StringIsEmpty;
        case DynamicFieldOperator.StringIsNotEmpty:
          return Operator.StringIsNotEmpty;
        case DynamicFieldOperator.StringIsNotNull:
          return Operator.StringIsNotNull;
        case DynamicFieldOperator.StringIsNull:
          return Operator.StringIsNull;
        case DynamicFieldOperator.StringMatchesExactly:
          return Operator.StringMatchesExactly;
        case DynamicFieldOperator.StringMatchesNot:
          return Operator.StringMatchesNot;
        case DynamicFieldOperator.StringMatchesNotWithWildcards:
          return Operator.StringMatchesNotWithWildcards;
        case DynamicFieldOperator.StringMatchesWithWildcards:
          return Operator.StringMatchesWithWildcards;
        case DynamicFieldOperator.StringNotContains:
          return Operator.StringNotContains;
        case DynamicFieldOperator.StringContains:
          return Operator.StringContains;
        case DynamicFieldOperator.StringNotEndsWith:
          return Operator.StringNotEndsWith;
        case DynamicFieldOperator.StringEndsWith:
          return Operator.StringEndsWith;
        case DynamicFieldOperator.StringNotEquals:
          return Operator.StringNotEquals;
        // A contract member added without a case here lands in this branch at runtime rather than
        // failing to compile.
        default:
          Global.Throw("Invalid DynamicFieldOperator", ServiceFaultCode.Workflow_Exception);
          return Operator.SkipDefaultFilter;
      }
    }
  }
}
