// Stand-in for WCF Data Services (System.Data.Services; Mono's assembly is an API shell that serves
// nothing): GET <service>.svc/<entity set> answers {"d":[...]} in JSON from CreateDataSource(), when
// the set's access rule lets it be read; other sets are refused (403). Errors pass through
// HandleException. The service's static InitializeService runs once, when the host is made.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Text;
using System.Web.Compilation;

namespace System.Data.Services.Common
{
    public enum DataServiceProtocolVersion
    {
        V1,
        V2
    }
}

namespace System.Data.Services
{
    [Flags]
    public enum EntitySetRights
    {
        None = 0,
        ReadSingle = 1,
        ReadMultiple = 2,
        AllRead = 3,
        /// <summary>
        /// System.Data.Services' EntitySetRights also has WriteAppend, WriteReplace, WriteDelete,
        /// WriteMerge and AllWrite, but only the read rights exist here; All keeps the library's
        /// value of 63.
        /// </summary>
        All = 63
    }

    [Flags]
    public enum ServiceOperationRights
    {
        None = 0,
        ReadSingle = 1,
        ReadMultiple = 2,
        AllRead = 3,
        All = 3
    }

    public class DataServiceBehavior
    {
        public Common.DataServiceProtocolVersion MaxProtocolVersion { get; set; }
    }

    public class DataServiceConfiguration
    {
        private readonly Dictionary<string, EntitySetRights> entitySetRights = new Dictionary<string, EntitySetRights>();

        public DataServiceBehavior DataServiceBehavior { get; } = new DataServiceBehavior();

        /// <summary>
        /// A name of "*" sets the rule of every set without its own.
        /// </summary>
        public void SetEntitySetAccessRule(string name, EntitySetRights rights)
        {
            entitySetRights[name] = rights;
        }

        /// <summary>
        /// The stand-in serves no service operations; their rules are accepted and have nothing to open.
        /// </summary>
        public void SetServiceOperationAccessRule(string name, ServiceOperationRights rights)
        {
        }

        internal EntitySetRights Rights(string name)
        {
            EntitySetRights rights;
            return entitySetRights.TryGetValue(name, out rights) || entitySetRights.TryGetValue("*", out rights) ? rights : EntitySetRights.None;
        }
    }

    public class HandleExceptionArgs
    {
        public HandleExceptionArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
        public int ResponseStatusCode { get; set; } = 500;
    }

    [ServiceContract]
    public interface IDataServiceEndpoint
    {
        [OperationContract, WebGet(UriTemplate = "{entitySet}")]
        Stream Get(string entitySet);
    }

    internal interface IConfiguredDataService
    {
        DataServiceConfiguration Configuration { set; }
    }

    /// <summary>
    /// Here one instance answers every request, concurrently, whereas WCF Data Services makes a
    /// service instance per call. Get still calls CreateDataSource once per request.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DataService<T> : IDataServiceEndpoint, IConfiguredDataService
    {
        private DataServiceConfiguration configuration;

        DataServiceConfiguration IConfiguredDataService.Configuration
        {
            set { configuration = value; }
        }

        protected virtual T CreateDataSource()
        {
            return Activator.CreateInstance<T>();
        }

        protected virtual void HandleException(HandleExceptionArgs args)
        {
        }

        /// <summary>
        /// Serves only a whole entity set and always as JSON: keys, navigation paths and query
        /// options such as $filter and $top are not read. WCF Data Services handles them and
        /// answers in Atom unless the request asks for JSON.
        /// </summary>
        public Stream Get(string entitySet)
        {
            OutgoingWebResponseContext response = WebOperationContext.Current.OutgoingResponse;
            response.ContentType = "application/json";
            var stream = new MemoryStream();
            try
            {
                if ((configuration.Rights(entitySet) & EntitySetRights.ReadMultiple) == 0)
                {
                    response.StatusCode = HttpStatusCode.Forbidden;
                    return Text("{\"error\":\"Forbidden\"}");
                }
                Reflection.PropertyInfo set = typeof(T).GetProperty(entitySet);
                Type list = typeof(List<>).MakeGenericType(set.PropertyType.GetGenericArguments()[0]);
                stream.Write(Encoding.UTF8.GetBytes("{\"d\":"), 0, 5);
                new DataContractJsonSerializer(list).WriteObject(stream, Activator.CreateInstance(list, set.GetValue(CreateDataSource(), null)));
                stream.Write(new[] { (byte)'}' }, 0, 1);
                stream.Position = 0;
                return stream;
            }
            catch (Exception e)
            {
                var args = new HandleExceptionArgs(e);
                HandleException(args);
                response.StatusCode = (HttpStatusCode)args.ResponseStatusCode;
                return Text("{\"error\":" + Quote(e.Message) + "}");
            }
        }

        private static Stream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        private static string Quote(string text)
        {
            var stream = new MemoryStream();
            new DataContractJsonSerializer(typeof(string)).WriteObject(stream, text);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Builds the data service where HttpContext is set (the .svc handler's call), runs its
    /// InitializeService and hosts it; Mono's handler calls the string overload.
    /// </summary>
    public class DataServiceHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            var configuration = new DataServiceConfiguration();
            serviceType.GetMethod("InitializeService").Invoke(null, new object[] { configuration });
            object service = Activator.CreateInstance(serviceType);
            ((IConfiguredDataService)service).Configuration = configuration;
            var host = new ServiceHost(service, baseAddresses);
            foreach (Uri address in baseAddresses)
                host.AddServiceEndpoint(typeof(IDataServiceEndpoint), new WebHttpBinding(), address).Behaviors.Add(new WebHttpBehavior());
            return host;
        }
    }
}
