using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    /// <summary>
    /// Customer operations: the generic contract, implemented by BCCustomers.
    /// </summary>
    public interface IBCCustomers : IAutoBusinessComponent<Customer>
    {
    }
}
