using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web.Compilation;

namespace IxteLin
{
    /// <summary>
    /// Hosts the service class a .svc file names, with the endpoints Web.config gives it. Mono's
    /// ServiceHostFactory lacks CreateServiceHost(string, Uri[]), which the .svc handler calls. Mono
    /// also leaves the service class's own IErrorHandler attribute (ErrorHandlerBehavior) out of the
    /// description (and fails on a registered one), so each operation's invoker asks it to log an
    /// unhandled exception and to give its fault, as WCF on .NET does.
    /// </summary>
    public class IxteLinServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// The .svc handler passes the text of the Service attribute. BuildManager.GetType with
        /// true throws when no type has that name, so a misspelt name fails on activation instead
        /// of hosting nothing.
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            ServiceHost host = base.CreateServiceHost(serviceType, baseAddresses);
            // Inherited attributes count too. Only those that implement IErrorHandler are kept, in
            // the order reflection returns them. An empty array sends every exception down the
            // default path in Invoke.
            IErrorHandler[] handlers = serviceType.GetCustomAttributes(true).OfType<IErrorHandler>().ToArray();
            // Only operations on endpoints already in the description get the wrapper. An endpoint
            // added to the host after this point keeps its plain invoker.
            foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                foreach (OperationDescription operation in endpoint.Contract.Operations)
                    operation.Behaviors.Add(new ProvideFaultBehavior(handlers));
            return host;
        }

        private class ProvideFaultBehavior : IOperationBehavior
        {
            private readonly IErrorHandler[] handlers;

            public ProvideFaultBehavior(IErrorHandler[] handlers)
            {
                this.handlers = handlers;
            }

            public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
            {
                // Wraps whatever invoker the dispatcher set before this runs. The message version
                // comes from the endpoint's channel dispatcher, so faults are built for that
                // binding.
                dispatchOperation.Invoker = new ProvideFaultInvoker(dispatchOperation.Invoker, handlers, dispatchOperation.Parent.ChannelDispatcher.MessageVersion);
            }

            public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
            {
            }

            public void Validate(OperationDescription operationDescription)
            {
            }
        }

        private class ProvideFaultInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker invoker;
            private readonly IErrorHandler[] handlers;
            private readonly MessageVersion version;

            public ProvideFaultInvoker(IOperationInvoker invoker, IErrorHandler[] handlers, MessageVersion version)
            {
                this.invoker = invoker;
                this.handlers = handlers;
                this.version = version;
            }

            public bool IsSynchronous { get { return invoker.IsSynchronous; } }

            public object[] AllocateInputs() { return invoker.AllocateInputs(); }

            /// <summary>
            /// Only the synchronous path is wrapped. Exceptions from InvokeBegin and InvokeEnd pass
            /// through untouched.
            /// </summary>
            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                try
                {
                    return invoker.Invoke(instance, inputs, out outputs);
                }
                catch (Exception e)
                {
                    // The dispatcher's invoker wraps the operation's own exception in
                    // TargetInvocationException, so the handlers are given the inner one.
                    Exception error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    // A FaultException is already a fault the client is meant to see. It is
                    // rethrown as it came, and no handler logs it.
                    if (error is FaultException)
                        throw;
                    Message fault = null;
                    // Every handler logs the error. Each also sees the fault left by the ones
                    // before it, so the last handler to set one decides it.
                    foreach (IErrorHandler handler in handlers)
                    {
                        handler.HandleError(error);
                        handler.ProvideFault(error, version, ref fault);
                    }
                    // When no handler gave a fault, the original exception goes on unchanged.
                    if (fault == null)
                        throw;
                    // int.MaxValue lifts the size limit on buffering the fault. The detail is read
                    // as a ServiceFault, so a handler's fault must carry one.
                    MessageFault messageFault = MessageFault.CreateFault(fault, int.MaxValue);
                    // Mono's dispatcher turns only a TargetInvocationException into the operation's fault.
                    throw new TargetInvocationException(new FaultException<Contracts.Fault.ServiceFault>(messageFault.GetDetail<Contracts.Fault.ServiceFault>(), messageFault.Reason));
                }
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                return invoker.InvokeBegin(instance, inputs, callback, state);
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                return invoker.InvokeEnd(instance, out outputs, result);
            }
        }
    }
}
