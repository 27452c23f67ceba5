// Stands in for CSLA .NET's Csla.DataPortalException, written from the calls this product makes.
using System;
using System.Runtime.Serialization;

namespace Csla
{
    /// <summary>
    /// Thrown by the data portal when a data portal method fails; InnerException is the failure and
    /// BusinessObject the object the call ran on.
    /// </summary>
    [Serializable]
    public class DataPortalException : Exception
    {
        private object mBusinessObject;

        public DataPortalException(string message, Exception ex, object businessObject)
            : base(message, ex)
        {
            mBusinessObject = businessObject;
        }

        protected DataPortalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mBusinessObject = info.GetValue("BusinessObject", typeof(object));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("BusinessObject", mBusinessObject);
        }

        public object BusinessObject
        {
            get { return mBusinessObject; }
        }
    }
}
