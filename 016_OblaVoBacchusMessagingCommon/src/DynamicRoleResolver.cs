using System;
using System.Collections;
using System.Reflection;

namespace OblaVo.Bacchus.Messaging.Common
{
	/// <summary>
	/// Reads the persons of a dynamic role from a business object. ObjectPath starts with the type
	/// name of the object, then names properties; "[T]" steps into the items of type T of a
	/// collection. Properties names the person-ID property (several separated by commas) read at
	/// the end of the path. For "Route.Targets.[RouteTarget]" and "PersonID", a Route gives the
	/// PersonID of each of its RouteTargets.
	/// </summary>
	public class DynamicRoleResolver
	{
		public DynamicRoleResolver()
		{
		}

		/// <summary>
		/// Returns the person IDs (ints) found; unset IDs (-1, 0) are left out. An object of another
		/// type than the path's root gives none; a list of objects is resolved item by item.
		/// </summary>
		public ArrayList Resolve(DynamicRecipient recipient, object businessObject)
		{
			if (recipient == null) throw new ArgumentNullException("recipient");
			ArrayList personIDs = new ArrayList();
			string[] path = recipient.ObjectPath.Split('.');

			if (businessObject == null)
				return personIDs;
			if (businessObject.GetType().Name == path[0])
				Collect(businessObject, path, 1, recipient.Properties.Split(','), personIDs);
			else if (businessObject is IEnumerable)
			{
				foreach (object item in (IEnumerable)businessObject)
					personIDs.AddRange(Resolve(recipient, item));
			}
			return personIDs;
		}

		private void Collect(object target, string[] path, int index, string[] properties, ArrayList personIDs)
		{
			if (target == null)
				return;
			if (index == path.Length)
			{
				foreach (string property in properties)
				{
					object value = GetPropertyValue(target, property.Trim());
					if (value != null && Convert.ToInt32(value) > 0)
						personIDs.Add(Convert.ToInt32(value));
				}
			}
			else if (path[index].StartsWith("["))
			{
				string typeName = path[index].Trim('[', ']');
				foreach (object item in (IEnumerable)target)
				{
					if (item != null && item.GetType().Name == typeName)
						Collect(item, path, index + 1, properties, personIDs);
				}
			}
			else
				Collect(GetPropertyValue(target, path[index]), path, index + 1, properties, personIDs);
		}

		private static object GetPropertyValue(object target, string propertyName)
		{
			PropertyInfo property = target.GetType().GetProperty(propertyName);
			if (property == null)
				throw new MissingMemberException(target.GetType().Name, propertyName);
			return property.GetValue(target, null);
		}
	}
}
