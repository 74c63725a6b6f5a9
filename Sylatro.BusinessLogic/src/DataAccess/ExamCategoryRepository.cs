/*
 * Stores and reads exam categories through the entity context that the inherited ContainerService
 * resolves. Writes commit with SaveChanges before they return. Reads materialize with ToList or
 * SingleOrDefault, so their results do not depend on the context afterwards. Lookup and delete
 * both match on the Guid Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using Unity;
using Sylatro.BusinessEntities;



namespace Sylatro.BusinessLogic.DataAccess
{
    /// <summary>
    /// Each method resolves a SylaTroLibraryEntities from Unity, so whether these calls share
    /// change tracking depends on that registration's lifetime.
    /// </summary>
    public class ExamCategoryRepository : MasterRepository<ExamCategory>, IExamCategoryRepository
    {
        public ExamCategoryRepository(IUnityContainer container)
            : base(container)
        {
        }

        public void Add(ExamCategory item)
        {
            SylaTroLibraryEntities container = ContainerService.Resolve<SylaTroLibraryEntities>();
            container.ExamCategories.AddObject(item);
            container.SaveChanges();
            // This runs only after SaveChanges succeeds, so a failed save leaves item's tracking
            // state as it was.
            item.MarkAsUnchanged();
        }

        public override IEnumerable<ExamCategory> GetAll()
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            var categories = from c in container.ExamCategories
                        select c;
            return categories.ToList();
        }

        public override ExamCategory GetOne(object key)
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            // key must hold a Guid. When no row matches, SingleOrDefault returns null; when more
            // than one matches, it throws InvalidOperationException.
            var categories = from c in container.ExamCategories
                        where c.Id == (Guid)key
                        select c;
            return categories.SingleOrDefault();
        }

        public override void Add(IEnumerable<ExamCategory> items)
        {
           var container = ContainerService.Resolve<SylaTroLibraryEntities>();
           foreach (var item in items)
           {
               container.ExamCategories.AddObject(item);
               item.MarkAsUnchanged();
           }
            // A single SaveChanges commits all the added items together. An empty sequence still
            // calls SaveChanges, which then has nothing to write.
            container.SaveChanges();
        }

      

        public override void Update(ExamCategory item)
        { 

            // Unlike ExamRepository.Update, this does not check that the row still exists before
            // handing item to ApplyChanges and saving.
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            container.ExamCategories.ApplyChanges(item);
            container.SaveChanges();
         
        }



        public override void Delete(ExamCategory item)
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            // The category is looked up in this context because DeleteObject works only on objects
            // the context tracks. When none is found, nothing is deleted and SaveChanges writes
            // nothing, without raising an error.
            var category = (from c in container.ExamCategories
                       where c.Id == item.Id
                        select c).SingleOrDefault();
            if (category != null) container.ExamCategories.DeleteObject(category);
            container.SaveChanges();
        }

}
}
