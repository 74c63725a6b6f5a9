using System.Collections.Generic;
using System.ServiceModel;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    /// <summary>
    /// This is a generic CRUD contract. Add, Update and Delete are overloaded; the overloads that
    /// take a sequence are named AddItems, UpdateItems and DeleteItems, as WCF requires distinct names.
    /// </summary>
    [ServiceContract]
    public interface IAutoBusinessComponent<TBusinessEntity> 
    {
        [OperationContract]
        void Add(TBusinessEntity item);
        [OperationContract(Name = "AddItems")]
        void Add(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        void Update(TBusinessEntity item);
        [OperationContract(Name = "UpdateItems")]
        void Update(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        void Delete(TBusinessEntity item);
        [OperationContract(Name = "DeleteItems")]
        void Delete(IEnumerable<TBusinessEntity> items);
        [OperationContract]
        TBusinessEntity GetOne(object key);
        [OperationContract]
        IEnumerable<TBusinessEntity> GetAll();
    }
}
