/*
 * Pairs a Database with one prepared DbCommand, so callers set and read parameters by name through
 * the indexer and then run the command as a table query, a non-query or a scalar query. Values set
 * through the indexer stay on the command, so running it again reuses them unless they are
 * overwritten.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Transactions;
using System.Data.Common;
using System.Data.SqlClient;

namespace Spitfire.Sql
{
    public sealed class SqlProcedure
    {
        private Database _database;
        private DbCommand _command;

        public SqlProcedure(Database database, DbCommand command)
        {
            _database = database;
            _command = command;
        }

        /// <summary>
        /// Reading after execution returns the command's current parameter value, which includes
        /// output parameters the database filled in.
        /// </summary>
        public object this[string name]
        {
            get { return _database.GetParameterValue(_command, name); }
            set { _database.SetParameterValue(_command, name, value); }
        }

        public DataTable ExecuteTable()
        {
            // Only the first result table is returned; any further result sets are dropped.
            var result = _database.ExecuteDataSet(_command);
            return result.Tables[0];
        }

        public void ExecuteNonQuery()
        {
            _database.ExecuteNonQuery(_command);
        }

        public object ExecuteScalar()
        {
            return _database.ExecuteScalar(_command);
        }
    }
}
