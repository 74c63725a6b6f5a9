/*
 * Customer business component that takes all its behaviour from the generic base, bound to
 * ICustomerRepository.
 */
using Sylatro.BusinessLogic.DataAccess;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    public class BCCustomers : AutoBusinessComponent<Customer, ICustomerRepository>,IBCCustomers
    {
    }
}
