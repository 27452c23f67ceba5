using System;
using System.Configuration;
using OblaVo.Bacchus.BusinessObjects.Common;
using IxteLin.Contracts.Fault;

namespace IxteLin.Core.Utils
{
    internal static class ServiceValidator
    {
        /// <summary>
        /// Validate that the business objects can connect to the service.
        /// </summary>
        internal static void Validate()
        {
            // Any failure here, including the deliberate one below, becomes a single fault naming
            // the configured ServiceEndpoint; the original exception is not passed on.
            try
            {
                // Force a connection to blow
                new BacchusPrincipal();

                // A result without AvailableConnections is treated the same as having no
                // connection.
                var info = LoginAvailabilityInfo.GetLoginAvailabilityInfo();

                // Check a result was returned
                if (info.AvailableConnections == null)
                    throw new Exception();  // This exception is immediately caught
            }
            catch (Exception)
            {
                Global.Throw("Unable to connect to the Q-Pulse Service located at: "
                    + ConfigurationManager.AppSettings["ServiceEndpoint"]
                    + ". Check that the service is running, via 'Control Panel' > 'Administrative Tools' > 'Services'"
                    + " and ensure the 'ServiceEndpoint' setting in your web.config file is pointing to the correct location.", ServiceFaultCode.CannotSaveDataToService);
            }
        }
    }
}
