using System.Collections.Generic;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    /// <summary>
    /// Four classes implement this interface: one through the entity model, one through direct SQL,
    /// one through the data access block and one through provider factories.
    /// </summary>
    public interface IKindRepository
    {
        void Add(Kind item);
        void Add(IEnumerable<Kind> items);
        void Update(Kind item);
        void Update(IEnumerable<Kind> items);
        void Delete(Kind item);
        void Delete(IEnumerable<Kind> items);
        Kind GetOne(object key);
        IEnumerable<Kind> GetAll();
    }
}
