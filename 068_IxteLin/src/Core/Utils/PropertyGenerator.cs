/*
 * Reads the public properties of an object through reflection. PrintProperties keeps them in the
 * order returned, and PrintAssignments sorts them by name. GetSimpleName maps four framework type
 * names to their C# keywords.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxteLin.Core.Utils
{
    public static class PropertyGenerator
    {
        public static void PrintProperties(Object o)
        {
            PropertyInfo[] properties = o.GetType().GetProperties();

            foreach (PropertyInfo prop in properties)
            {
               
            }
        }

        private static string GetSimpleName(Type t)
        {
            switch (t.ToString())
            {
                case "System.DateTime":
                    return "DateTime";
                case "System.Boolean":
                    return "bool";
                case "System.String":
                    return "string";
                case "System.Int32":
                    return "int";
                // Any other type comes back as its full Type.ToString() text, such as
                // System.Int64.
                default:
                    return t.ToString();
            }
        }

        public static void PrintAssignments(Object o)
        {
            List<PropertyInfo> list = new List<PropertyInfo>(o.GetType().GetProperties());
            // Orders the properties by a culture-aware comparison of their names.
            list.Sort(delegate (PropertyInfo p1, PropertyInfo p2) { return p1.Name.CompareTo(p2.Name); });
            foreach (PropertyInfo prop in list)
            {
            }
        }
    }
}
