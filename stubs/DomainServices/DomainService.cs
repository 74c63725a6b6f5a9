// Stand-in for WCF RIA Services' System.ServiceModel.DomainServices.Server (not served): a domain
// service, its factory and a change-set Submit that calls Insert*, Update* or Delete* by the
// entity's type.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace System.ServiceModel.DomainServices.Server
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EnableClientAccessAttribute : Attribute
    {
    }

    public class DomainServiceContext
    {
    }

    public interface IDomainServiceFactory
    {
        DomainService CreateDomainService(Type domainServiceType, DomainServiceContext context);
        void ReleaseDomainService(DomainService domainService);
    }

    /// <summary>
    /// One change: Operation is Insert, Update or Delete.
    /// </summary>
    [DataContract]
    public class ChangeSetEntry
    {
        [DataMember]
        public string Operation { get; set; }
        [DataMember]
        public object Entity { get; set; }
    }

    public class ChangeSet
    {
        public ChangeSet(IEnumerable<ChangeSetEntry> changeSetEntries)
        {
            ChangeSetEntries = changeSetEntries;
        }

        public IEnumerable<ChangeSetEntry> ChangeSetEntries { get; private set; }
    }

    public abstract class DomainService : IDisposable
    {
        /// <summary>
        /// Builds and releases the domain service of each request.
        /// </summary>
        public static IDomainServiceFactory Factory { get; set; }

        public DomainServiceContext ServiceContext { get; private set; }

        public virtual void Initialize(DomainServiceContext context)
        {
            ServiceContext = context;
        }

        public virtual bool Submit(ChangeSet changeSet)
        {
            foreach (ChangeSetEntry entry in changeSet.ChangeSetEntries)
                GetType().GetMethods().Single(m => m.Name.StartsWith(entry.Operation) && m.GetParameters().Length == 1
                    && m.GetParameters()[0].ParameterType == entry.Entity.GetType()).Invoke(this, new[] { entry.Entity });
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
