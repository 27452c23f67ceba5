using System;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Thrown by the data portal when a DataPortal_XYZ call fails: InnerException is the error and
  /// BusinessObject the object the call ran on.
  /// </summary>
  [Serializable()]
  public class DataPortalException : Exception
  {
    private object mBusinessObject;

    public DataPortalException(string message, Exception innerException, object businessObject) : base(message, innerException)
    {
      mBusinessObject = businessObject;
    }

    public object BusinessObject
    {
      get { return mBusinessObject; }
    }

    protected DataPortalException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      mBusinessObject = info.GetValue("BusinessObject", typeof(object));
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("BusinessObject", mBusinessObject);
    }
  }
}
