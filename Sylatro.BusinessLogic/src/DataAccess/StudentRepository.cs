/*
 * Adds students through the SkySchoolContainer entity context, committing at once; all other
 * IStudentRepository members come from the MasterRepository base.
 */
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public class StudentRepository:MasterRepository<Student>, IStudentRepository
    {
        public StudentRepository(IUnityContainer container):base(container)
        {
        }

        public override void Add(Student item)
        {
            SkySchoolContainer context = ContainerService.Resolve<SkySchoolContainer>();
            context.Students.AddObject(item);
            context.SaveChanges();
        }
    }
}
