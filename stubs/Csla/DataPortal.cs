// Stands in for CSLA .NET's Csla.DataPortal (run locally, in process), written from the calls this product makes.
using System;
using System.Reflection;
using Csla.Server;

namespace Csla
{
    /// <summary>
    /// Runs the data access of business objects in this process. Create and Fetch make an object of
    /// the type the criteria names (CriteriaBase.ObjectType, the class a nested criteria class sits in,
    /// or T) and call its DataPortal_Create/DataPortal_Fetch with the criteria; Update calls the
    /// object's DataPortal_Update (DataPortal_Execute for a command); Execute calls DataPortal_Execute.
    /// The methods are found by name, non-public ones too, taking the overload whose parameter fits
    /// the criteria best. DataPortal_OnDataPortalInvoke and ...InvokeComplete run around the call.
    /// A failure is given to the object's DataPortal_OnDataPortalException and the exception it
    /// returns is thrown inside a DataPortalException that also carries the business object.
    /// </summary>
    public static class DataPortal
    {
        public static object Create(object criteria)
        {
            return Run(CreateInstance(ObjectType(criteria, null)), "DataPortal_Create", criteria, true);
        }

        public static object Fetch(object criteria)
        {
            return Run(CreateInstance(ObjectType(criteria, null)), "DataPortal_Fetch", criteria, true);
        }

        public static T Fetch<T>(object criteria)
        {
            return (T)Run(CreateInstance(ObjectType(criteria, typeof(T))), "DataPortal_Fetch", criteria, true);
        }

        public static object Update(object obj)
        {
            return Run(obj, obj is CommandBase ? "DataPortal_Execute" : "DataPortal_Update", null, false);
        }

        public static CommandBase Execute(CommandBase command)
        {
            return (CommandBase)Run(command, "DataPortal_Execute", null, false);
        }

        private static Type ObjectType(object criteria, Type given)
        {
            if (given != null)
                return given;
            if (criteria == null)
                throw new ArgumentNullException("criteria");
            Type type = criteria is CriteriaBase ? ((CriteriaBase)criteria).ObjectType : criteria.GetType().DeclaringType;
            if (type == null)
                throw new ArgumentException("The criteria names no business object type", "criteria");
            return type;
        }

        private static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        private static object Run(object obj, string methodName, object criteria, bool withCriteria)
        {
            DataPortalEventArgs args = new DataPortalEventArgs(obj.GetType());
            try
            {
                CallMethodIfImplemented(obj, "DataPortal_OnDataPortalInvoke", args);
                MethodInfo method = withCriteria ? FindMethod(obj.GetType(), methodName, criteria) : FindMethod(obj.GetType(), methodName);
                if (method == null)
                    throw new NotSupportedException(methodName + " is not implemented by " + obj.GetType().FullName);
                CallMethod(obj, method, method.GetParameters().Length == 0 ? new object[0] : new object[] { criteria });
                CallMethodIfImplemented(obj, "DataPortal_OnDataPortalInvokeComplete", args);
                return obj;
            }
            catch (Exception ex)
            {
                Exception error = ex;
                MethodInfo handler = FindMethod(obj.GetType(), "DataPortal_OnDataPortalException", typeof(DataPortalEventArgs), typeof(Exception));
                if (handler != null)
                {
                    try
                    {
                        error = handler.Invoke(obj, new object[] { args, ex }) as Exception ?? ex;
                    }
                    catch (TargetInvocationException)
                    {
                    }
                }
                throw new DataPortalException(methodName + " failed (" + error.Message + ")", error, obj);
            }
        }

        private static void CallMethodIfImplemented(object obj, string name, DataPortalEventArgs args)
        {
            MethodInfo method = FindMethod(obj.GetType(), name, typeof(DataPortalEventArgs));
            if (method != null)
                CallMethod(obj, method, new object[] { args });
        }

        /// <summary>
        /// An exception thrown by the method itself comes wrapped in a CallMethodException.
        /// </summary>
        private static void CallMethod(object obj, MethodInfo method, object[] parameters)
        {
            try
            {
                method.Invoke(obj, parameters);
            }
            catch (TargetInvocationException ex)
            {
                throw new CallMethodException(method.Name + " method call failed", ex.InnerException);
            }
        }

        /// <summary>
        /// The method with exactly these parameter types, looked up from the most derived class down.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, params Type[] parameterTypes)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameterTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        /// <summary>
        /// Of the one-parameter methods that accept the criteria, the one with the most derived
        /// parameter type (for a null criteria the most general); with no such method, a parameterless one.
        /// </summary>
        private static MethodInfo FindMethod(Type type, string name, object criteria)
        {
            MethodInfo best = null;
            Type bestType = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name)
                        continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 1)
                        continue;
                    Type p = parameters[0].ParameterType;
                    if (criteria == null ? p.IsValueType : !p.IsInstanceOfType(criteria))
                        continue;
                    // a null criteria goes to the most general overload, any other to the most specific
                    if (bestType == null || (p != bestType && (criteria == null ? p.IsAssignableFrom(bestType) : bestType.IsAssignableFrom(p))))
                    {
                        best = method;
                        bestType = p;
                    }
                }
            }
            return best ?? FindMethod(type, name, Type.EmptyTypes);
        }
    }
}
