using System;
using System.Collections;
using System.Reflection;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  public partial class LookupListFactory
  {
    /// <summary>
    /// Gets a lookup list for the given list type, filtered by a condition.
    /// </summary>
    /// <param name="type">The item type/list type to be fetched.</param>
    /// <param name="condition">The filter, or null for the whole list.</param>
    /// <returns>Returns the lookup list corresponding to the registered type name passed in, or null if the type wasn't found.</returns>
    public IList GetLookupList(string type, Condition condition)
    {
      LookupListDescriptor listDescriptor = this.LookupListHash[type] as LookupListDescriptor;

      if (listDescriptor != null)
      {
        // By convention this calls "Get" + type name, with no parameters or with the Condition.
        string methodName = string.Format("Get{0}", listDescriptor.ListType.Name);
        Type[] types = (condition == null) ? new Type[] { } : new Type[] { typeof(Condition) };
        MethodInfo method = listDescriptor.ListType.GetMethod(methodName, types);
        if (method != null)
        {
          return (method.Invoke(null, (condition == null) ? null : new object[] { condition }) as IList);
        }
      }

      return (null);
    }
  }
}
