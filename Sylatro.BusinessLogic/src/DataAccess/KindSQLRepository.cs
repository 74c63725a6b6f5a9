using System;
using System.Collections.Generic;
using System.Linq;
using Sylatro.BusinessEntities;
using Unity;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace Sylatro.BusinessLogic.DataAccess
{
    /// <summary>
    /// Item categories read and written with direct SQL commands against the "SylatroLibrary"
    /// connection string; each call opens and closes its own connection.
    /// </summary>
    public class KindSQLRepository:IKindRepository
    {
        #region IKindRepository Members

        public void Add(Kind item)
        {
            String connectionString = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString;
            SqlConnection con1 = new SqlConnection(connectionString);

            // The insert lists no columns, so the values must stay in the table's column order:
            // id, title, description.
            SqlCommand cmd = new SqlCommand("insert into kinds values (@id, @title, @description)", con1);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@id", item.Id);
            cmd.Parameters.AddWithValue("@title", item.Title);
            cmd.Parameters.AddWithValue("@description", (object)item.Description ?? DBNull.Value);

            try
            {
                //Abrir la conexion
                con1.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                //manejo de excepciones
                throw;
            }
            finally
            {
                //Cerrar la conexion
                con1.Close();
            }
        }

        /// <summary>
        /// Inserts all items in one ReadCommitted transaction, so either every row is stored or,
        /// after a failure, none are and the error is rethrown.
        /// </summary>
        public void Add(IEnumerable<Kind> items)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString;

            SqlConnection con1 = new SqlConnection(connectionString);

            SqlCommand cmd = new SqlCommand("insert into kinds values (@id, @title, @description)", con1);
            cmd.CommandType = CommandType.Text;
            // Parameters are declared once with fixed types and only their values change per item;
            // titles are sized 50 and descriptions 250.
            cmd.Parameters.Add("@id", SqlDbType.UniqueIdentifier);
            cmd.Parameters.Add("@title", SqlDbType.VarChar, 50);
            cmd.Parameters.Add("@description", SqlDbType.VarChar, 250);
            
            SqlTransaction tr = null;
            
            try
            {
                //Abrir la conexion
                con1.Open();
                // The transaction starts only after Open succeeds, so tr stays null if opening
                // fails and the rollback is then skipped.
                tr = con1.BeginTransaction(IsolationLevel.ReadCommitted);                
                cmd.Transaction = tr;
                foreach (Kind item in items)
                {
                    cmd.Parameters["@id"].Value = item.Id;
                    cmd.Parameters["@title"].Value = item.Title;
                    cmd.Parameters["@description"].Value = (object)item.Description ?? DBNull.Value;
                    cmd.ExecuteNonQuery();
                }
                // Reached only when every insert succeeded; an empty sequence commits an empty
                // transaction.
                tr.Commit();
            }
            catch (Exception ex)
            {
                //manejo de excepciones
                if (tr != null)
                    tr.Rollback();
                throw;
            }
            finally
            {
                //Cerrar la conexion
                con1.Close();
            }
            
        }

        public void Update(Kind item)
        {
            throw new NotImplementedException();
        }

        public void Update(IEnumerable<Kind> items)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the Id is sent; deleting an Id with no row affects nothing and raises no error.
        /// </summary>
        public void Delete(BusinessEntities.Kind item)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString;            
            SqlConnection con1 = new SqlConnection(connectionString);            
            SqlCommand cmd = new SqlCommand("delete from Kinds where Id=@Id", con1);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Id", item.Id);
            try
            {
                //Abrir la conexion
                con1.Open();                
                cmd.ExecuteNonQuery();                
            }
            catch (Exception ex)
            {
                //manejo de excepciones
                throw;
            }
            finally
            {
                //Cerrar la conexion
                con1.Close();
            }
        }

        public void Delete(IEnumerable<Kind> items)
        {
            foreach (Kind item in items)
                Delete(item);
        }

        /// <summary>
        /// Returns null when no row matches the key; an error in the query is rethrown.
        /// </summary>
        public Kind GetOne(object key)
        {
            Kind kind = null;
            string connectionString = ConfigurationManager.ConnectionStrings["SylatroLibrary"].ConnectionString;
            SqlConnection con1 = new SqlConnection(connectionString);

            SqlCommand cmd = new SqlCommand("select * from Kinds where Id=@Id", con1);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Id", key);            
            try
            {
                //Abrir la conexion
                con1.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                // If several rows match, the last row read wins.
                while (dr.Read())
                {
                    kind = new Kind();
                    // Id must be a uniqueidentifier column, otherwise this cast throws.
                    kind.Id = (Guid)dr["Id"];
                    // A database NULL becomes a null string through "as string".
                    kind.Description = dr["Description"] as string;
                    kind.Title = dr["Title"] as string;
                }
                dr.Close();
                
            }
            catch (Exception ex)
            {
                //manejo de excepciones
                throw;
            }
            finally
            {
                //Cerrar la conexion
                con1.Close();
            }
            return kind;
        }

        public IEnumerable<Kind> GetAll()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
