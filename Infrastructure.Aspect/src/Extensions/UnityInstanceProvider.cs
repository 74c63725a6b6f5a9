/*
 * WCF instance provider that resolves ServiceType from Container for every request, with or
 * without the message. DomainServiceBehavior sets ServiceType while the host applies its
 * behaviors, and Container has to be set before the first request.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Unity;

namespace Infrastructure.Aspect.Extensions
{
    /// <summary>
    /// Builds each service instance through the container.
    /// </summary>
    public class UnityInstanceProvider : IInstanceProvider
    {
        public IUnityContainer Container { get; set; }
        public Type ServiceType { get; set; }

        public object GetInstance(InstanceContext instanceContext)
        {
            return Container.Resolve(ServiceType);
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            return GetInstance(instanceContext);
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
        }
    }
}
