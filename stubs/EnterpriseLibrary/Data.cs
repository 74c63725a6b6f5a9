// Stand-in for the Enterprise Library Data Access Application Block (not served): only the members
// this program calls, run through ADO.NET.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory factory;

        protected Database(string connectionString, DbProviderFactory factory)
        {
            this.connectionString = connectionString;
            this.factory = factory;
        }

        /// <summary>
        /// Lazy: the SQL runs each time the result is enumerated.
        /// </summary>
        public IEnumerable<TResult> ExecuteSqlStringAccessor<TResult>(string sqlString, IRowMapper<TResult> rowMapper)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = connectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sqlString;
                using (IDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        yield return rowMapper.MapRow(reader);
            }
        }
    }

    public interface IRowMapper<TResult>
    {
        TResult MapRow(IDataRecord row);
    }

    /// <summary>
    /// Maps each public property to the column of the same name; a property without a column fails.
    /// </summary>
    public class MapBuilder<TResult> : IRowMapper<TResult> where TResult : new()
    {
        public static MapBuilder<TResult> MapAllProperties()
        {
            return new MapBuilder<TResult>();
        }

        public IRowMapper<TResult> Build()
        {
            return this;
        }

        public TResult MapRow(IDataRecord row)
        {
            TResult result = new TResult();
            foreach (var property in typeof(TResult).GetProperties())
            {
                object value = row[row.GetOrdinal(property.Name)];
                property.SetValue(result, value is DBNull ? null : value, null);
            }
            return result;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, SqlClientFactory.Instance)
        {
        }
    }
}
