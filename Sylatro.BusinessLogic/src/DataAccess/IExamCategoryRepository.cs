/*
 * Declares the category storage contract that BCExams depends on, with single and sequence writes,
 * untyped-key lookup and a full read; ExamCategoryRepository implements it.
 */
using System.Collections.Generic;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public interface IExamCategoryRepository
    {
        void Add(ExamCategory item);
        void Add(IEnumerable<ExamCategory> items);
        void Update(ExamCategory item);
        void Update(IEnumerable<ExamCategory> items);
        void Delete(ExamCategory item);
        void Delete(IEnumerable<ExamCategory> items);
        ExamCategory GetOne(object key);
        IEnumerable<ExamCategory> GetAll();
    }
}
