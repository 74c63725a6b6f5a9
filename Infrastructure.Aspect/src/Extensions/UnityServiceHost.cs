/*
 * A ServiceHost that attaches a DomainServiceBehavior holding Container when Container is set at
 * opening, so that each service instance is resolved from that container. With Container null it
 * opens as a plain ServiceHost.
 */
using System;
using System.ServiceModel;
using Unity;

namespace Infrastructure.Aspect.Extensions
{
    /// <summary>
    /// A host whose service instances come from Container; a singleton is handed in already built.
    /// </summary>
    public class UnityServiceHost : ServiceHost
    {
        public IUnityContainer Container { get; set; }

        public UnityServiceHost(Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
        }

        public UnityServiceHost(object singletonInstance, params Uri[] baseAddresses)
            : base(singletonInstance, baseAddresses)
        {
        }

        protected override void OnOpening()
        {
            if (Container != null)
            {
                var behavior = new DomainServiceBehavior();
                // The container reference is copied here, so setting Container after the host
                // opens changes nothing.
                behavior.InstanceProvider.Container = Container;
                behavior.AddToHost(this);
            }
            base.OnOpening();
        }
    }
}
