/*
 * WCF contract with one request-reply operation that takes a Customer to maintain.
 */
using System.ServiceModel;
using Sylatro.BusinessEntities;

namespace Sylatro.ServiceContracts
{
    [ServiceContract]
    public interface ISylatroLibraryTransactionService
    {
        [OperationContract]
        void MaintenanceCustomer(Customer Customer);
    }
}
