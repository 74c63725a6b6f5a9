/*
 * Reads kinds through the Enterprise Library Data Access Block, using the Database that Unity
 * injects. Every member except GetAll throws NotImplementedException. GetAll builds a row mapper
 * that fills Kind properties from the columns of the same name and runs a text query through it.
 */
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public class KindDABRepository : IKindRepository
    {
        private Database database;
        /// <summary>
        /// Unity fills this property from the Database registration named "SylatroLibrary";
        /// without that named registration GetAll has no database to query.
        /// </summary>
        [Dependency("SylatroLibrary")]
        public Database SylatroLibraryDB {
          get { return database; }
            set { database = value; }
        }

        public void Add(Kind item)
        {
            throw new System.NotImplementedException();
        }

        public void Add(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        public void Update(Kind item)
        {
            throw new System.NotImplementedException();
        }

        public void Update(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(Kind item)
        {
            throw new System.NotImplementedException();
        }

        public void Delete(IEnumerable<Kind> items)
        {
            throw new System.NotImplementedException();
        }

        public Kind GetOne(object key)
        {
            throw new System.NotImplementedException();
        }

        public IEnumerable<Kind> GetAll()
        {
            // MapAllProperties maps each settable public property of Kind to the column with the
            // matching name, so renaming a property or a column breaks the mapping.
            IRowMapper<Kind> mapper = MapBuilder<Kind>.MapAllProperties()
                
                .Build();

            // The query runs on the injected Database, so a null SylatroLibraryDB makes this line
            // throw NullReferenceException.
            IEnumerable<Kind> answer = SylatroLibraryDB.ExecuteSqlStringAccessor(
                "select * from  kinds", mapper);

            return answer;
        }
    }
}
