// Stands in for the WCF REST Starter Kit's Microsoft.ServiceModel.Web.WebProtocolException: an
// exception carrying the HTTP status code, status description and detail that the web host
// (WebServiceHost2) returns as the response status and body.
using System;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.ServiceModel.Web
{
    [Serializable]
    public class WebProtocolException : CommunicationException
    {
        private readonly HttpStatusCode mStatusCode;
        private readonly string mStatusDescription;
        [NonSerialized] private readonly XElement mDetail;
        [NonSerialized] private readonly object mDataContractDetail;
        [NonSerialized] private readonly Func<WebMessageFormat, XmlObjectSerializer> mSerializerFactory;

        public WebProtocolException( HttpStatusCode statusCode )
            : base( statusCode.ToString() )
        {
            mStatusCode = statusCode;
        }

        public WebProtocolException( HttpStatusCode statusCode, string message, Exception innerException )
            : base( message, innerException )
        {
            mStatusCode = statusCode;
            mStatusDescription = message;
        }

        public WebProtocolException( HttpStatusCode statusCode, string statusDescription, XElement detail, bool isDetailXhtml, Exception innerException )
            : this( statusCode, statusDescription, innerException )
        {
            mDetail = detail;
            IsDetailXhtml = isDetailXhtml;
        }

        public WebProtocolException( HttpStatusCode statusCode, string statusDescription, string detail, Exception innerException )
            : this( statusCode, statusDescription, (object)detail, innerException )
        {
        }

        public WebProtocolException( HttpStatusCode statusCode, string statusDescription, object dataContractDetail, Exception innerException )
            : this( statusCode, statusDescription, dataContractDetail, null, innerException )
        {
        }

        public WebProtocolException( HttpStatusCode statusCode, string statusDescription, object dataContractDetail,
            Func<WebMessageFormat, XmlObjectSerializer> serializerFactory, Exception innerException )
            : this( statusCode, statusDescription, innerException )
        {
            mDataContractDetail = dataContractDetail;
            mSerializerFactory = serializerFactory;
        }

        protected WebProtocolException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            mStatusCode = (HttpStatusCode)info.GetInt32( "StatusCode" );
            mStatusDescription = info.GetString( "StatusDescription" );
        }

        public HttpStatusCode StatusCode
        {
            get { return mStatusCode; }
        }

        public string StatusDescription
        {
            get { return mStatusDescription; }
        }

        public bool IsDetailXhtml { get; private set; }

        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            base.GetObjectData( info, context );
            info.AddValue( "StatusCode", (int)mStatusCode );
            info.AddValue( "StatusDescription", mStatusDescription );
        }

        /// <summary>
        /// Writes the response body: the XML detail as it is, or the data contract detail through
        /// the given serializer (by default the data contract serializer of the reply format).
        /// </summary>
        protected internal virtual void WriteDetail( XmlWriter writer, WebMessageFormat format )
        {
            if( mDetail != null )
            {
                mDetail.WriteTo( writer );
            }
            else if( mDataContractDetail != null )
            {
                XmlObjectSerializer serializer = mSerializerFactory != null ? mSerializerFactory( format )
                    : format == WebMessageFormat.Json ? (XmlObjectSerializer)new DataContractJsonSerializer( mDataContractDetail.GetType() )
                    : new DataContractSerializer( mDataContractDetail.GetType() );
                serializer.WriteObject( writer, mDataContractDetail );
            }
        }
    }
}
