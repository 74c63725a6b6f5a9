/*
 * Adds a student by handing it to the Unity-injected student repository; nothing else is checked
 * or changed.
 */
using Unity;
using Sylatro.BusinessEntities;
using Sylatro.BusinessLogic.DataAccess;

namespace Sylatro.BusinessLogic.BusinessComponents
{
    public class BCShool:IBCSchool
    {
        [Dependency]
        public IStudentRepository StudentRepository { get; set; }

        public void AddStudent(Student item)
        {
            StudentRepository.Add(item);
        }


    }
}
