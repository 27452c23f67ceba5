using System;
using System.Linq.Expressions;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields
{
    /// <summary>
    /// Reads property names from, and builds, the accessor expressions of the mandatory-field
    /// definitions (p => p.SeverityID).
    /// </summary>
    public static class ExpressionHelper
    {
        /// <summary>
        /// The name of the property the expression reads (an int boxed to object comes wrapped in
        /// a conversion); null for a null expression.
        /// </summary>
        public static string PropertyName<T>(Expression<Func<T, object>> expression)
        {
            if (expression == null) return null;
            Expression body = expression.Body;
            if (body is UnaryExpression) body = ((UnaryExpression)body).Operand;
            return ((MemberExpression)body).Member.Name;
        }

        /// <summary>
        /// p => p.[propertyName] for a property of T whose type is TResult.
        /// </summary>
        public static Expression<Func<T, TResult>> ExpressionForProperty<T, TResult>(T instance, string propertyName)
        {
            ParameterExpression p = Expression.Parameter(typeof(T), "p");
            return Expression.Lambda<Func<T, TResult>>(Expression.Property(p, propertyName), p);
        }
    }
}
