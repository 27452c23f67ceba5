using System;
using System.Reflection;

namespace OblaVo
{
	/// <summary>
	/// Reaches non-public members of an object, declared on its own class or on a base class.
	/// A member that is not found throws, so a renamed member fails at its first use.
	/// </summary>
	public static class ReflectionHelper
	{
		private const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static T GetPrivateFieldValue<T>(object target, string fieldName)
		{
			return (T)FindField(target, fieldName).GetValue(target);
		}

		public static void SetPrivateFieldValue(object target, string fieldName, object value)
		{
			FindField(target, fieldName).SetValue(target, value);
		}

		public static T GetPrivatePropertyValue<T>(object target, string propertyName)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo property = t.GetProperty(propertyName, DeclaredInstance);
				if (property != null)
					return (T)property.GetValue(target, null);
			}
			throw new MissingMemberException(target.GetType().FullName, propertyName);
		}

		/// <summary>
		/// The instance method of that name whose parameters take the given arguments.
		/// </summary>
		public static MethodInfo GetMethodInfo(object target, string methodName, object[] args)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(DeclaredInstance))
				{
					if (method.Name == methodName && Accepts(method.GetParameters(), args))
						return method;
				}
			}
			throw new MissingMethodException(target.GetType().FullName, methodName);
		}

		private static FieldInfo FindField(object target, string fieldName)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(fieldName, DeclaredInstance);
				if (field != null)
					return field;
			}
			throw new MissingFieldException(target.GetType().FullName, fieldName);
		}

		private static bool Accepts(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return false;
			for (int i = 0; i < args.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
					return false;
			}
			return true;
		}
	}
}
