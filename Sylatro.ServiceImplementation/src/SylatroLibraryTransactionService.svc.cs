/*
 * Adds a customer through the injected customer business component inside a WCF transaction scope,
 * so a failing add is rolled back.
 */
using Sylatro.ServiceContracts;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.BusinessComponents;
using Unity;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SylatroLibraryTransactionService : ISylatroLibraryTransactionService
    {
        /// <summary>
        /// Set by Unity property injection; it stays null if the instance is not built through the
        /// container.
        /// </summary>
        [Dependency]
        public IBCCustomers BCCustomers { get; set; } 

        [OperationBehavior(TransactionScopeRequired = true)]
        public void MaintenanceCustomer(Customer Customer)
        {
            BCCustomers.Add(Customer);
        }
    }
}
