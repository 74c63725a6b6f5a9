/*
 * Exposes the entity model as an OData V2 WCF Data Service whose data context is resolved from the
 * application's Unity container. Only the ChatMessages entity set is opened, with full access, and
 * every service operation gets read access.
 */
using System.Data.Services;
using System.Linq;
using System.Web;
using Sylatro.BusinessEntities;
using Unity;

namespace SylatroWebServices
{
    public class SylatroLibrary : DataService<SylaTroLibraryEntities>
    {
        private IUnityContainer ContainerService ;
        public SylatroLibrary()
        {
            // The "as" cast yields null when the container has not been stored in application
            // state.
            ContainerService = HttpContext.Current.Application["ContainerService"] as IUnityContainer;
        }
        // This method is called only once to initialize service-wide policies.
        public static void InitializeService(DataServiceConfiguration config)
        {
            // Entity sets without a rule stay inaccessible by default. All permits reading,
            // inserting, updating and deleting ChatMessages.
            config.SetEntitySetAccessRule("ChatMessages", EntitySetRights.All);
            // The "*" name applies the rule to every service operation.
            config.SetServiceOperationAccessRule("*", ServiceOperationRights.AllRead);
            config.DataServiceBehavior.MaxProtocolVersion = System.Data.Services.Common.DataServiceProtocolVersion.V2;
        }

        protected override SylaTroLibraryEntities CreateDataSource()
        {
            // The data service calls this to get its context, so the context's lifetime follows
            // its registration in the container.
            return ContainerService.Resolve<SylaTroLibraryEntities>();
        }

        protected override void HandleException(HandleExceptionArgs args)
        {
            base.HandleException(args);
        }

 
    }
}
