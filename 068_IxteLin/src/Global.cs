/*
 * Runs process-wide setup once and turns errors into SOAP faults for clients. Init builds the
 * single instance under double-checked locking, and the private constructor does the setup: it
 * limits outgoing connections to TLS 1.2 and registers field descriptors and business-object
 * factory helpers. The Throw overloads wrap a message and fault code in a
 * FaultException<ServiceFault> and publish it through ExceptionManager before throwing. The HTTP
 * overloads first set the response status and flush it, then raise the same fault.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using IxteLin.Contracts.Fault;
using System.ServiceModel;
using System.Net;

namespace IxteLin
{
    public class Global
    {
        #region Constants
        internal const string PerfCounterCategory = "Q-Pulse Web Services";
        #endregion

        #region Constructors
        private Global()
        {
            // Assigning SecurityProtocol replaces the whole protocol set, so outgoing connections
            // from this process offer only TLS 1.2.
            System.Net.ServicePointManager.SecurityProtocol =  System.Net.SecurityProtocolType.Tls12;

            OblaVo.Bacchus.Core.FieldDescriptorsRegistrars.FieldDescriptorsRegistrar.Register();

            OblaVo.Bacchus.BusinessObjects.Administration.FactoryHelpers.AdministrationFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Audits.FactoryHelpers.AuditFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Customers.FactoryHelpers.CustomerFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Documents.FactoryHelpers.DocumentFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Equipment.FactoryHelpers.EquipmentFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Incidents.FactoryHelpers.IncidentFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.People.FactoryHelpers.PeopleFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Suppliers.FactoryHelpers.SupplierFactoryHelper.Register();
            OblaVo.Bacchus.BusinessObjects.Training.FactoryHelpers.TrainingFactoryHelper.Register();
        }
        #endregion

        #region Singleton Methods
        private static readonly object locker = new object();
        /// <summary>
        /// Holds the single instance; once it is non-null, Init does no further setup.
        /// </summary>
        private static Global _instance;
        #endregion

        #region Exception handling

        /// <summary>
        /// Method to be used to throw custom exceptions back to the client.
        /// FaultException maps to SOAP fault Detail element.
        /// </summary>
        public static void Throw(string message, ServiceFaultCode code)
        {
            FaultException<ServiceFault> exception = 
            new FaultException<ServiceFault>(
            new ServiceFault { FaultCode = code, Message = message },
            new FaultReason(message));

            // The published object is the same fault the client receives.
            ExceptionManager.Publish(exception);
            throw exception;
        }

        /// <summary>
        /// Method to be used to throw custom exceptions back to the client.
        /// FaultException maps to SOAP fault Detail element.
        /// </summary>
        public static void Throw(string message, ServiceFaultCode code, Exception innerException)
        {
            // The inner exception is published but not attached to the thrown fault, so its
            // details reach only the published record.
            ExceptionManager.Publish(innerException);

            throw new FaultException<ServiceFault>(
               new ServiceFault { FaultCode = code, Message = message },
               new FaultReason(message));
        }
        /// <summary>
        /// Method to be used to respond with an HTTP error description
        /// </summary>
        public static void Throw(string message, HttpStatusCode code, HttpContext context)
        {
            // Falls back to the generic service fault code.
            Throw(message, code, context, ServiceFaultCode.BacchusServiceFault);
        }

        public static void Throw(string message, HttpStatusCode code, HttpContext context, ServiceFaultCode faultCode)
        {
            context.Response.StatusCode = (int)code;
            context.Response.StatusDescription = message;

            // Flushing sends the status line and headers, so the HTTP status is fixed before the
            // fault is thrown.
            try
            {
                context.Response.Flush();
            }
            finally
            {
                // Because this runs in finally, the fault is raised even if Flush throws, and it
                // replaces that exception.
                Throw(message, faultCode);
            }
        }

        #endregion
        internal static void Init()
        {
            // double-checked locking
            if (_instance == null)
            {
                // The inner check stops a thread that waited on the lock from building a second
                // instance.
                lock (locker)
                {
                    if (_instance == null)
                    {
                        _instance = new Global();
                    }
                }
            }
        }
    }
}
