// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data (Enterprise Library Data block), which can't be had here.
// It hands on to MySqlConnector: databases are the host's connection strings, the default one named by
// <dataConfiguration defaultDatabase="..." />.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string _connectionString;

        public Database(string connectionString)
        {
            _connectionString = connectionString;
        }

        internal string ConnectionString { get { return _connectionString; } }

        public DbConnection CreateConnection()
        {
            return new MySqlConnection(_connectionString);
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return FindParameter(command, name).Value;
        }

        public void SetParameterValue(DbCommand command, string name, object value)
        {
            FindParameter(command, name).Value = value ?? DBNull.Value;
        }

        private static DbParameter FindParameter(DbCommand command, string name)
        {
            var parameter = command.Parameters.Cast<DbParameter>()
                .FirstOrDefault(p => string.Equals(p.ParameterName.TrimStart('@'), name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
            if (parameter == null)
            {
                throw new ArgumentException(string.Format("Procedure {0} has no parameter {1}.", command.CommandText, name));
            }
            return parameter;
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            return ExecuteDataSet(new MySqlCommand(commandText) { CommandType = commandType });
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            return Execute(command, c =>
            {
                var result = new DataSet();
                new MySqlDataAdapter((MySqlCommand)c).Fill(result);
                return result;
            });
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(new MySqlCommand(commandText) { CommandType = commandType });
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Execute(command, c => c.ExecuteNonQuery());
        }

        public object ExecuteScalar(DbCommand command)
        {
            return Execute(command, c => c.ExecuteScalar());
        }

        private T Execute<T>(DbCommand command, Func<DbCommand, T> execute)
        {
            using (var connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return execute(command);
            }
        }
    }

    public static class DatabaseFactory
    {
        public static Database CreateDatabase()
        {
            var settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The dataConfiguration section naming the default database is missing.");
            }
            return CreateDatabase(settings.DefaultDatabase);
        }

        /// <summary>
        /// The connection string's providerName is never read: every database created here is the
        /// MySQL-backed Database above. Enterprise Library instead picks the database class from
        /// the provider, for example SqlDatabase for System.Data.SqlClient and a generic database
        /// otherwise.
        /// </summary>
        public static Database CreateDatabase(string name)
        {
            var connectionString = ConfigurationManager.ConnectionStrings[name];
            if (connectionString == null)
            {
                throw new ConfigurationErrorsException(string.Format("The connection string {0} is missing.", name));
            }
            return new Database(connectionString.ConnectionString);
        }
    }

    public class DatabaseSettings : ConfigurationSection
    {
        [ConfigurationProperty("defaultDatabase", IsRequired = true)]
        public string DefaultDatabase { get { return (string)this["defaultDatabase"]; } }
    }

    /// <summary>Derives each procedure's declared parameters once and hands copies of them to its commands.</summary>
    public class ParameterCache
    {
        private readonly Dictionary<string, MySqlParameter[]> _cache = new Dictionary<string, MySqlParameter[]>();

        public void SetParameters(DbCommand command, Database database)
        {
            var key = database.ConnectionString + ":" + command.CommandText;
            MySqlParameter[] parameters;
            lock (_cache)
            {
                if (!_cache.TryGetValue(key, out parameters))
                {
                    using (var connection = (MySqlConnection)database.CreateConnection())
                    {
                        connection.Open();
                        var derive = new MySqlCommand(command.CommandText, connection) { CommandType = CommandType.StoredProcedure };
                        MySqlCommandBuilder.DeriveParameters(derive);
                        parameters = derive.Parameters.Cast<MySqlParameter>().ToArray();
                        derive.Parameters.Clear();
                    }
                    _cache[key] = parameters;
                }
            }
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter.Clone());
            }
        }
    }
}
