/*
 * Declares CRUD for students with single and sequence writes, untyped-key lookup and a full read;
 * BCShool uses only the single Add.
 */
using System.Collections.Generic;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public interface IStudentRepository
    {
        void Add(Student item);
        void Add(IEnumerable<Student> items);
        void Update(Student item);
        void Update(IEnumerable<Student> items);
        void Delete(Student item);
        void Delete(IEnumerable<Student> items);
        Student GetOne(object key);
        IEnumerable<Student> GetAll();
    }
}
