// The SQL Server stand-in: T-SQL text in PostgreSQL's dialect, by one general rule per construct.
// The text is read into tokens and parenthesised groups; each rule rewrites a construct wherever
// it stands, so the program's SQL strings stay as they are written.
//   (NOLOCK) and other table hints      dropped (PostgreSQL readers never block)
//   [name]                              "name" in lower case (the tables' names are lower case)
//   N'text'                             'text'
//   CONVERT(type, x) / CAST(x AS type)  CAST with the PostgreSQL type; to an integer type the value
//                                       is truncated first, as SQL Server does
//   ISNULL(a, b)                        COALESCE(a, b)
//   COUNT(x)                            an int, as SQL Server's COUNT gives (PostgreSQL's is bigint)
//   STUFF(s, i, n, r)                   overlay(s placing r from i for n); NULL when i lies outside s
//                                       or n is negative, as SQL Server gives
//   a + 'text', 'text' + a              a || 'text' (a string literal makes + a concatenation)
//   SELECT TOP n …                      SELECT … LIMIT n
//   (SELECT x FROM … FOR XML PATH(''))  the rows' values (XML-escaped) joined into one string
//   batches: DECLARE @v type = e, SELECT @v = e FROM …, SET @v = e, IF c … ELSE …, and several
//   SELECTs without ';' become one PostgreSQL statement per result set: a variable is replaced by
//   a scalar expression of its value (an assignment takes the last row's value, and keeps the value
//   when no row matches), and an IF's result sets are each arm's rows guarded by the condition.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.Data.SqlClient
{
    internal static class TSqlText
    {
        private enum Kind { Space, Word, Var, Str, Quoted, Bracket, Sym, Group }

        private sealed class Node
        {
            public Kind Kind;
            public string Text;
            public List<Node> Kids;
            public bool Is(string word) => Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            public bool IsSym(string sym) => Kind == Kind.Sym && Text == sym;
        }

        private static readonly HashSet<string> TableHints = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NOLOCK", "READUNCOMMITTED", "READCOMMITTED", "ROWLOCK", "PAGLOCK", "TABLOCK", "TABLOCKX", "UPDLOCK", "HOLDLOCK", "XLOCK", "READPAST", "NOWAIT", "SERIALIZABLE", "REPEATABLEREAD"
        };

        private static readonly HashSet<string> Continuations = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "UNION", "ALL", "EXCEPT", "INTERSECT" };

        public static string Translate(string sql)
        {
            List<Node> nodes;
            try
            {
                nodes = Parse(sql);
            }
            catch (FormatException)
            {
                // Text that cannot be read here (an unclosed string, comment or bracket, or an
                // unbalanced parenthesis) is sent on untranslated, so PostgreSQL reports the
                // error.
                return sql;
            }
            var first = nodes.FirstOrDefault(n => n.Kind != Kind.Space);
            if (first != null && (first.Is("DECLARE") || first.Is("IF") || first.Is("SELECT") || first.Is("SET")))
            {
                return Batch(nodes);
            }
            return Rewrite(nodes, Vars.Empty);
        }

        // ---------- reading ----------

        private static List<Node> Parse(string sql)
        {
            var stack = new Stack<List<Node>>();
            var current = new List<Node>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    current.Add(new Node { Kind = Kind.Space, Text = sql[start..i] });
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    current.Add(new Node { Kind = Kind.Space, Text = sql[start..i] });
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    if (end < 0) throw new FormatException();
                    i = end + 2;
                    current.Add(new Node { Kind = Kind.Space, Text = sql[start..i] });
                }
                else if (c == '\'' || ((c == 'N' || c == 'n' || c == 'E' || c == 'e') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !IsWordChar(sql[i - 1]))))
                {
                    i = c == '\'' ? i + 1 : i + 2;
                    while (true)
                    {
                        if (i >= sql.Length) throw new FormatException();
                        if (sql[i] == '\\' && (c == 'E' || c == 'e')) { i += 2; continue; }
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == '\'') { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    current.Add(new Node { Kind = Kind.Str, Text = sql[start..i] });
                }
                else if (c == '"' || c == '[')
                {
                    char close = c == '"' ? '"' : ']';
                    // A bracketed name ends at the first ], whereas SQL Server reads ]] inside
                    // brackets as one ]. So [a]]b] is one name there but not here.
                    int end = sql.IndexOf(close, i + 1);
                    if (end < 0) throw new FormatException();
                    i = end + 1;
                    // A "name" keeps its case while a [name] is lowered. "ItemCode" therefore
                    // misses a lower-case column in PostgreSQL, where SQL Server's usual
                    // case-insensitive collation would find it.
                    current.Add(new Node { Kind = c == '"' ? Kind.Quoted : Kind.Bracket, Text = sql[start..i] });
                }
                else if (c == '@' && i + 1 < sql.Length && (IsWordChar(sql[i + 1]) || sql[i + 1] == '@'))
                {
                    i++;
                    while (i < sql.Length && (IsWordChar(sql[i]) || sql[i] == '@')) i++;
                    current.Add(new Node { Kind = Kind.Var, Text = sql[start..i] });
                }
                else if (IsWordChar(c))
                {
                    while (i < sql.Length && IsWordChar(sql[i])) i++;
                    current.Add(new Node { Kind = Kind.Word, Text = sql[start..i] });
                }
                else if (c == '(')
                {
                    i++;
                    stack.Push(current);
                    current = new List<Node>();
                }
                else if (c == ')')
                {
                    i++;
                    if (stack.Count == 0) throw new FormatException();
                    var group = new Node { Kind = Kind.Group, Kids = current };
                    current = stack.Pop();
                    current.Add(group);
                }
                else
                {
                    i++;
                    if (i < sql.Length && (c == ':' && sql[i] == ':' || c == '|' && sql[i] == '|' || c == '<' && (sql[i] == '>' || sql[i] == '=') || (c == '>' || c == '!') && sql[i] == '=')) i++;
                    current.Add(new Node { Kind = Kind.Sym, Text = sql[start..i] });
                }
            }
            if (stack.Count != 0) throw new FormatException();
            return current;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

        // ---------- variables of a batch ----------

        private sealed class Vars
        {
            public static readonly Vars Empty = new Vars();
            public readonly Dictionary<string, (string Type, string Value)> Values = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
            public Vars Copy()
            {
                var copy = new Vars();
                foreach (var v in Values) copy.Values[v.Key] = v.Value;
                return copy;
            }
        }

        // ---------- expressions ----------

        private static string Raw(IEnumerable<Node> nodes) => string.Concat(nodes.Select(n => n.Kind == Kind.Group ? "(" + Raw(n.Kids) + ")" : n.Text));

        private static int Next(List<Node> nodes, int i)
        {
            for (int j = i + 1; j < nodes.Count; j++) if (nodes[j].Kind != Kind.Space) return j;
            return -1;
        }

        private static int Prev(List<Node> nodes, int i)
        {
            for (int j = i - 1; j >= 0; j--) if (nodes[j].Kind != Kind.Space) return j;
            return -1;
        }

        private static List<List<Node>> Split(List<Node> nodes, Func<Node, bool> at)
        {
            var parts = new List<List<Node>> { new List<Node>() };
            foreach (var n in nodes)
            {
                if (at(n)) parts.Add(new List<Node>());
                else parts[^1].Add(n);
            }
            return parts;
        }

        private static List<List<Node>> Args(Node group) => Split(group.Kids, n => n.IsSym(","));

        private static bool IsHints(Node group) =>
            group.Kids.Any(k => k.Kind == Kind.Word) && group.Kids.All(k => k.Kind == Kind.Space || k.IsSym(",") || k.Kind == Kind.Word && TableHints.Contains(k.Text));

        private static string Rewrite(List<Node> nodes, Vars vars)
        {
            var sb = new StringBuilder();
            string limit = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                int next = Next(nodes, i), prev = Prev(nodes, i);
                var after = next < 0 ? null : nodes[next];
                switch (node.Kind)
                {
                    case Kind.Group:
                        if (prev >= 0 && (nodes[prev].Kind == Kind.Word || nodes[prev].Kind == Kind.Bracket || nodes[prev].Kind == Kind.Quoted) && IsHints(node) && !nodes[prev].Is("WITH"))
                        {
                            // Lock-taking hints such as UPDLOCK, HOLDLOCK or TABLOCKX are dropped
                            // as well, so the locks SQL Server would take are not taken.
                            continue;
                        }
                        sb.Append(ForXml(node, vars) ?? "(" + Rewrite(node.Kids, vars) + ")");
                        break;
                    case Kind.Word when after != null && after.Kind == Kind.Group && (node.Is("CONVERT") || node.Is("CAST") || node.Is("STUFF") || node.Is("ISNULL")):
                        sb.Append(Function(node, after, vars));
                        i = next;
                        break;
                    // With OVER after it, COUNT is left alone and stays PostgreSQL's bigint,
                    // though SQL Server's windowed COUNT is an int too.
                    case Kind.Word when node.Is("COUNT") && after != null && after.Kind == Kind.Group && !(Next(nodes, next) >= 0 && nodes[Next(nodes, next)].Is("OVER")):
                        sb.Append("CAST(" + node.Text + "(" + Rewrite(after.Kids, vars) + ") AS int)");
                        i = next;
                        break;
                    case Kind.Word when node.Is("WITH") && after != null && after.Kind == Kind.Group && IsHints(after):
                        i = next;
                        break;
                    case Kind.Word when node.Is("TOP") && prev >= 0 && (nodes[prev].Is("SELECT") || nodes[prev].Is("DISTINCT") || nodes[prev].Is("ALL")) && after != null:
                        limit = after.Kind == Kind.Group ? Rewrite(after.Kids, vars) : after.Text;
                        i = next;
                        break;
                    case Kind.Bracket:
                        string name = node.Text[1..^1];
                        bool subscript = prev == i - 1 && (nodes[prev].Kind == Kind.Word || nodes[prev].Kind == Kind.Group || nodes[prev].Kind == Kind.Bracket || nodes[prev].Kind == Kind.Quoted)
                            || name.Length == 0 || char.IsDigit(name[0]) || name[0] == '@' || name[0] == '$' || name[0] == ':';
                        sb.Append(subscript ? node.Text : "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"");
                        break;
                    case Kind.Str:
                        sb.Append(node.Text[0] == 'N' || node.Text[0] == 'n' ? node.Text[1..] : node.Text);
                        break;
                    case Kind.Var when vars.Values.TryGetValue(node.Text, out var value):
                        sb.Append("(" + value.Value + ")");
                        break;
                    // Only a string literal beside + makes it ||. Two text columns joined with +
                    // stay +, and '1' + 1, which SQL Server computes as 2, becomes '1' || 1,
                    // giving '11'.
                    case Kind.Sym when node.Text == "+" && (prev >= 0 && nodes[prev].Kind == Kind.Str || after != null && after.Kind == Kind.Str):
                        sb.Append("||");
                        break;
                    default:
                        sb.Append(node.Text);
                        break;
                }
            }
            if (limit != null)
            {
                sb.Append(" LIMIT " + limit);
            }
            return sb.ToString();
        }

        private static string Function(Node name, Node group, Vars vars)
        {
            var args = Args(group);
            switch (name.Text.ToUpperInvariant())
            {
                case "CONVERT" when args.Count >= 2:
                    // A third CONVERT argument, the style, is dropped. CONVERT(varchar, d, 103)
                    // therefore gives PostgreSQL's default text form of d, not SQL Server's styled
                    // one.
                    return Cast(Rewrite(args[1], vars), Raw(args[0]));
                case "CAST":
                    int at = group.Kids.FindLastIndex(k => k.Is("AS"));
                    if (at < 0) break;
                    return Cast(Rewrite(group.Kids.GetRange(0, at), vars), Raw(group.Kids.Skip(at + 1)));
                case "STUFF" when args.Count == 4:
                    string text = Rewrite(args[0], vars), start = Rewrite(args[1], vars), length = Rewrite(args[2], vars);
                    return "CASE WHEN " + start + " BETWEEN 1 AND length(" + text + ") AND " + length + " >= 0 THEN overlay(" + text + " placing " + Rewrite(args[3], vars) + " from " + start + " for " + length + ") END";
                case "ISNULL":
                    // COALESCE takes its type from all of its arguments, while SQL Server's ISNULL
                    // gives the first argument's type and length.
                    return "COALESCE(" + Rewrite(group.Kids, vars) + ")";
            }
            return name.Text + "(" + Rewrite(group.Kids, vars) + ")";
        }

        /// <summary>A cast to a SQL Server type; to an integer type the value is truncated, as SQL Server does.</summary>
        private static string Cast(string expression, string type)
        {
            if (type == null) return expression;
            string t = type.Trim().Replace("[", "").Replace("]", "");
            string bare = new string(t.TakeWhile(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
            string size = t[bare.Length..].Trim();
            switch (bare)
            {
                case "int":
                case "integer":
                case "bigint":
                case "smallint":
                case "tinyint":
                    // tinyint becomes smallint, so values outside 0 to 255 that SQL Server rejects
                    // pass here: CAST(-1 AS tinyint) gives -1.
                    return "CAST(trunc(CAST(" + expression + " AS numeric)) AS " + (bare == "tinyint" ? "smallint" : bare == "integer" ? "int" : bare) + ")";
                case "bit":
                    // The result is an int, not a bit. PostgreSQL also has no numeric-to-boolean
                    // cast, so CONVERT(bit, 2.5), which SQL Server makes 1, fails here.
                    return "CAST(CAST(" + expression + " AS boolean) AS int)";
                case "date":
                    return "CAST(" + expression + " AS date)";
                case "time":
                    return "CAST(" + expression + " AS time)";
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    return "CAST(" + expression + " AS timestamp)";
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar":
                case "text":
                case "ntext":
                    // With no length, SQL Server's CAST and CONVERT to varchar keep 30 characters,
                    // while here the result is unbounded. char and nchar also lose their blank
                    // padding.
                    return "CAST(" + expression + " AS varchar" + (size.Length > 0 && !size.Contains("max", StringComparison.OrdinalIgnoreCase) ? size : "") + ")";
                case "float":
                    return "CAST(" + expression + " AS double precision)";
                case "money":
                    return "CAST(" + expression + " AS numeric(19,4))";
                case "uniqueidentifier":
                    return "CAST(" + expression + " AS uuid)";
                default:
                    return "CAST(" + expression + " AS " + t + ")";
            }
        }

        /// <summary>
        /// (SELECT x FROM … FOR XML PATH('')): the rows' values, XML-escaped and joined into one
        /// string (NULL when there are no rows). A named column or a row name wraps each value in
        /// its element. DISTINCT rows come sorted, as SQL Server's DISTINCT gives them.
        /// </summary>
        private static string ForXml(Node group, Vars vars)
        {
            var kids = group.Kids;
            int select = Next(kids, -1);
            if (select < 0 || !kids[select].Is("SELECT")) return null;
            int forAt = kids.FindIndex(k => k.Is("FOR"));
            if (forAt < 0) return null;
            int xml = Next(kids, forAt), path = xml < 0 ? -1 : Next(kids, xml), arg = path < 0 ? -1 : Next(kids, path);
            if (xml < 0 || !kids[xml].Is("XML") || path < 0 || !kids[path].Is("PATH") || arg < 0 || kids[arg].Kind != Kind.Group) return null;
            string row = string.Concat(kids[arg].Kids.Where(k => k.Kind == Kind.Str).Select(k => k.Text.TrimStart('N', 'n').Trim('\'')));
            int listStart = select + 1;
            bool distinct = false;
            int d = Next(kids, select);
            if (d >= 0 && kids[d].Is("DISTINCT"))
            {
                distinct = true;
                listStart = d + 1;
            }
            int from = kids.FindIndex(listStart, k => k.Is("FROM"));
            int listEnd = from >= 0 && from < forAt ? from : forAt;
            var list = kids.GetRange(listStart, listEnd - listStart);
            string column = "";
            int last = Prev(list, list.Count);
            int asAt = last < 0 ? -1 : Prev(list, last);
            if (asAt >= 0 && list[asAt].Is("AS") && (list[last].Kind == Kind.Word || list[last].Kind == Kind.Bracket || list[last].Kind == Kind.Quoted))
            {
                column = list[last].Text.Trim('[', ']', '"');
                list = list.GetRange(0, asAt);
            }
            string rest = from >= 0 && from < forAt ? Rewrite(kids.GetRange(from, forAt - from), vars) : "";
            string value = "replace(replace(replace(CAST(_xml.c AS text), '&', '&amp;'), '<', '&lt;'), '>', '&gt;')";
            // Only an AS alias wraps each value in an element, but SQL Server also wraps a bare
            // column. SELECT name … FOR XML PATH('') gives <name>…</name> there but plain values
            // here.
            if (column.Length > 0) value = "'<" + column + ">' || " + value + " || '</" + column + ">'";
            if (row.Length > 0) value = "'<" + row + ">' || " + value + " || '</" + row + ">'";
            return "(SELECT string_agg(" + value + ", ''" + (distinct ? " ORDER BY _xml.c" : "") + ") FROM (SELECT " + (distinct ? "DISTINCT " : "") + Rewrite(list, vars) + " AS c " + rest + ") _xml)";
        }

        // ---------- batches ----------

        private static string Batch(List<Node> nodes)
        {
            var pieces = new List<List<Node>>();
            var piece = new List<Node>();
            foreach (var node in nodes)
            {
                int prev = Prev(piece, piece.Count);
                int head = Next(piece, -1);
                bool starts = node.Is("DECLARE") || node.Is("IF") || node.Is("ELSE") || node.Is("SET") && !(head >= 0 && piece[head].Is("UPDATE"))
                    || node.Is("SELECT") && (prev < 0 || !(piece[prev].Kind == Kind.Word && Continuations.Contains(piece[prev].Text)));
                if (node.IsSym(";") || starts)
                {
                    if (piece.Any(n => n.Kind != Kind.Space)) pieces.Add(piece);
                    piece = new List<Node>();
                    if (node.IsSym(";")) continue;
                }
                piece.Add(node);
            }
            if (piece.Any(n => n.Kind != Kind.Space)) pieces.Add(piece);

            var results = new List<string>();
            var vars = new Vars();
            int at = 0;
            while (at < pieces.Count)
            {
                Run(pieces, ref at, vars, results);
            }
            // A batch with no result set still yields one empty result set here, where SQL Server
            // gives none.
            return results.Count == 0 ? "SELECT WHERE false" : string.Join(";\n", results);
        }

        /// <summary>Runs one statement of a batch: its variables change in vars, its result sets go to results.</summary>
        private static void Run(List<List<Node>> pieces, ref int at, Vars vars, List<string> results)
        {
            var piece = pieces[at++];
            int first = Next(piece, -1);
            var rest = piece.GetRange(first + 1, piece.Count - first - 1);
            if (piece[first].Is("DECLARE"))
            {
                foreach (var declaration in Split(rest, n => n.IsSym(",")))
                {
                    int name = Next(declaration, -1);
                    int type = Next(declaration, name);
                    if (type >= 0 && declaration[type].Is("AS")) type = Next(declaration, type);
                    int equals = declaration.FindIndex(n => n.IsSym("="));
                    string typeText = Raw(declaration.GetRange(type, (equals < 0 ? declaration.Count : equals) - type)).Trim();
                    string value = equals < 0 ? Cast("NULL", typeText) : Cast(Rewrite(declaration.GetRange(equals + 1, declaration.Count - equals - 1), vars), typeText);
                    vars.Values[declaration[name].Text] = (typeText, value);
                }
            }
            else if (piece[first].Is("SET") && Next(piece, first) >= 0 && piece[Next(piece, first)].Kind == Kind.Var)
            {
                int name = Next(piece, first);
                int equals = piece.FindIndex(n => n.IsSym("="));
                var v = piece[name].Text;
                vars.Values.TryGetValue(v, out var old);
                vars.Values[v] = (old.Type, Cast(Rewrite(piece.GetRange(equals + 1, piece.Count - equals - 1), vars), old.Type));
            }
            else if (piece[first].Is("SET"))
            {
                // A session option (SET NOCOUNT ON, …): nothing to run.
            }
            else if (piece[first].Is("SELECT") && IsAssignment(piece, first))
            {
                int from = piece.FindIndex(first + 1, n => n.Is("FROM"));
                var list = piece.GetRange(first + 1, (from < 0 ? piece.Count : from) - first - 1);
                string source = from < 0 ? "" : Rewrite(piece.GetRange(from, piece.Count - from), vars);
                var assigned = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
                foreach (var assignment in Split(list, n => n.IsSym(",")))
                {
                    int name = Next(assignment, -1);
                    int equals = assignment.FindIndex(n => n.IsSym("="));
                    var v = assignment[name].Text;
                    vars.Values.TryGetValue(v, out var old);
                    string expression = Cast(Rewrite(assignment.GetRange(equals + 1, assignment.Count - equals - 1), vars), old.Type);
                    // The value of the last row the query gives, as SQL Server assigns each row in
                    // turn, or the variable's own value when it gives none.
                    assigned[v] = (old.Type, "SELECT _set.v FROM (SELECT _rows.v, row_number() OVER () AS o FROM (SELECT " + expression + " AS v " + source + ") _rows UNION ALL SELECT " + (old.Value ?? "NULL") + ", 0) _set ORDER BY _set.o DESC LIMIT 1");
                }
                foreach (var a in assigned) vars.Values[a.Key] = a.Value;
            }
            else if (piece[first].Is("IF"))
            {
                string condition = "(" + Rewrite(rest, vars) + ")";
                var thenVars = vars.Copy();
                var thenResults = new List<string>();
                var elseVars = vars.Copy();
                var elseResults = new List<string>();
                if (at < pieces.Count) Run(pieces, ref at, thenVars, thenResults);
                if (at < pieces.Count && pieces[at][Next(pieces[at], -1)].Is("ELSE"))
                {
                    var elsePiece = pieces[at];
                    int word = Next(elsePiece, -1);
                    if (Next(elsePiece, word) >= 0)
                    {
                        pieces[at] = elsePiece.GetRange(word + 1, elsePiece.Count - word - 1);
                    }
                    else
                    {
                        at++;
                    }
                    if (at < pieces.Count) Run(pieces, ref at, elseVars, elseResults);
                }
                foreach (var name in thenVars.Values.Keys.Union(elseVars.Values.Keys).ToList())
                {
                    thenVars.Values.TryGetValue(name, out var a);
                    elseVars.Values.TryGetValue(name, out var b);
                    vars.Values[name] = (a.Type ?? b.Type, a.Value == b.Value ? a.Value : "CASE WHEN " + condition + " IS TRUE THEN (" + (a.Value ?? "NULL") + ") ELSE (" + (b.Value ?? "NULL") + ") END");
                }
                for (int i = 0; i < Math.Max(thenResults.Count, elseResults.Count); i++)
                {
                    var arms = new List<string>();
                    // An arm without a result set still lets the other arm's guarded rows through.
                    // IF c SELECT … with c false gives one empty result set here, where SQL Server
                    // gives none.
                    if (i < thenResults.Count) arms.Add("SELECT * FROM (" + thenResults[i] + ") _then WHERE " + condition + " IS TRUE");
                    if (i < elseResults.Count) arms.Add("SELECT * FROM (" + elseResults[i] + ") _else WHERE " + condition + " IS NOT TRUE");
                    results.Add(string.Join(" UNION ALL ", arms));
                }
            }
            else
            {
                results.Add(Rewrite(piece, vars).Trim());
            }
        }

        private static bool IsAssignment(List<Node> piece, int select)
        {
            int name = Next(piece, select);
            int equals = name < 0 ? -1 : Next(piece, name);
            return name >= 0 && piece[name].Kind == Kind.Var && !piece[name].Text.StartsWith("@@") && equals >= 0 && piece[equals].IsSym("=");
        }
    }
}
