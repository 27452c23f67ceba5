using System;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// Compiles the GetHandler delegates that SecurityClient caches per type and property, so a
/// property is read without reflection on every call.
/// </summary>
public static class DynamicMethodCompiler
{
	/// <summary>
	/// Throws when propertyInfo is null (no such property); the callers fall back to their default.
	/// </summary>
	public static GetHandler CreateGetHandler(Type type, PropertyInfo propertyInfo)
	{
		ParameterExpression source = Expression.Parameter(typeof(object), "source");
		Expression property = Expression.Property(Expression.Convert(source, type), propertyInfo);
		return Expression.Lambda<GetHandler>(Expression.Convert(property, typeof(object)), source).Compile();
	}
}
