/*
 * Exposes one WCF operation that adds a student through the injected school business component,
 * running the add inside a transaction scope.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using Unity;
using Sylatro.ServiceContracts;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.BusinessComponents;

namespace Sylatro.ServiceImplementation
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SkySchoolTransactionService : ISkySchoolTransactionService
    {
        [Dependency]
        public IBCSchool BCSchool { get; set; }

        #region ISkySchoolTransactionService Members

        /// <summary>
        /// WCF wraps the call in a transaction scope; if AddStudent throws, the scope is not
        /// completed and its work is rolled back.
        /// </summary>
        [OperationBehavior(TransactionScopeRequired= true)]
        public void MaintenanceStudent(Student Student)
        {
            BCSchool.AddStudent(Student);
        }

        #endregion
    }
}
