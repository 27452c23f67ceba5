using System;
using System.Reflection;

namespace CSLA
{
  /// <summary>
  /// Runs the data access of business objects: Create/Fetch/Delete make an object of the type
  /// the criteria names (CriteriaBase.ObjectType, or the class a nested criteria class sits in)
  /// and call its DataPortal_Create/Fetch/Delete(criteria); Update calls DataPortal_Update() of
  /// the object given. Around the call come DataPortal_OnDataPortalInvoke(args) and
  /// DataPortal_OnDataPortalInvokeComplete(args) when the object has them. The methods are found
  /// by name, non-public ones too. A failure goes to the object's
  /// DataPortal_OnDataPortalException(args, exceptArgs) when it has one; unless that marks it
  /// handled it is thrown as a DataPortalException holding the error (or the exception the
  /// handler returned) and the business object.
  /// </summary>
  public class DataPortal
  {
    private DataPortal()
    {
    }

    /// <summary>
    /// True when a data portal server is configured (GenuineDataPortal.PortalServerURL).
    /// </summary>
    public static bool IsRemotePortal
    {
      get
      {
        string url = GenuineDataPortal.PortalServerURL;
        return url != null && url.Trim().Length > 0;
      }
    }

    public static object Create(object criteria)
    {
      return Run("Create", CreateBusinessObject(criteria), "DataPortal_Create", criteria, new object[] { criteria });
    }

    public static object Fetch(object criteria)
    {
      return Run("Fetch", CreateBusinessObject(criteria), "DataPortal_Fetch", criteria, new object[] { criteria });
    }

    public static object Update(object obj)
    {
      return Run("Update", obj, "DataPortal_Update", null, new object[0]);
    }

    public static void Delete(object criteria)
    {
      Run("Delete", CreateBusinessObject(criteria), "DataPortal_Delete", criteria, new object[] { criteria });
    }

    private static object CreateBusinessObject(object criteria)
    {
      if (criteria == null)
        throw new ArgumentNullException("criteria");
      Type type = criteria is CriteriaBase ? ((CriteriaBase)criteria).ObjectType : criteria.GetType().DeclaringType;
      if (type == null)
        throw new ArgumentException("The criteria does not name a business object type", "criteria");
      return Activator.CreateInstance(type, true);
    }

    private static object Run(string operation, object obj, string methodName, object criteria, object[] parameters)
    {
      DataPortalEventArgs args = new DataPortalEventArgs(operation, criteria);
      try
      {
        CallMethodIfImplemented(obj, "DataPortal_OnDataPortalInvoke", args);
        MethodInfo method = FindMethod(obj.GetType(), methodName, parameters);
        if (method == null)
          throw new NotSupportedException(methodName + " is not implemented by " + obj.GetType().Name);
        CallMethod(obj, method, parameters);
        CallMethodIfImplemented(obj, "DataPortal_OnDataPortalInvokeComplete", args);
        return obj;
      }
      catch (Exception ex)
      {
        Exception error = ex;
        MethodInfo handler = FindMethodByName(obj.GetType(), "DataPortal_OnDataPortalException", 2);
        if (handler != null)
        {
          DataPortalExceptionEventArgs exceptArgs = new DataPortalExceptionEventArgs(ex);
          object second = handler.GetParameters()[1].ParameterType.IsInstanceOfType(exceptArgs) ? (object)exceptArgs : ex;
          Exception result = CallMethod(obj, handler, new object[] { args, second }) as Exception;
          if (exceptArgs.Handled)
            return obj;
          if (result != null)
            error = result;
        }
        throw new DataPortalException("DataPortal." + operation + " failed (" + error.Message + ")", error, obj);
      }
    }

    private static void CallMethodIfImplemented(object obj, string methodName, DataPortalEventArgs args)
    {
      MethodInfo method = FindMethod(obj.GetType(), methodName, new object[] { args });
      if (method != null)
        CallMethod(obj, method, new object[] { args });
    }

    private static object CallMethod(object obj, MethodInfo method, object[] parameters)
    {
      try
      {
        return method.Invoke(obj, parameters);
      }
      catch (TargetInvocationException ex)
      {
        throw new Server.CallMethodException(method.Name + " method call failed: " + ex.InnerException.Message, ex.InnerException);
      }
    }

    /// <summary>
    /// The most derived method of that name whose parameters take the given values.
    /// </summary>
    private static MethodInfo FindMethod(Type type, string methodName, object[] parameters)
    {
      for (; type != null; type = type.BaseType)
      {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (method.Name == methodName && Accepts(method.GetParameters(), parameters))
            return method;
        }
      }
      return null;
    }

    private static MethodInfo FindMethodByName(Type type, string methodName, int parameterCount)
    {
      for (; type != null; type = type.BaseType)
      {
        foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          if (method.Name == methodName && method.GetParameters().Length == parameterCount)
            return method;
        }
      }
      return null;
    }

    private static bool Accepts(ParameterInfo[] parameterInfos, object[] parameters)
    {
      if (parameterInfos.Length != parameters.Length)
        return false;
      for (int index = 0; index < parameters.Length; index++)
      {
        if (parameters[index] != null && !parameterInfos[index].ParameterType.IsInstanceOfType(parameters[index]))
          return false;
      }
      return true;
    }
  }

  /// <summary>
  /// What the data portal is doing: the operation (Create, Fetch, Update, Delete) and its criteria.
  /// </summary>
  public class DataPortalEventArgs : EventArgs
  {
    private string mOperation;
    private object mCriteria;

    public DataPortalEventArgs(string operation, object criteria)
    {
      mOperation = operation;
      mCriteria = criteria;
    }

    public string Operation
    {
      get { return mOperation; }
    }

    public object Criteria
    {
      get { return mCriteria; }
    }
  }

  /// <summary>
  /// A data portal failure handed to the business object's DataPortal_OnDataPortalException;
  /// setting Handled stops it from being thrown.
  /// </summary>
  public class DataPortalExceptionEventArgs : EventArgs
  {
    private Exception mError;
    private bool mHandled;

    public DataPortalExceptionEventArgs(Exception error)
    {
      mError = error;
    }

    public Exception Error
    {
      get { return mError; }
    }

    public bool Handled
    {
      get { return mHandled; }
      set { mHandled = value; }
    }
  }
}
