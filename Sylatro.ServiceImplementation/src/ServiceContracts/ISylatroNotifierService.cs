using System;
using System.ServiceModel;

namespace Sylatro.ServiceContracts
{
    /// <summary>
    /// A subscriber gets SendNotify on its callback every four seconds; subscribing again
    /// with an id replaces its callback.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(ISylatroNotifierCallBack))]
    public interface ISylatroNotifierService
    {
        [OperationContract]
        void Suscription(Guid id);
    }

    public interface ISylatroNotifierCallBack
    {
        [OperationContract(IsOneWay = true)]
        void SendNotify(string message);
    }
}
