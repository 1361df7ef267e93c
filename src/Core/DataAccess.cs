using System;
using System.Data;
using System.Data.Common;

namespace TrackIt.Core.Credential
{
    /// <summary>The security credentials that a caller hands to a component.</summary>
    [Serializable()]
    public class SecurityCredentials
    {
    }
}

namespace TrackIt.Core.DataAccess
{
    /// <summary>
    /// A session on the database: runs SQL on the open ADO.NET connection
    /// that the caller hands in.
    /// </summary>
    public class DBSession
    {
        private DbConnection _connection;

        public DBSession(DbConnection connection) { _connection = connection; }

        /// <summary>Runs a query; its rows are the first table of the DataSet.</summary>
        public DataSet ExecuteQuery(String sql)
        {
            using (DbCommand command = CreateCommand(sql))
            using (DbDataReader reader = command.ExecuteReader())
            {
                DataSet dataSet = new DataSet();
                dataSet.EnforceConstraints = false;
                dataSet.Load(reader, LoadOption.OverwriteChanges, "Table");
                return dataSet;
            }
        }

        /// <summary>Runs a statement and returns the number of rows it changed.</summary>
        public int ExecuteNonQuery(String sql)
        {
            using (DbCommand command = CreateCommand(sql))
            {
                return command.ExecuteNonQuery();
            }
        }

        private DbCommand CreateCommand(String sql)
        {
            DbCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }
    }
}
