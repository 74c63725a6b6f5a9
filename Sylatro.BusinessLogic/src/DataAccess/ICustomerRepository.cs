/*
 * Declares CRUD for customers: single and sequence forms of add, update and delete, plus lookup by
 * an untyped key and a full read.
 */
using System.Collections.Generic;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public interface ICustomerRepository
    {
        void Add(Customer item);
        void Add(IEnumerable<Customer> items);
        void Update(Customer item);
        void Update(IEnumerable<Customer> items);
        void Delete(Customer item);
        void Delete(IEnumerable<Customer> items);
        Customer GetOne(object key);
        IEnumerable<Customer> GetAll();
    }
}
