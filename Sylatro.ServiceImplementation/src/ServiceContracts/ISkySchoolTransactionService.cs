/*
 * WCF contract with one request-reply operation that takes a Student to maintain.
 */
using System.ServiceModel;
using Sylatro.BusinessEntities;

namespace Sylatro.ServiceContracts
{
    [ServiceContract]
    public interface ISkySchoolTransactionService
    {
        [OperationContract]
        void MaintenanceStudent(Student Student);
    }
}
