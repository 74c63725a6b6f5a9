using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    /// <summary>
    /// Contract for persisting students, so business logic can take any store through injection
    /// instead of one fixed backend.
    /// </summary>
    public interface IStudentRepository
    {
        void Add(Student item);
    }

   
}
