// The SQL Server stand-in: turns the T-SQL text and stored procedure calls that the program writes
// into PostgreSQL, by general rules, and hands table-valued parameters on as jsonb.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Data.SqlClient
{
    public static class TSql
    {
        private static readonly ConcurrentDictionary<string, string[]> TableTypeColumns = new ConcurrentDictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>DateTime values behave as SQL Server's datetime: no time zone kind is checked.</summary>
        public static void Init() => AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

        /// <summary>Makes a command that the program wrote for SQL Server runnable on PostgreSQL.</summary>
        public static void Prepare(DbCommand command)
        {
            if (command.CommandType == CommandType.StoredProcedure)
            {
                command.CommandText = Call(command.CommandText, command.Parameters.Cast<DbParameter>().Select(p => p.ParameterName.TrimStart('@')).Select(n => (n, "@" + n)));
                command.CommandType = CommandType.Text;
            }
            else
            {
                command.CommandText = Translate(command.CommandText);
            }
            foreach (DbParameter parameter in command.Parameters)
            {
                if (parameter.Value is DataTable table && parameter is NpgsqlParameter npgsqlParameter)
                {
                    npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Jsonb;
                    npgsqlParameter.Value = Rows(table, (parameter as SqlParameter)?.TypeName, (NpgsqlConnection)command.Connection);
                }
            }
        }

        private static readonly Regex Exec = new Regex(@"^\s*exec(?:ute)?\s+(?<proc>[\w.\[\]]+)(?<args>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>T-SQL text in PostgreSQL's dialect.</summary>
        public static string Translate(string sql)
        {
            var exec = Exec.Match(sql);
            if (exec.Success)
            {
                var args = exec.Groups["args"].Value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(a => a.Split('=', 2, StringSplitOptions.TrimEntries))
                    .Select(a => (a[0].TrimStart('@'), a.Length > 1 ? a[1] : a[0]));
                return Call(exec.Groups["proc"].Value, args);
            }
            return TSqlText.Translate(sql);
        }

        /// <summary>A stored procedure stands as a function: its call, with arguments by name.</summary>
        private static string Call(string procedure, IEnumerable<(string Name, string Value)> args) =>
            "SELECT * FROM " + procedure.Replace("[", "").Replace("]", "") + "(" + string.Join(", ", args.Select(a => a.Name + " => " + a.Value)) + ")";

        /// <summary>
        /// The rows of a table-valued parameter as a jsonb array of objects. As SQL Server does, the
        /// columns meet the table type's columns by position.
        /// </summary>
        private static string Rows(DataTable table, string typeName, NpgsqlConnection connection)
        {
            var names = typeName == null ? null : TableTypeColumns.GetOrAdd(typeName, t => ColumnsOf(t, connection));
            var rows = new JArray();
            foreach (DataRow row in table.Rows)
            {
                var item = new JObject();
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    string name = names != null && i < names.Length ? names[i] : table.Columns[i].ColumnName.ToLowerInvariant();
                    item[name] = row.IsNull(i) ? JValue.CreateNull() : JToken.FromObject(row[i]);
                }
                rows.Add(item);
            }
            return rows.ToString(Formatting.None);
        }

        private static string[] ColumnsOf(string typeName, NpgsqlConnection connection)
        {
            using var command = new NpgsqlCommand("SELECT a.attname FROM pg_type t JOIN pg_attribute a ON a.attrelid = t.typrelid WHERE t.oid = to_regtype(@type) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum", connection);
            command.Parameters.AddWithValue("type", typeName);
            var names = new List<string>();
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
            }
            return names.Count == 0 ? null : names.ToArray();
        }
    }
}
