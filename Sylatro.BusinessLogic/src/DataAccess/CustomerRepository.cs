/*
 * Customer repository built on Entity Framework. Each method resolves a data context from the
 * Unity container held by the base class, runs its query or change, and saves at once. After a
 * write, the passed entity is marked unchanged so that its tracked state matches what was stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    /// <summary>
    /// Customer Repository who uses EF
    /// </summary>
    public class CustomerRepository : MasterRepository<Customer>, ICustomerRepository
    {
        /// <summary>
        /// Creates the repository with the container
        /// </summary>
        public CustomerRepository (IUnityContainer container)
            :base(container)
        {
        }

        /// <summary>
        /// Add an customer
        /// </summary>
        public override void Add(BusinessEntities.Customer item)
        {
            SylaTroLibraryEntities context = ContainerService.Resolve<SylaTroLibraryEntities>();
            context.Customers.AddObject(item);
            context.SaveChanges();
            item.MarkAsUnchanged();
        }

        /// <summary>
        /// Get all rows
        /// </summary>
        public override IEnumerable<BusinessEntities.Customer> GetAll()
        {
            SylaTroLibraryEntities context = ContainerService.Resolve<SylaTroLibraryEntities>();
            // ToList runs the query now, so the caller gets a loaded list rather than a deferred
            // query.
            return context.Customers.Select(c => c).ToList();
        }

        /// <summary>
        /// Getone
        /// </summary>
        public override BusinessEntities.Customer GetOne(object key)
        {
            SylaTroLibraryEntities context = ContainerService.Resolve<SylaTroLibraryEntities>();
            // The key must be a boxed Guid or the cast throws. SingleOrDefault gives null when no
            // row matches and throws if more than one does.
            return context.Customers.Where(c => c.Id == (Guid)key).SingleOrDefault();
        }


        /// <summary>
        /// Delete an row
        /// </summary>
        public override void Delete(BusinessEntities.Customer item)
        {
            SylaTroLibraryEntities context = ContainerService.Resolve<SylaTroLibraryEntities>();
            var customer = context.Customers.Where(c => c.Id == item.Id).FirstOrDefault();
            // A row that is already gone is not an error here. Nothing is deleted, but the item is
            // still marked unchanged below.
            if (customer != null)
            {
                context.Customers.DeleteObject(customer);
                context.SaveChanges();
            }
            item.MarkAsUnchanged();
        }

        /// <summary>
        /// Update a list of entities
        /// </summary>
        public override void Update(IEnumerable<BusinessEntities.Customer> items)
        {
            base.Update(items);
        }

        /// <summary>
        /// Update an entity
        /// </summary>
        public override void Update(BusinessEntities.Customer item)
        {
            SylaTroLibraryEntities context = ContainerService.Resolve<SylaTroLibraryEntities>();
            var customer = context.Customers.Where(c => c.Id == item.Id).FirstOrDefault();
            // Reloading by Id detects a row removed since the item was read. Without it, there
            // would be no tracked entity to copy values onto.
            if (customer == null) throw new System.Data.DeletedRowInaccessibleException("This record have been deleted by another user.");
            // ApplyCurrentValues copies the item's scalar values onto the tracked entity with the
            // same key, so SaveChanges writes them.
            context.Customers.ApplyCurrentValues(item);
            context.SaveChanges();            
            item.MarkAsUnchanged();
        }
    }
}
