/*
 * Serves as a base for repositories that also need an Enterprise Library Database. The constructor
 * resolves the default, unnamed Database registration from Unity and keeps it in
 * SylatroLibraryDatabase.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Unity;

namespace Sylatro.BusinessLogic.DataAccess
{
    public abstract class MasterDAABRepository<T> : MasterRepository<T>
    {

      private Database database;
       public Database SylatroLibraryDatabase
        {
           get { return database; }
         set { database = value; }
        }

        public MasterDAABRepository(IUnityContainer container) : base(container)
        {
            SylatroLibraryDatabase = container.Resolve<Database>();

        }
    }
}
