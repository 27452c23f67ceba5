// Stands in for CSLA .NET's Csla.Utilities and Csla.CallType, written from the calls this product makes.
using System;
using System.Reflection;

namespace Csla
{
    public enum CallType
    {
        Get
    }

    public static class Utilities
    {
        /// <summary>
        /// Reads the named property of the target (the most derived declaration, non-public too).
        /// </summary>
        public static object CallByName(object target, string methodName, CallType callType, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property.GetValue(target, args.Length == 0 ? null : args);
            }
            throw new MissingMemberException(target.GetType().FullName, methodName);
        }
    }
}
