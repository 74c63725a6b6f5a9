/*
 * Builds WCF service hosts whose service objects come from the Unity container kept in ASP.NET
 * application state under "ContainerService". Each factory reads that container when it is
 * constructed. The domain-service factory installs a process-wide DomainService.Factory that
 * resolves and initializes domain services from the container. It also attaches a behavior whose
 * instance provider uses the same container. The plain WCF factory reads the service's
 * ServiceBehaviorAttribute to choose between one instance resolved up front and a host that is
 * handed the container. The container must be stored before any factory is constructed, or
 * ContainerService is null.
 */
using System;
using System.Web;
using Unity;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.DomainServices.Hosting;
using Infrastructure.Aspect.Extensions;
using System.ServiceModel.Description;
using System.ServiceModel;
using System.Reflection;
using System.ServiceModel.Dispatcher;

namespace SylatroWebServices
{
    public class DomainServiceHostFactory : System.ServiceModel.DomainServices.Hosting.DomainServiceHostFactory
    {
        private IUnityContainer container;
        /// <summary>
        /// Container Service for this service.
        /// </summary>
        public IUnityContainer ContainerService
        {
            get { return container; }
            set { container = value; }
        }

        public DomainServiceHostFactory()
        {
            try
            {
                // The "as" cast yields null when the entry is absent or is not an IUnityContainer.
                // Outside a request HttpContext.Current is null, and the resulting exception
                // passes unchanged through the catch.
                ContainerService = HttpContext.Current.Application["ContainerService"] as IUnityContainer;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            // DomainService.Factory is static, so each host creation replaces the factory for
            // every domain service in the app domain, and the last one assigned wins.
            DomainService.Factory = new DomainUnityFactory(ContainerService);
            DomainUnityServiceHost result = new DomainUnityServiceHost(serviceType, baseAddresses);
            result.Container = this.ContainerService;
            var unityBehavior = new Infrastructure.Aspect.Extensions.DomainServiceBehavior();
            // The instance provider is given the container before the behavior is added to the
            // host, so the host never holds a provider without a container.
            unityBehavior.InstanceProvider.Container = this.ContainerService;
            unityBehavior.AddToHost(result);

            return result;
        }
    }

    public class DomainUnityFactory : IDomainServiceFactory
    {
        private IUnityContainer container;

        public DomainUnityFactory(IUnityContainer container)
        {
            this.container = container;
        }

        public DomainService CreateDomainService(Type domainServiceType, DomainServiceContext context)
        {
            // The container builds the requested type with its registered dependencies. Initialize
            // must run before the domain service handles any operation.
            DomainService result = this.container.Resolve(domainServiceType) as DomainService;
            result.Initialize(context);
            return result;
        }

        public void ReleaseDomainService(DomainService domainService)
        {
            // Releasing disposes the instance directly, whatever lifetime the container
            // registration declared.
            domainService.Dispose();
        }
    }



    /// <summary>
    /// Carries the container for the domain host. Its overrides only defer to DomainServiceHost.
    /// </summary>
    public class DomainUnityServiceHost : DomainServiceHost
    {
        private IUnityContainer container;
        public IUnityContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        public DomainUnityServiceHost(Type type, Uri[] baseAddresses)
            : base(type, baseAddresses)
        {

        }

        void DomainUnityServiceHost_Opening(object sender, EventArgs e)
        {
        }

        protected override void OnOpening()
        {
            base.OnOpening();
        }

        protected override void AddDefaultBehaviors()
        {
            base.AddDefaultBehaviors();
        }
    }

    public class UnityServiceHostFactory : System.ServiceModel.Activation.ServiceHostFactory
    {
        private IUnityContainer container;
        /// <summary>
        /// Container Service for this service.
        /// </summary>
        public IUnityContainer ContainerService
        {
            get { return container; }
            set { container = value; }
        }

        public UnityServiceHostFactory()
        {
            try
            {
                ContainerService = HttpContext.Current.Application["ContainerService"] as IUnityContainer;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Mono's .svc handler calls this overload, which it leaves unimplemented.
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            // GetType with throwOnError true throws when the name cannot be resolved to a type,
            // rather than passing null on.
            return CreateServiceHost(System.Web.Compilation.BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            Infrastructure.Aspect.Extensions.UnityServiceHost host = null;

            ServiceBehaviorAttribute serviceBehavior = Attribute.GetCustomAttribute(serviceType, typeof(ServiceBehaviorAttribute)) as ServiceBehaviorAttribute;
            if (serviceBehavior != null)
            {
                // With InstanceContextMode.Single, the container resolves one instance now and the
                // host serves every call with that object. Any other mode, such as PerCall, gives
                // the host the type and the container instead. For example, a class marked
                // [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)] takes the
                // first branch.
                switch (serviceBehavior.InstanceContextMode)
                {
                    case InstanceContextMode.Single:
                        host = new Infrastructure.Aspect.Extensions.UnityServiceHost(ContainerService.Resolve(serviceType), baseAddresses);
                        break;
                    default:
                        host = new Infrastructure.Aspect.Extensions.UnityServiceHost(serviceType, baseAddresses);
                        host.Container = ContainerService;
                        break;
                }
            } 
            else
            {
                // With no attribute, WCF applies its default PerSession mode, so this matches the
                // non-Single branch.
                host = new Infrastructure.Aspect.Extensions.UnityServiceHost(serviceType, baseAddresses);
                host.Container = ContainerService;

            }
            return host;
        }



    }
}
