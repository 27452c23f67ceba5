using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Compilation;
using System.Xml;
using Microsoft.ServiceModel.Web;

namespace LorbeLiaRestService
{
    /// <summary>
    /// Hosts the service a .svc file names (Documents.svc: the document service) as a WebServiceHost2,
    /// so its faults reach the client as HTTP statuses. Mono's factories lack
    /// CreateServiceHost(string, Uri[]), which the .svc handler calls; and Mono runs the operations on
    /// another thread than the request's, so each call gets the request's HttpContext as
    /// HttpContext.Current (ASP.NET compatibility mode gives it on .NET). The operations that
    /// return nothing write their reply (an attachment, a choice page) into that response: Mono's
    /// empty reply would overwrite its content type and length, so it sends no body and the
    /// response's own content goes out (ServiceSessionStateModule turns it back on).
    /// </summary>
    public class DocumentServiceHostFactory : ServiceHostFactory
    {
        internal const string OwnResponseKey = "DocumentServiceHostFactory.OwnResponse";

        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            ServiceHost host = new WebServiceHost2(serviceType, baseAddresses);
            host.Description.Behaviors.Add(new RequestContextBehavior());
            return host;
        }

        private class RequestContextBehavior : IServiceBehavior, ICallContextInitializer
        {
            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher channel in serviceHostBase.ChannelDispatchers)
                    foreach (EndpointDispatcher endpoint in channel.Endpoints)
                        foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                        {
                            operation.CallContextInitializers.Add(this);
                            OperationDescription description = serviceDescription.Endpoints.Find(new XmlQualifiedName(endpoint.ContractName, endpoint.ContractNamespace)).Contract.Operations.Find(operation.Name);
                            if (description.SyncMethod != null && description.SyncMethod.ReturnType == typeof(void))
                                operation.Invoker = new OwnResponseInvoker(operation.Invoker);
                        }
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
            {
                HttpContext previous = HttpContext.Current;
                if (previous == null)
                {
                    // Mono's request context holds the ASP.NET context (as Context.Source) in types of its own.
                    object context = OperationContext.Current.RequestContext;
                    foreach (string property in new[] { "Context", "Source" })
                        context = context?.GetType().GetProperty(property)?.GetValue(context, null);
                    HttpContext.Current = context as HttpContext;
                }
                return previous;
            }

            public void AfterInvoke(object correlationState)
            {
                HttpContext.Current = (HttpContext)correlationState;
            }
        }

        private class OwnResponseInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker mInvoker;

            public OwnResponseInvoker(IOperationInvoker invoker)
            {
                mInvoker = invoker;
            }

            public bool IsSynchronous
            {
                get { return mInvoker.IsSynchronous; }
            }

            public object[] AllocateInputs()
            {
                return mInvoker.AllocateInputs();
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                object result = mInvoker.Invoke(instance, inputs, out outputs);
                HttpContext context = HttpContext.Current;
                if (context != null)
                {
                    WebOperationContext.Current.OutgoingResponse.ContentType = context.Response.ContentType;
                    WebOperationContext.Current.OutgoingResponse.SuppressEntityBody = true;
                    context.Items[OwnResponseKey] = true;
                }
                return result;
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                return mInvoker.InvokeBegin(instance, inputs, callback, state);
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                return mInvoker.InvokeEnd(instance, out outputs, result);
            }
        }
    }
}
