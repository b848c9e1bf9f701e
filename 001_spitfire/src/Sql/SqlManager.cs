/*
 * Wraps an Enterprise Library Database, created either from a named configuration entry or from
 * the default one. GetProcedure prepares stored procedure commands, with parameters filled from a
 * static cache that all instances share, and hands them out as SqlProcedure objects. The other
 * methods run SQL text, bulk-copy a DataTable into SQL Server, or read a single table back
 * directly on the wrapped database.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Transactions;
using System.Data.Common;
using System.Data.SqlClient;

namespace Spitfire.Sql
{
    public sealed class SqlManager
    {
        private Database _database;
        /// <summary>
        /// Static, so parameter information gathered for a procedure by one manager is reused by
        /// every other manager in the process.
        /// </summary>
        private static ParameterCache ParameterCache = new ParameterCache();

        public SqlManager(string name)
        {
            _database = DatabaseFactory.CreateDatabase(name);
        }

        public SqlManager()
        {
            _database = DatabaseFactory.CreateDatabase();
        }

        /// <summary>
        /// Every parameter starts as DBNull, so callers only set what they need and the rest reach
        /// the database as NULL; Xml parameters get size -1, the SqlClient convention for unlimited
        /// length.
        /// </summary>
        public SqlProcedure GetProcedure(string name)
        {
            var command = _database.GetStoredProcCommand(name);
            ParameterCache.SetParameters(command, _database);

            foreach (DbParameter parameter in command.Parameters)
            {
                parameter.Value = System.DBNull.Value;
                if (parameter.DbType == DbType.Xml)
                {
                    parameter.Size = -1;
                }
            }

            return new SqlProcedure(_database, command);
        }

        /// <summary>
        /// Runs raw command text and returns the affected row count reported by the database.
        /// </summary>
        public int ExecuteNonQuery(string commandText)
        {
            return _database.ExecuteNonQuery(CommandType.Text, commandText);
        }

        /// <summary>
        /// Copies every row of the table into the server table named by table.TableName, mapping
        /// columns by identical name, so each DataTable column must exist in the destination; the
        /// cast throws InvalidCastException if the configured database does not create a
        /// SqlConnection.
        /// </summary>
        public void ExecuteBulkLoad(DataTable table, SqlBulkCopyOptions options)
        {
            using (SqlConnection conn = (SqlConnection)_database.CreateConnection())
            {
                conn.Open();

                // A null transaction here means the copy runs without an external SqlTransaction.
                using (SqlBulkCopy sbc = new SqlBulkCopy(conn, options, null))
                {
                    sbc.DestinationTableName = table.TableName;
                    foreach (DataColumn column in table.Columns)
                    {
                        sbc.ColumnMappings.Add(
                            column.ColumnName, column.ColumnName);
                    }
                    sbc.WriteToServer(table);
                }

            }

        }

        /// <summary>
        /// Returns only the first table of the result; a statement that produces no result set
        /// makes Tables[0] throw.
        /// </summary>
        public DataTable ExecuteDataTable(string sql)
        {
            var result = _database.ExecuteDataSet(CommandType.Text, sql);
            return result.Tables[0];
        }
    }
}
