/*
 * Contract for adding a student, implemented by BCShool.
 */
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    public interface IBCSchool
    {
        void AddStudent(Student item);
    }
}
