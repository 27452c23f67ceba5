using System;
using System.Runtime.Serialization;

namespace CSLA.Server
{
  /// <summary>
  /// A DataPortal_XYZ method of a business object threw; InnerException is what it threw.
  /// </summary>
  [Serializable()]
  public class CallMethodException : Exception
  {
    public CallMethodException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected CallMethodException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
  }
}
