// Stand-in for WCF RIA Services' System.ServiceModel.DomainServices.Hosting (not served): serves a
// domain service over HTTP/JSON. GET <service>.svc/<query method> answers the query's entities;
// POST <service>.svc/SubmitChanges takes a JSON array of {"Operation":"Insert|Update|Delete",
// "Entity":{"__type":"<Type>:#<Namespace>",...}} and answers true.
using System.IO;
using System.Net;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.DomainServices.Server;
using System.ServiceModel.Web;
using System.Collections.Generic;
using System.Web.Compilation;

namespace System.ServiceModel.DomainServices.Hosting
{
    [ServiceContract]
    public interface IDomainServiceEndpoint
    {
        [OperationContract, WebGet(UriTemplate = "{operation}")]
        Stream Query(string operation);
        [OperationContract, WebInvoke(UriTemplate = "SubmitChanges")]
        Stream SubmitChanges(Stream changeSet);
    }

    /// <summary>
    /// Each request takes its domain service from DomainService.Factory and releases it there; an
    /// error answers 500 with its message (a fault on a web endpoint stops Mono's host).
    /// </summary>
    public class DomainServiceEndpoint<TDomainService> : IDomainServiceEndpoint where TDomainService : DomainService
    {
        /// <summary>
        /// Calls the query method with no arguments and sends its whole result, whereas RIA
        /// Services passes query parameters and applies the client's filtering, sorting and paging.
        /// </summary>
        public Stream Query(string operation)
        {
            return Call(service =>
            {
                Reflection.MethodInfo method = typeof(TDomainService).GetMethod(operation);
                Type list = typeof(List<>).MakeGenericType(method.ReturnType.GetGenericArguments()[0]);
                return Json(list, Activator.CreateInstance(list, method.Invoke(service, null)));
            });
        }

        /// <summary>
        /// Answers with the bool from Submit, whereas RIA Services answers with the change-set
        /// entries, carrying any server-side changes and errors.
        /// </summary>
        public Stream SubmitChanges(Stream changeSet)
        {
            return Call(service =>
            {
                var entityTypes = from m in typeof(TDomainService).GetMethods()
                                  where m.Name.StartsWith("Insert") || m.Name.StartsWith("Update") || m.Name.StartsWith("Delete")
                                  select m.GetParameters()[0].ParameterType;
                var serializer = new DataContractJsonSerializer(typeof(List<ChangeSetEntry>), entityTypes.Distinct());
                return Json(typeof(bool), service.Submit(new ChangeSet((List<ChangeSetEntry>)serializer.ReadObject(changeSet))));
            });
        }

        private static Stream Call(Func<DomainService, Stream> call)
        {
            DomainService service = DomainService.Factory.CreateDomainService(typeof(TDomainService), new DomainServiceContext());
            try
            {
                return call(service);
            }
            catch (Exception e)
            {
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                return Json(typeof(string), (e.InnerException ?? e).Message);
            }
            finally
            {
                DomainService.Factory.ReleaseDomainService(service);
            }
        }

        private static Stream Json(Type type, object value)
        {
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/json";
            var stream = new MemoryStream();
            new DataContractJsonSerializer(type).WriteObject(stream, value);
            stream.Position = 0;
            return stream;
        }
    }

    public class DomainServiceHost : ServiceHost
    {
        public DomainServiceHost(Type domainServiceType, params Uri[] baseAddresses)
            : base(typeof(DomainServiceEndpoint<>).MakeGenericType(domainServiceType), baseAddresses)
        {
        }

        protected override void OnOpening()
        {
            AddDefaultBehaviors();
            base.OnOpening();
        }

        /// <summary>
        /// The JSON endpoint at each base address.
        /// </summary>
        protected virtual void AddDefaultBehaviors()
        {
            // Adds only a JSON endpoint, whereas the RIA Services host's default endpoint uses
            // binary-encoded XML.
            foreach (Uri address in BaseAddresses)
                AddServiceEndpoint(typeof(IDomainServiceEndpoint), new WebHttpBinding { ContentTypeMapper = new RawContent() }, address)
                    .Behaviors.Add(new WebHttpBehavior());
        }

        /// <summary>
        /// The change set reaches SubmitChanges as it came.
        /// </summary>
        private class RawContent : WebContentTypeMapper
        {
            public override WebContentFormat GetMessageFormatForContentType(string contentType)
            {
                return WebContentFormat.Raw;
            }
        }
    }

    public class DomainServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Mono's .svc handler calls this overload, which it leaves unimplemented.
        /// </summary>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new DomainServiceHost(serviceType, baseAddresses);
        }
    }
}
