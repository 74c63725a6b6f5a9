/*
 * Generic business component that forwards each CRUD call for one entity type to an injected
 * repository. The repository type has no constraint, so every call is bound with dynamic at
 * runtime against the actual repository object's methods. A missing or mismatched method therefore
 * fails only when that call is made.
 */
using System.Collections.Generic;
using Unity;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    public class AutoBusinessComponent<TBusinessEntity, TRepository> : IAutoBusinessComponent<TBusinessEntity>
    {
        /// <summary>
        /// Unity fills this by property injection when the component is built through the
        /// container; an instance created with new leaves it at its default.
        /// </summary>
        [Dependency]
        public TRepository Repository { get; set; }


        #region IAutoBusinessComponent<TBusinessEntity> Members

        public virtual void Add(TBusinessEntity item)
        {
            ((dynamic)Repository).Add(item);
        }

        public virtual void Update(TBusinessEntity item)
        {
            ((dynamic)Repository).Update(item);
        }

        public virtual void Delete(TBusinessEntity item)
        {
            ((dynamic)Repository).Delete(item);
        }

        public virtual TBusinessEntity GetOne(object key)
        {
            // A null key returns the default value without reaching the repository.
            if (key == null) return default(TBusinessEntity);
            return ((dynamic)Repository).GetOne(key);            
        }

        public virtual IEnumerable<TBusinessEntity> GetAll()
        {
            return ((dynamic)Repository).GetAll();
        }

        public virtual void Add(IEnumerable<TBusinessEntity> items)
        {
            ((dynamic)Repository).Add(items);
        }

        public virtual void Update(IEnumerable<TBusinessEntity> items)
        {
            ((dynamic)Repository).Update(items);
        }

        public virtual void Delete(IEnumerable<TBusinessEntity> items)
        {
            ((dynamic)Repository).Delete(items);
        }

        #endregion      
    }
}
