using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

using Csla;
using CSLA;

using Microsoft.ApplicationBlocks.ExceptionManagement;

using IxteLin.Contracts.Fault;

namespace IxteLin.Core.ExceptionHandling
{
    /// <summary>
    /// The error handler behavior facilitates a convenient way to attach an error handler to a service.
    /// This service behavior class intercepts unhandled (framework) fault exceptions and constructs a new message from the exception.
    /// This allows exceptions thrown on the server to be surfaced to the client.
    /// Specific data access errors, and validation errors should first be handled by the supported exception management application block.
    /// Errors that are not handled by the application blocks become fault exceptions and are handled below.
    /// Developers should call this behavior directly and are responsible for accidentally attaching this behavior to multiple endpoints.
    /// This behavior is used on the application services host to provided unified error handling across many services.
    /// </summary>
    public class ErrorHandlerBehaviorAttribute : Attribute, IErrorHandler, IServiceBehavior
    {
        #region Private Methods

        /// <summary>
        /// Replaces the outgoing reply with a ServiceFault that carries faultCode. errorMessage
        /// serves as the fault reason, the ServiceFault message and the message action.
        /// </summary>
        private static void ReplaceException (MessageVersion version, ref Message msg, ServiceFaultCode faultCode, string errorMessage)
        {
            var fe = new FaultException<ServiceFault>(new ServiceFault {FaultCode = faultCode, Message = errorMessage}, new FaultReason(errorMessage));
            var newFaultMessage = fe.CreateMessageFault();
            msg = Message.CreateMessage(version, newFaultMessage, errorMessage);
        }

        #endregion

        /// <summary>
        /// The order of checks matters. Because the inner-exception test runs first, a data portal
        /// exception that wraps an XmlException becomes DeserialisationFault, not NotSupported. A
        /// FaultException&lt;ServiceFault&gt; leaves msg untouched. Any other exception reaches the
        /// client only as a generic UnknownError, without its own text.
        /// </summary>
        public void ProvideFault (Exception error, MessageVersion version, ref Message msg)
        {
            /* 
                 * If the error inner exception is an XmlException, it signifies deserialisation fault.
                 * So we convert the error to a more friendly one, and throw it
                 */
            if (error.InnerException is XmlException || error.InnerException is SerializationException)
            {
                // Passes on the outer exception's message, not the text of the inner XmlException
                // or SerializationException.
                ReplaceException(version, ref msg, ServiceFaultCode.DeserialisationFault, error.Message);
            }                
            else if (error is Csla.DataPortalException)
            {
                /* 
                     * Because an object was accessed from the wrong context of data portlal it will throw a DataPortalException.
                     * This is an error against the framework and should be handled seperately.
                     */
                ReplaceException(version, ref msg, ServiceFaultCode.NotSupported, error.InnerException == null ? error.Message : error.InnerException.Message);
            }
            else if (error is CSLA.DataPortalException)
            {
                /* 
                     * Because an object was accessed from the wrong context of data portlal it will throw a DataPortalException.
                     * This is an error against the framework and should be handled seperately.
                     */
                ReplaceException(version, ref msg, ServiceFaultCode.NotSupported, error.InnerException == null ? error.Message : error.InnerException.Message);
            }
            else if (!(error is FaultException<ServiceFault>))
            {
                /* 
                     * If the error was not already handled above (as a FaultException<ServiceFault>)
                     * then this error is an unhandled exception and should be handled seperately.
                     */
                ReplaceException(version, ref msg, ServiceFaultCode.UnknownError, "Unhandled exception. Please check server logs.");               
            }            
        }

        /// <summary>
        /// Every error is published before true is returned. Returning true tells WCF the error was
        /// handled, so it does not abort the session or instance context.
        /// </summary>
        public bool HandleError (Exception error)
        {            
            /*
             * First log the exception with the application's exception manager.. for publication to syslog
             * If the exception was directly thrown by a .net application, let it handle that.
             * Return true if the exception has been handled by the exception manager.
             */
            ExceptionManager.Publish(error);
            return true;
        }

        public void Validate (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void AddBindingParameters (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                                          Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Adds this handler once to each channel dispatcher on the host. Applying the behavior
        /// twice registers it twice, so each error would be published twice.
        /// </summary>
        public void ApplyDispatchBehavior (ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (var channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                // ChannelDispatchers holds ChannelDispatcherBase items, and any entry that is not
                // a ChannelDispatcher is skipped.
                var channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                // Makes sure that the contained object is the channel dispatcher...
                // just to be safe..
                if (channelDispatcher != null)
                {
                    // iterate thru the list of error handlers and add the custom error handler to the
                    // list... 
                    channelDispatcher.ErrorHandlers.Add(this);
                }
            }
        }
    }
}
