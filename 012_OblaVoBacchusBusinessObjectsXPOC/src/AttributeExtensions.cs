/*
 * Reads one value from the first attribute of type TAttribute on a type, inherited attributes
 * included. If the type has no such attribute, it returns default(TValue).
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;
	using System.Linq;

	public static class AttributeExtensions
	{
		public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> valueSelector)
						where TAttribute : Attribute
		{
			var att = type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute;
			
			return att == null
				? default(TValue)
				: valueSelector(att);
		}
	}
}
