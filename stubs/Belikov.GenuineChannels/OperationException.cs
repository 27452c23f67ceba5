// Stands in for Genuine Channels' OperationException: the error a failed channel operation raises,
// carrying an OperationErrorMessage with its identifier and a message fit for the user.
using System;
using System.Runtime.Serialization;

namespace Belikov.GenuineChannels
{
    [Serializable]
    public class OperationErrorMessage
    {
        public OperationErrorMessage(string errorIdentifier, string userFriendlyMessage)
        {
            ErrorIdentifier = errorIdentifier;
            UserFriendlyMessage = userFriendlyMessage;
        }

        public string ErrorIdentifier { get; private set; }

        public string UserFriendlyMessage { get; private set; }
    }

    [Serializable]
    public class OperationException : Exception
    {
        public OperationException(OperationErrorMessage operationErrorMessage)
            : base(operationErrorMessage.UserFriendlyMessage)
        {
            OperationErrorMessage = operationErrorMessage;
        }

        protected OperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            OperationErrorMessage = (OperationErrorMessage)info.GetValue("OperationErrorMessage", typeof(OperationErrorMessage));
        }

        public OperationErrorMessage OperationErrorMessage { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("OperationErrorMessage", OperationErrorMessage);
        }
    }
}
