/*
 * Windows Installer custom actions that inspect the web-server environment and record their
 * findings in session properties for later installer logic to read. They check whether the W3SVC
 * service is running, note whether the IIS major version is 7 or higher, test whether the TCP port
 * in GQ_IISPORT can be bound locally, and request a page over HTTP from the host in GQ_APPSERVER.
 * Each action logs its outcome as a session message. Only the service check returns a result other
 * than Success; the others report their outcome through properties.
 */
using System;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using System.ServiceProcess;
using System.Net;
using System.IO;
using Microsoft.Win32;


namespace Garnoro.Install.CustomActions.Core
{
    public class IIS
    {
        private const string CIISErrorMessage = "IsIISServiceRunning: Warning, the World Wide Web Publishing service isn't currently running. Q-Pulse requires that this service is running. Please start the service in the services console, which is available from administrative tools.";

        [CustomAction]
        public static ActionResult IsIISServiceRunning( Session session )
        {
            Record msg = new Record( 1 );

            ServiceController sc = new ServiceController ( "W3SVC" );
            bool isRunning;
            // Reading Status throws InvalidOperationException when the service can't be queried,
            // for example when it isn't installed, and that case is treated as not running.
            try { isRunning = sc.Status == ServiceControllerStatus.Running; }
            catch (InvalidOperationException) { isRunning = false; }
            if  (!isRunning)
            {
                // IsIISRunning is set to No or Yes on each path, so later conditions can test it
                // whichever way the check went.
                session["IsIISRunning"] = "No";
                msg.SetString(1, String.Format(CIISErrorMessage) );
                session.Message(InstallMessage.Error, msg);
                return ActionResult.NotExecuted;
            }

            session["IsIISRunning"] = "Yes";
            msg.SetString(1, String.Format( "IsIISServiceRunning: The IIS Service is running on this machine" ) );
            session.Message(InstallMessage.ActionStart, msg);

            return ActionResult.Success;
        }



        [CustomAction]
        public static ActionResult DetectIISVersion( Session session)
        {
            RegistryKey iisRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp");
            // Without the InetStp key there is no version information, so the action succeeds
            // without setting GQ_IISVersion.
            if (iisRegistryKey == null)
            {
                return ActionResult.Success;
            }
            // MajorVersion is unboxed straight to int. Every version of 7 or above maps to "7",
            // and lower versions leave the property unset.
            int majorVersion = (int)iisRegistryKey.GetValue("MajorVersion");
            if (majorVersion >= 7)
            {
                session["GQ_IISVersion"] = "7";
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Returns true when a TCP socket can bind the port on every IPv4 address, which means
        /// nothing else holds it on this machine. The socket is closed again at once.
        /// </summary>
        static private bool TestPort( int portNumber )
        {
            System.Net.Sockets.Socket mSocket = new System.Net.Sockets.Socket(
                    System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Stream,
                    System.Net.Sockets.ProtocolType.Tcp );

            try 
            {
                mSocket.Bind( new System.Net.IPEndPoint( System.Net.IPAddress.Any, portNumber ));
                mSocket.Close();
                return true;
            }
            catch (System.Net.Sockets.SocketException e)
            {
                // Error code 10048 makes the method return false. Any other socket error is
                // rethrown and escapes the custom action.
                if( e.ErrorCode != 10048 )
                {
                    // something went really wrong here
                    throw;
                }
            }

            return false;
        }

        [CustomAction]
        public static ActionResult TestPortInUse( Session session )
        {
            string portstring = session[ "GQ_IISPORT" ];
            string message;

            Record rec = new Record( 1 );
            
            int port;
            // A missing or non-numeric value leaves port at 0, and the port > 0 test then rejects
            // it before TestPort runs. For example, "8080" is bound and sets gq_iisportok to Yes,
            // while "abc" is reported as port 0 in use.
            int.TryParse( portstring, out port );

            if (port > 0 && TestPort( port ))
            {
                message = "TestPortInUse: Port " + port + " selected by the user is valid";
                session[ "gq_iisportok" ] = "Yes";
            }
            else
            {
                message = "TestPortInUse: Port " + port + " selected by the user is already in use";
                // Assigning null clears the property, so a condition on gq_iisportok fails after
                // an unsuccessful check.
                session[ "gq_iisportok" ] = null;
            }
            rec.SetString( 1, message );
            session.Message( InstallMessage.ActionStart, rec );

            return ActionResult.Success;
        }

        /// <summary>
        /// Sends a request with the current user's default Windows credentials. Any exception,
        /// including an HTTP error status thrown by GetResponse, yields false and stores the
        /// exception message in error.
        /// </summary>
        private static bool TestWebRequest( string url, ref string error )
        {
            bool result = false;
            
            try
            {
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create( url );

                request.Credentials = CredentialCache.DefaultCredentials;
                
                HttpWebResponse response = (HttpWebResponse) request.GetResponse();
                // HaveResponse is true once a response has arrived. Closing the response releases
                // the connection.
                result = request.HaveResponse;
                response.Close();
            }
            catch (Exception e)
            {
                result = false;
                error = e.Message;
            }

            return result;
        }

        [CustomAction]
        public static ActionResult TestConnection( Session session )
        {
            string hostname = session[ "GQ_APPSERVER" ];
            string portstring = session[ "GQ_SERVERPORT" ];
            string message;

            Record rec = new Record( 1 );
            
            int port;
            int.TryParse( portstring, out port );

            // The request goes over plain HTTP to a fixed page path on the host named in
            // GQ_APPSERVER.
            String url = "http://" + hostname + "/LorbeLia/Default.aspx";
            String error = "";

            // On success GQ_SERVEROK is Yes and GQ_ServerError is cleared. On failure GQ_SERVEROK
            // is cleared and GQ_ServerError keeps the exception message.
            if (TestWebRequest( url, ref error ))
            {
                session[ "GQ_SERVEROK" ] = "Yes";
                session[ "GQ_ServerError" ] = null;
                message = "TestConnection: Successfully connected to the Q-Pulse server running on " + hostname;
            }
            else
            {
                session[ "GQ_SERVEROK" ] = null;
                session["GQ_ServerError"] = error;
                message = "TestConnection: Couldn't connect to a Q-Pulse server on " + hostname;
            }

            rec.SetString( 1, message );
            session.Message( InstallMessage.ActionStart, rec );

            return ActionResult.Success;
        }
    }
}
