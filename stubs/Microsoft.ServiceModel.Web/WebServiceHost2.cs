// Stands in for the WCF REST Starter Kit's Microsoft.ServiceModel.Web.WebServiceHost2: a
// WebServiceHost whose endpoints turn a WebProtocolException into the HTTP response it carries
// (status code, status description, and the detail as body). The kit's help page, caching and
// request interceptors are not used by the callers and are left out.
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Xml;

namespace Microsoft.ServiceModel.Web
{
    public class WebServiceHost2 : WebServiceHost
    {
        public WebServiceHost2( Type serviceType, params Uri[] baseAddresses )
            : base( serviceType, baseAddresses )
        {
        }

        public WebServiceHost2( object singletonInstance, params Uri[] baseAddresses )
            : base( singletonInstance, baseAddresses )
        {
        }

        protected override void OnOpening()
        {
            // WebServiceHost adds the web behaviour here; ours goes after it, so its fault is the last word.
            base.OnOpening();
            foreach( ServiceEndpoint endpoint in Description.Endpoints )
            {
                if( endpoint.Behaviors.Find<ProtocolErrorHandler>() == null )
                {
                    endpoint.Behaviors.Add( new ProtocolErrorHandler() );
                }
            }
        }

        private class ProtocolErrorHandler : IErrorHandler, IEndpointBehavior
        {
            public bool HandleError( Exception error )
            {
                return error is WebProtocolException;
            }

            public void ProvideFault( Exception error, MessageVersion version, ref Message fault )
            {
                var protocolError = error as WebProtocolException;
                if( protocolError == null ) return;

                // The callers' operations all answer in XML (the default response format).
                fault = Message.CreateMessage( version, null, new DetailWriter( protocolError, WebMessageFormat.Xml ) );

                var response = new HttpResponseMessageProperty { StatusCode = protocolError.StatusCode };
                if( protocolError.StatusDescription != null ) response.StatusDescription = protocolError.StatusDescription;
                response.Headers[ HttpResponseHeader.ContentType ] = protocolError.IsDetailXhtml ? "application/xhtml+xml; charset=utf-8" : "application/xml; charset=utf-8";
                fault.Properties[ HttpResponseMessageProperty.Name ] = response;
                fault.Properties[ WebBodyFormatMessageProperty.Name ] = new WebBodyFormatMessageProperty( WebContentFormat.Xml );
            }

            public void ApplyDispatchBehavior( ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher )
            {
                endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add( this );
            }

            public void AddBindingParameters( ServiceEndpoint endpoint, BindingParameterCollection bindingParameters ) { }
            public void ApplyClientBehavior( ServiceEndpoint endpoint, ClientRuntime clientRuntime ) { }
            public void Validate( ServiceEndpoint endpoint ) { }
        }

        private class DetailWriter : BodyWriter
        {
            private readonly WebProtocolException mError;
            private readonly WebMessageFormat mFormat;

            public DetailWriter( WebProtocolException error, WebMessageFormat format )
                : base( false )
            {
                mError = error;
                mFormat = format;
            }

            protected override void OnWriteBodyContents( XmlDictionaryWriter writer )
            {
                mError.WriteDetail( writer, mFormat );
            }
        }
    }
}
