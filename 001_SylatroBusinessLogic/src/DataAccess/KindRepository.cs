using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public class KindRepository : MasterRepository<Kind>, IKindRepository
    {
        public KindRepository(IUnityContainer container):base(container)
        {
        }

        /// <summary>
        /// This public Add does nothing and is reached only through a KindRepository reference;
        /// calls through IKindRepository go to the explicit implementation below.
        /// </summary>
        public void Add(Kind item)
        {
            
        }

        /// <summary>
        /// This override is reached through the class type. IKindRepository.GetAll below is a
        /// separate explicit member that throws.
        /// </summary>
        public override IEnumerable<Kind> GetAll()
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            var _categora = from c in container.Kinds
                        select c;
            return _categora.ToList();
        }

        #region Implementation of IKindRepository

        void IKindRepository.Add(Kind item)
        {
            throw new System.NotImplementedException();
        }

        void IKindRepository.Add(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        void IKindRepository.Update(Kind item)
        {
            throw new System.NotImplementedException();
        }

        void IKindRepository.Update(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        void IKindRepository.Delete(Kind item)
        {
            throw new System.NotImplementedException();
        }

        void IKindRepository.Delete(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        Kind IKindRepository.GetOne(object key)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Explicit interface members win over the public ones for callers holding IKindRepository,
        /// so every call made through the interface throws NotImplementedException.
        /// </summary>
        IEnumerable<Kind> IKindRepository.GetAll()
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
