/*
 * Reads kinds with plain ADO.NET through a provider factory chosen by the configured provider
 * name, so the same code runs against any provider registered with DbProviderFactories. Only
 * GetAll works; every other member throws NotImplementedException. GetAll opens a connection, runs
 * a text query and maps each row to a new Kind. It then closes the reader and the connection and
 * returns the list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Unity;
using Sylatro.BusinessEntities;

namespace Sylatro.BusinessLogic.DataAccess
{
    public class KindADOFACRepository: IKindRepository
    {
        #region Implementation of IKindRepository

        public void Add(Kind item)
        {
            throw new NotImplementedException();
        }

        public void Add(IEnumerable<Kind> items)
        {
            throw new NotImplementedException();
        }

        public void Update(Kind item)
        {
            throw new NotImplementedException();
        }

        public void Update(IEnumerable<Kind> items)
        {
            throw new NotImplementedException();
        }

        public void Delete(Kind item)
        {
            throw new NotImplementedException();
        }

        public void Delete(IEnumerable<Kind> items)
        {
            throw new NotImplementedException();
        }

        public Kind GetOne(object key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The connection comes from the "SylatroLibrary" entry in the config file, so a missing
        /// entry throws NullReferenceException before any connection opens.
        /// </summary>
        public IEnumerable<Kind> GetAll()
        {


            List<Kind> answer = new List<Kind>();
            string databaseproviderName = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ProviderName;
            string databaseconnectionString = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString;
          
            // A provider name that is not registered makes GetFactory throw before any connection
            // is created.
            DbProviderFactory factory = DbProviderFactories.GetFactory(databaseproviderName);
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = databaseconnectionString;

            DbCommand command = connection.CreateCommand();
            command.CommandText = "select * from  kinds";
            command.CommandType = CommandType.Text;

            connection.Open();
      DbDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {

                Kind item = new Kind();
                // The cast throws InvalidCastException when Id is DBNull or not a Guid. Title and
                // Description use as string, so a DBNull there becomes null instead.
                item.Id = (Guid)reader["Id"];
                item.Title = reader["Title"] as string;
                item.Description = reader["Description"] as string;
                 answer.Add(item);
            }

      // The reader is closed before its connection. The returned list holds one Kind per row, and
      // it is empty when the table has no rows.
      reader.Close();
            connection.Close();

            return answer;
        }

        #endregion
    }
}
