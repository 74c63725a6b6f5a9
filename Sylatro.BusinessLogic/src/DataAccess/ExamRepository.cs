/*
 * Reads and writes exams through the entity context that the inherited ContainerService resolves
 * on each call. Reads include each exam's ExamCategory and return materialized results. Update and
 * Delete first look the exam up by Id in that context: Update throws when it is gone, and Delete
 * then does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
  public  class ExamRepository: MasterRepository<Exam>,IExamRepository
    {
        public ExamRepository(IUnityContainer container)
            : base(container)
        {
        }

        public override Exam GetOne(object key)
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            // Include loads the related ExamCategory together with the exam. key must hold a Guid,
            // and no match returns null.
            return (from c in container.Exams.Include("ExamCategory")
                         where c.Id == (Guid)key
                         select c).SingleOrDefault();
        }

        public override void Add(Exam item)
        {
            SylaTroLibraryEntities container = ContainerService.Resolve<SylaTroLibraryEntities>();
            container.Exams.AddObject(item);
            container.SaveChanges();
            item.MarkAsUnchanged();
        }


        public override void Update(Exam item)
        {
            SylaTroLibraryEntities container = ContainerService.Resolve<SylaTroLibraryEntities>();
            //check if it has been deleted
            var actualItem = (from c in container.Exams
                              where c.Id == item.Id
                             
                              select c).FirstOrDefault();
            // A missing row throws DeletedRowInaccessibleException before anything is written.
            if (actualItem == null)
                throw new DeletedRowInaccessibleException("This record have been deleted by another user.");
        
            // ApplyCurrentValues copies item's scalar values onto the exam that the query above
            // loaded into this context. Without that load, the context would track no exam with
            // this key.
            container.Exams.ApplyCurrentValues(item);
           
            container.SaveChanges();
            item.MarkAsUnchanged();
        }

        public override void Delete(Exam item)
        {
            SylaTroLibraryEntities container = ContainerService.Resolve<SylaTroLibraryEntities>();
            var exam = (from c in container.Exams
                        where c.Id == item.Id
                        select c).SingleOrDefault();
            if (exam != null) container.Exams.DeleteObject(exam);
            container.SaveChanges();
        }

        public override IEnumerable<Exam> GetAll()
        {
            var container = ContainerService.Resolve<SylaTroLibraryEntities>();
            var exams = from c in container.Exams.Include("ExamCategory")
                        select c;
            return exams.ToList();
        }
    }
}
