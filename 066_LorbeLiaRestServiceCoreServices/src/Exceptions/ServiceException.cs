using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;

namespace LorbeLiaRestService.CoreServices.Exceptions
{
    /// <summary>
    /// Factory for WCF Web HTTP faults. Each method returns the exception for the caller to throw,
    /// and the string body becomes the HTTP response body.
    /// </summary>
    public class ServiceException
    {
        #region Public Methods

        public static WebFaultException<string> NotFound(string objectType, string identifier)
        {
            // Uses one message for "not found" and "access denied", so a client cannot tell which
            // of the two happened.
            return new WebFaultException<string>(string.Format("Specified {0} ({1}) not found or access denied.", objectType, identifier), HttpStatusCode.NotFound);
        }

        public static WebFaultException<string> CustomNotFound(string message)
        {
            return new WebFaultException<string>(message, HttpStatusCode.NotFound);
        }

        public static WebFaultException<string> ServerError()
        {
            // Uses a generic message so internal details are not sent to the client.
            return new WebFaultException<string>("There was an internal service error.", HttpStatusCode.InternalServerError);
        }

        public static WebFaultException<string> ServerUnavailable()
        {
            return new WebFaultException<string>("The LorbeLia service is not available.", HttpStatusCode.ServiceUnavailable);
        }

        public static WebFaultException<string> UserNotAuthenticated(string username)
        {
            // Echoes the supplied user name back in the 401 message.
            return new WebFaultException<string>(String.Format("User {0} could not be authenticated", username), HttpStatusCode.Unauthorized);
        }

        public static WebFaultException<string> InvalidParameter(string parameterName, string validParameters)
        {
            return new WebFaultException<string>(String.Format("The value supplied for {0} is invalid. {1}", parameterName, validParameters), HttpStatusCode.BadRequest);
        }

        public static WebFaultException<string> UnexpectedResult(string message)
        {
            // Sent as 400, not 500, so clients treat it as a request-side problem.
            return new WebFaultException<string>(message, HttpStatusCode.BadRequest);
        }


        #endregion Public Methods
    }
}
