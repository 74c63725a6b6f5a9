/*
 * Makes a WCF host build its service instances through Unity and adjusts requests and replies at
 * dispatch. AddToHost registers the object as a service behavior. When the host opens, WCF calls
 * ApplyDispatchBehavior, which gives every endpoint the one shared instance provider, adds this
 * object as the endpoint's message inspector and records the void operations of envelope-less
 * endpoints. For each request, the bool that AfterReceiveRequest returns comes back to
 * BeforeSendReply as its correlation state. AddToHost therefore has to run before the host opens.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;

namespace Infrastructure.Aspect.Extensions
{
    /// <summary>
    /// Hands every endpoint of the host the Unity instance provider. Each request gets a security
    /// property when it has none: Mono's OperationContext.ServiceSecurityContext throws without one.
    /// A void operation of a web endpoint (the request path's last segment) replies without a body:
    /// Mono's host fails writing an empty one.
    /// </summary>
    public class DomainServiceBehavior : IServiceBehavior, IDispatchMessageInspector
    {
        /// <summary>
        /// Operation names are filled once in ApplyDispatchBehavior and afterwards only read, once
        /// per request.
        /// </summary>
        private readonly HashSet<string> voidWebOperations = new HashSet<string>();

        public UnityInstanceProvider InstanceProvider { get; } = new UnityInstanceProvider();

        public void AddToHost(ServiceHostBase host)
        {
            host.Description.Behaviors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            InstanceProvider.ServiceType = serviceDescription.ServiceType;
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                {
                    endpoint.DispatchRuntime.InstanceProvider = InstanceProvider;
                    endpoint.DispatchRuntime.MessageInspectors.Add(this);
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                        if (channelDispatcher.MessageVersion.Envelope == EnvelopeVersion.None && serviceDescription.ServiceType.GetMethod(operation.Name)?.ReturnType == typeof(void))
                            voidWebOperations.Add(operation.Name);
                }
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            if (request.Properties.Security == null)
                request.Properties.Security = new SecurityMessageProperty { ServiceSecurityContext = null };
            // Only the last path segment counts, and Segments holds no query string: a request to
            // .../Library.svc/json/RegisterMethodInterceptor?Id=... yields
            // RegisterMethodInterceptor.
            return request.Headers.To != null && voidWebOperations.Contains(request.Headers.To.Segments.Last());
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            object property;
            // A reply without an HTTP response property is left as it is.
            if ((bool)correlationState && reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out property))
                ((HttpResponseMessageProperty)property).SuppressEntityBody = true;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
