/*
 * Runs a query on the order database (SQL Server) and returns its rows as a DataTable; the values
 * go in as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Service.Core
{
    public class SqlDataAccess : IDisposable
    {
        private readonly SqlConnection _connection;

        public SqlDataAccess(string connectionString)
        {
            _connection = new SqlConnection(connectionString);
        }

        public DataTable ExecuteQuery(string sql, List<SqlParameter> parameters = null)
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();
            using (var command = new SqlCommand(sql, _connection))
            {
                if (parameters != null)
                    command.Parameters.AddRange(parameters.ToArray());
                var table = new DataTable();
                using (var adapter = new SqlDataAdapter(command))
                    adapter.Fill(table);
                return table;
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
