using System.Collections.Generic;
using System.Linq;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public class KindRepository : MasterRepository<Kind>, IKindRepository
    {
        public KindRepository(IUnityContainer container):base(container)
        {
        }

        /// <summary>
        /// Reached through a KindRepository reference and, through the explicit member below,
        /// through IKindRepository.
        /// </summary>
        public void Add(Kind item)
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            container.Kinds.AddObject(item);
            container.SaveChanges();
        }

        /// <summary>
        /// This override is reached through the class type and through IKindRepository.GetAll below.
        /// </summary>
        public override IEnumerable<Kind> GetAll()
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            var kinds = from c in container.Kinds
                        select c;
            return kinds.ToList();
        }

        #region Implementation of IKindRepository

        void IKindRepository.Add(Kind item)
        {
            Add(item);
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
        /// so Add and GetAll hand on to the public members; the others throw NotImplementedException.
        /// </summary>
        IEnumerable<Kind> IKindRepository.GetAll()
        {
            return GetAll();
        }

        #endregion
    }
}
