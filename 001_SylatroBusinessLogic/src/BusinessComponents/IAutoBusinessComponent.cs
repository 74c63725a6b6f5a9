using System.Collections.Generic;
using System.ServiceModel;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    /// <summary>
    /// This is a generic CRUD contract. Add, Update and Delete are overloaded, and WCF requires
    /// overloaded operations to have distinct Name values before the contract can be hosted.
    /// </summary>
    [ServiceContract]
    public interface IAutoBusinessComponent<TBusinessEntity> 
    {
        [OperationContract]
        void Add(TBusinessEntity item);
        [OperationContract]
        void Add(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        void Update(TBusinessEntity item);
        [OperationContract]
        void Update(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        void Delete(TBusinessEntity item);
        [OperationContract]
        void Delete(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        TBusinessEntity GetOne(object key);
        [OperationContract]
        IEnumerable<TBusinessEntity> GetAll();
    }
}
