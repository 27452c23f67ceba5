/*
 * Static factory for the HTTP faults the REST service raises. Each public method builds a message
 * and pairs it with a status code, and the shared Fault helper wraps both into a
 * WebProtocolException. Nothing is thrown here, so callers write throw ServiceException.X(...). A
 * missing object and denied access share one 404 message. Unknown failures become 500, an
 * unavailable service 503, failed logins 401, and bad input or unexpected results 400.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;
using Microsoft.ServiceModel.Web;

namespace LorbeLiaRestService.CoreServices.Exceptions
{
    public class ServiceException
    {
        #region Public Methods

        public static WebProtocolException NotFound(string objectType, string identifier)
        {
            // Example: NotFound("document", "D-100") gives "Specified document (D-100) not found
            // or access denied." with status 404.
            return Fault(string.Format("Specified {0} ({1}) not found or access denied.", objectType, identifier), HttpStatusCode.NotFound);
        }

        public static WebProtocolException CustomNotFound(string message)
        {
            return Fault(message, HttpStatusCode.NotFound);
        }

        public static WebProtocolException ServerError()
        {
            return Fault("There was an internal service error.", HttpStatusCode.InternalServerError);
        }

        public static WebProtocolException ServerUnavailable()
        {
            return Fault("The LorbeLia service is not available.", HttpStatusCode.ServiceUnavailable);
        }

        public static WebProtocolException UserNotAuthenticated(string username)
        {
            return Fault(String.Format("User {0} could not be authenticated", username), HttpStatusCode.Unauthorized);
        }

        public static WebProtocolException InvalidParameter(string parameterName, string validParameters)
        {
            return Fault(String.Format("The value supplied for {0} is invalid. {1}", parameterName, validParameters), HttpStatusCode.BadRequest);
        }

        public static WebProtocolException UnexpectedResult(string message)
        {
            return Fault(message, HttpStatusCode.BadRequest);
        }


        #endregion Public Methods

        /// <summary>
        /// Mono's System.ServiceModel.Web lacks WebFaultException, so the fault is a WebProtocolException
        /// carrying the same status code and string body.
        /// </summary>
        private static WebProtocolException Fault(string message, HttpStatusCode statusCode)
        {
            // The message is passed twice, as the status description and as the detail, and no
            // inner exception is kept.
            return new WebProtocolException(statusCode, message, message, null);
        }
    }
}
