/*
 * Copies a non-generic ICollection into a List sized to its Count. In the generic overload, an
 * item that is not a T throws InvalidCastException while the list is filled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
    internal class ListHelper
    {
        public static List<object> FromCollection(ICollection collection)
        {
            List<object> list = new List<object>(collection.Count);

            list.AddRange(collection.Cast<object>());

            return list;
        }
        public static List<T> FromCollection<T>(ICollection collection)
        {
            List<T> list = new List<T>(collection.Count);

            list.AddRange(collection.Cast<T>());

            return list;
        }
    }
}
