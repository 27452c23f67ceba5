/*
 * Custom criteria function named CustomSql whose SQL is its first formatted operand wrapped in
 * parentheses, so the operand text reaches the query verbatim. For expression trees it maps to the
 * static CustomSql method, which returns -1 in memory.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Xpo;

namespace OblaVo.Filters.Conditions
{
   public class CustomSqlFunction : DynamicFieldFunction, ICustomFunctionOperatorQueryable, ICustomFunctionOperatorConvertibleToExpression
   {
      private static readonly CustomSqlFunction instance = new CustomSqlFunction();
	  public override string Name { get { return "CustomSql"; } }

      public override Type ResultType(params Type[] operands)
      {
         return typeof(string);
      }

      public override string Format(Type providerType, params string[] operands)
      {
         return String.Format("({0})", operands[0]);
      }

      public MethodInfo GetMethodInfo()
      {
         // Looks the method up by Name, so Name and the static method's name must stay identical
         // or Convert fails.
         return typeof(CustomSqlFunction).GetMethod(Name);
      }

      public Expression Convert(ICriteriaToExpressionConverter converter, params Expression[] operands)
      {
         return Expression.Call(instance.GetMethodInfo(), operands);
      }

      public static object CustomSql(object valueParameter)
      {
         return -1;
      }
   }
}
