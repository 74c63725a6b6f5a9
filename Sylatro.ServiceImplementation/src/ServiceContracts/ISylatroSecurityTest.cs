/*
 * One request-reply operation: GetStatus takes a string and answers with one.
 */
using System.ServiceModel;

namespace Sylatro.ServiceContracts
{
    [ServiceContract]
    public interface ISylatroSecurityTest
    {
        [OperationContract]
        string GetStatus(string input);
    }
}
