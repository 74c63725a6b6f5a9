/*
 * Declares the exam storage that BCExams uses; unlike the other repository contracts, it has no
 * sequence form of Add.
 */
using System.Collections.Generic;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public interface IExamRepository
    {
        void Add(Exam item);
        void Update(Exam item);
        void Update(IEnumerable<Exam> items);
        void Delete(Exam item);
        void Delete(IEnumerable<Exam> items);
        Exam GetOne(object key);
        IEnumerable<Exam> GetAll();
    }
}
