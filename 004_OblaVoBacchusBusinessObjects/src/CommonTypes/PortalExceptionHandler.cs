/*
 * Turns a server-side exception into what the caller should receive, logging it along the way. It
 * first unwraps remoting and reflection wrappers to reach the underlying exception, then
 * classifies it. SQL errors and network failures are wrapped for logging. A fixed set of session,
 * licence, schema, concurrency, deletion and sign-on exceptions is returned unchanged. Everything
 * else is replaced by a generic ServerOperationException, logged first unless it is of the two
 * excluded kinds.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.ApplicationBlocks.ExceptionManagement;

using OblaVo.Bacchus.BusinessObjects.Security.Licencing;
using OblaVo.Bacchus.Core.Exceptions;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.SessionExceptions;
using ConcurrencyException=OblaVo.Bacchus.Core.Exceptions.ConcurrencyException;
using Bacchus.Security.SSO;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public class PortalExceptionHandler
    {
        public static Exception HandleException(Exception ex)
        {
            bool shouldLog = true;

            // the top exception is usually misleading to get to to the root exception
            Exception exception = ex;
            // For example, a TargetInvocationException wrapping a CallMethodException wrapping a
            // ConcurrencyException unwinds to the ConcurrencyException, which is then returned as
            // is.
            while (exception != null && (exception is CSLA.Server.CallMethodException || exception is Csla.Server.CallMethodException || exception is TargetInvocationException))
            {
                exception = exception.InnerException;
            }

            //Check for sql exception
            SQLExceptionType sqlExceptionType = SQLExceptionHelper.GetSQLExceptionType(exception);
            if(sqlExceptionType != SQLExceptionType.None)
            {
                // The wrapped database and communication exceptions are only logged; the caller
                // still receives the generic exception built at the end.
                exception = new DatabaseOperationException(SQLExceptionHelper.GetFriendlySQLError(sqlExceptionType), exception);
            }
            else if(exception is WebException || exception is SocketException)
            {
                exception = new OblaVo.CSLAUtils.SessionExceptions.ServiceCommunicationException(Resources.GetResourceString("SServiceCommunicationError"), exception);
            }
            else
            {
                if(exception is SessionInvalidException 
                    || exception is LicenceCountException
                    || exception is LicenceExpiredException
                    || exception is IncorrectDatabaseSchemaException 
                    || exception is ConcurrencyException 
                    || exception is OblaVo.CSLAUtils.Session.ConcurrencyException
                    || exception is ReferenceListDeletedException
                    || exception is TemplateDeletedException
                    || exception is PrincipalServerDownException
                    || exception is SSOAuthenticateBaseException)
                {
                    return exception;
                }
                if(exception is ServiceAuditLogException || exception is DatabaseOperationException)
                {
                    // These are not logged here, but the caller still receives the generic
                    // exception.
                    shouldLog = false;
                }
            }
            
            if(shouldLog)
            {
                LogException(exception);
            }

            // No inner exception is attached, so the caller sees only the resource message.
            return new ServerOperationException(Resources.GetResourceString("SServerOperationError"));
        }

        private static void LogException(Exception exception)
        {
            NameValueCollection additionalInfo = new NameValueCollection();
            // Licence details are added when the server proxy can supply them. Any failure there
            // is ignored so that the exception itself is still published.
            try
            {
                LicenceDetails lic = ApplicationServerClientProxy.DefaultInstance().GetCurrentLicenceDetails();
                additionalInfo.Add("Licence Summary", lic.ToString());
            }
            catch { }

            ExceptionManager.Publish(exception, additionalInfo);
        }
    }
}
