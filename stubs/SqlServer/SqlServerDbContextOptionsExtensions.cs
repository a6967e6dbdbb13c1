// The SQL Server stand-in: UseSqlServer hands EF Core to Npgsql's provider, with SQL Server's
// case-insensitive names (lower-case tables and columns) and its T-SQL text turned into PostgreSQL.
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            TSql.Init();
            // Unlike the SQL Server provider, this builds Npgsql's provider and lower-cases table
            // and column names. It also rewrites reader and non-query commands through
            // TSql.Prepare before they run.
            return optionsBuilder.UseNpgsql(connectionString).UseLowerCaseNamingConvention().AddInterceptors(new TSqlInterceptor());
        }

        private sealed class TSqlInterceptor : DbCommandInterceptor
        {
            public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
            {
                TSql.Prepare(command);
                return result;
            }

            public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
            {
                TSql.Prepare(command);
                return ValueTask.FromResult(result);
            }

            public override InterceptionResult<int> NonQueryExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<int> result)
            {
                TSql.Prepare(command);
                return result;
            }

            public override ValueTask<InterceptionResult<int>> NonQueryExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
            {
                TSql.Prepare(command);
                return ValueTask.FromResult(result);
            }
        }
    }
}
