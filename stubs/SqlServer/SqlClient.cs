// The SQL Server stand-in: the members of Microsoft.Data.SqlClient that the program calls, handed on
// to Npgsql and the PostgreSQL server that `start` runs. Text is turned into PostgreSQL by TSql.
using System;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using Npgsql;

namespace Microsoft.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable, IAsyncDisposable
    {
        static SqlConnection() => TSql.Init();

        internal readonly NpgsqlConnection Inner;

        public SqlConnection(string connectionString) => Inner = new NpgsqlConnection(connectionString);

        public Task OpenAsync() => Inner.OpenAsync();

        public void Dispose() => Inner.Dispose();

        public ValueTask DisposeAsync() => Inner.DisposeAsync();
    }

    public class SqlCommand : NpgsqlCommand
    {
        public SqlCommand(string cmdText, SqlConnection connection) : base(cmdText, connection.Inner) { }

        public new async Task<SqlDataReader> ExecuteReaderAsync()
        {
            // Unlike SqlClient's ExecuteReaderAsync, which sends the text as written, this one
            // first rewrites the command into PostgreSQL through TSql.Prepare.
            TSql.Prepare(this);
            try
            {
                return new SqlDataReader(await base.ExecuteReaderAsync());
            }
            catch (PostgresException e)
            {
                throw new SqlException(e.MessageText, e);
            }
        }
    }

    public class SqlParameter : NpgsqlParameter
    {
        public SqlParameter() { }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            // SqlDbType is only stored here and does not set the type the value is sent as, unlike
            // in SqlClient.
            SqlDbType = dbType;
        }

        public SqlDbType SqlDbType { get; set; }

        /// <summary>The table type of a Structured parameter, whose columns the rows meet by position.</summary>
        public string TypeName { get; set; }
    }

    public sealed class SqlDataReader : IDisposable, IAsyncDisposable
    {
        private readonly NpgsqlDataReader _reader;

        internal SqlDataReader(NpgsqlDataReader reader) => _reader = reader;

        public object this[string name] => _reader[name];

        public Task<bool> ReadAsync() => _reader.ReadAsync();

        public bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);

        public object GetValue(int ordinal) => _reader.GetValue(ordinal);

        public void Dispose() => _reader.Dispose();

        public ValueTask DisposeAsync() => _reader.DisposeAsync();
    }

    public sealed class SqlException : DbException
    {
        internal SqlException(string message, Exception inner) : base(message, inner) { }
    }
}
