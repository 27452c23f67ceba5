/*
 * Defines an HTTP-status-carrying exception whose error detail, when requested in XML format, is
 * rendered as a fixed XHTML page containing the exception message. Each constructor forwards its
 * arguments unchanged to WebProtocolException, so the only behaviour that differs from the base is
 * WriteDetail.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Security;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Xml;
using System.Xml.Linq;
using Microsoft.ServiceModel.Web;

namespace LorbeLiaRestService.CoreServices.Exceptions
{

    public class RestProtocolException : WebProtocolException
    {
        /// <summary>
        /// A string with place holder fields that are replaced at run time.
        /// </summary>
        private const string XhtmlFormat =
            @"<?xml version=""1.0"" encoding=""utf-8""?><html xmlns=""http://www.w3.org/1999/xhtml"" version=""-//W3C//DTD XHTML 2.0//EN"" xml:lang=""en"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.w3.org/1999/xhtml http://www.w3.org/MarkUp/SCHEMA/xhtml2.xsd""><HEAD><TITLE>Q-Pulse Document Service Request Error</TITLE></HEAD><BODY><DIV id=""content""><P><B>Error Performing Request: </B>{1}</P><!-- Padding xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx--></DIV></BODY></html>";

        /// <summary>
        /// Carries only a status code; the message and detail come from the base class defaults.
        /// </summary>
        public RestProtocolException( HttpStatusCode statusCode )
            : base( statusCode )
        {
        }

        public RestProtocolException( HttpStatusCode statusCode, string message, Exception innerException )
            : base( statusCode, message, innerException )
        {
        }

        public RestProtocolException( HttpStatusCode statusCode, string statusDescription, XElement detail, bool isDetailXhtml,
            Exception innerException )
            : base( statusCode, statusDescription, detail, isDetailXhtml, innerException )
        {
        }

        public RestProtocolException( HttpStatusCode statusCode, string statusDescription, String detail, Exception innerException )
            : base( statusCode, statusDescription, detail, innerException )
        {
        }

        public RestProtocolException( HttpStatusCode statusCode, string statusDescription, object dataContractDetail,
            Exception innerException )
            : base( statusCode, statusDescription, dataContractDetail, innerException )
        {
        }

        public RestProtocolException( HttpStatusCode statusCode, string statusDescription, object dataContractDetail,
            Func<WebMessageFormat, XmlObjectSerializer> serializerFactory, Exception innerException )
            : base( statusCode, statusDescription, dataContractDetail, serializerFactory, innerException )
        {
        }

        /// <summary>
        /// Deserialization constructor, needed so the exception can be rebuilt from serialized
        /// data.
        /// </summary>
        protected RestProtocolException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }

        /// <summary>
        /// Overrides the base hook that writes the error body. Only the Xml format produces output
        /// here; for any other format this override writes nothing to the writer.
        /// </summary>
        protected override void WriteDetail( XmlWriter writer, WebMessageFormat format )
        {
            if( format == WebMessageFormat.Xml )
            {
                // Invariant culture keeps the formatting independent of the current thread's
                // culture.
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                String formatString = XhtmlFormat;
                // The array position matters: element 1 fills the {1} slot in the template. Escape
                // replaces characters such as <, > and &, so a message like "a<b" becomes "a&lt;b"
                // and the filled template still parses.
                Object[] args = new Object[] {
                    StatusCode.ToString(),
                    SecurityElement.Escape( Message )
                };
                // The filled string is parsed into an XElement and then written out. If the text
                // were not well-formed XML, Load would throw an XmlException before anything
                // reached the writer.
                XElement.Load( new StringReader( String.Format( invariantCulture, formatString, args ) ) )
                    .WriteTo( writer );
            }
        }
    }
}
