/*
 * Base classes for repositories. The non-generic class keeps the Unity container that subclasses
 * use to resolve their dependencies. The generic class declares virtual add, update, delete and
 * read members for one entity type, and each of them throws NotImplementedException. A subclass
 * overrides just the operations it supports, and a call to any other fails at runtime.
 */
using System;
using System.Collections.Generic;
using Unity;

namespace Sylatro.BusinessLogic.DataAccess
{
    public abstract class MasterRepository
    {
        public MasterRepository(IUnityContainer container)
        {
            // The container is stored before any subclass constructor body runs, so it is usable
            // from construction on.
            ContainerService = container;
        }

        public IUnityContainer ContainerService { get; set; }
    }

    public abstract class MasterRepository<T> : MasterRepository
    {
        public MasterRepository(IUnityContainer container)
            :base(container)
        {
        }

        public virtual void Add(T item)
        {
            throw new NotImplementedException();
        }

        public virtual void Add(IEnumerable<T> items)
        {
            throw new NotImplementedException();
        }

        public virtual void Update(T item)
        {
            throw new NotImplementedException();
        }

        public virtual void Update(IEnumerable<T> items)
        {
            throw new NotImplementedException();
        }

        public virtual void Delete(T item)
        {
            throw new NotImplementedException();
        }

        public virtual void Delete(IEnumerable<T> items)
        {
            throw new NotImplementedException();
        }

        public virtual T GetOne(object key)
        {
            throw new NotImplementedException();
        }

        public virtual IEnumerable<T> GetAll()
        {
            throw new NotImplementedException();
        }
    }
}
