// Stand-in for SQL Server: splits a T-SQL batch into statements and rewrites the T-SQL forms that the
// project's SQL uses into SQLite's dialect.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class Translator
    {
        private static readonly HashSet<string> StatementStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "BACKUP"
        };

        private static readonly HashSet<string> SetOperators = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "UNION", "ALL", "EXCEPT", "INTERSECT"
        };

        /// <summary>
        /// Splits a batch at ';' and, as T-SQL allows, before a statement keyword at the top level that starts
        /// a new statement (not after a set operator, and not the SELECT of an INSERT ... SELECT).
        /// </summary>
        public static List<string> Split(string batch)
        {
            var statements = new List<string>();
            var current = new StringBuilder();
            int depth = 0;
            string previousWord = null;
            for (int i = 0; i < batch.Length;)
            {
                char c = batch[i];
                int end = i + 1;
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    while (end < batch.Length)
                    {
                        if (batch[end++] != close) continue;
                        if (end < batch.Length && batch[end] == close) end++;
                        else break;
                    }
                    previousWord = null;
                }
                else if (c == '-' && i + 1 < batch.Length && batch[i + 1] == '-')
                {
                    while (end < batch.Length && batch[end] != '\n') end++;
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    while (end < batch.Length && (char.IsLetterOrDigit(batch[end]) || batch[end] == '_' || batch[end] == '@')) end++;
                    string word = batch.Substring(i, end - i);
                    string text = current.ToString().TrimStart();
                    if (depth == 0 && StatementStarts.Contains(word) && text.Length > 0
                        && !(previousWord != null && SetOperators.Contains(previousWord))
                        && !(word.Equals("SELECT", StringComparison.OrdinalIgnoreCase) && text.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase) && !Regex.IsMatch(text, @"\bVALUES\b", RegexOptions.IgnoreCase)))
                    {
                        statements.Add(text);
                        current.Clear();
                    }
                    previousWord = word;
                }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ';' && depth == 0)
                {
                    statements.Add(current.ToString().Trim());
                    current.Clear();
                    i = end;
                    continue;
                }
                current.Append(batch, i, end - i);
                i = end;
            }
            statements.Add(current.ToString().Trim());
            return statements.FindAll(x => x.Length > 0);
        }

        /// <summary>Rewrites one T-SQL statement for SQLite.</summary>
        public static string Translate(string sql)
        {
            // Only tables appear, all under schema 'dbo' and with no TABLE_CATALOG column, whereas
            // SQL Server's view also lists views and gives the catalog.
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.TABLES\b",
                "(SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table') AS TABLES",
                RegexOptions.IgnoreCase);
            // The seed and increment are dropped, so numbering starts at 1 and steps by 1 whatever
            // IDENTITY(seed, increment) asked for.
            sql = Regex.Replace(sql, @"\bint\s+(NOT\s+NULL\s+)?IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s+PRIMARY\s+KEY\b",
                "INTEGER $1PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\(\s*MAX\s*\)", "(2147483647)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\s+WITH\s+VALUES\b", "", RegexOptions.IgnoreCase);
            // SQL Server's GETDATE gives a datetime value, but here it becomes a text timestamp in
            // local time.
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = RewriteCall(sql, "YEAR", x => "CAST(strftime('%Y', " + x + ") AS INTEGER)");
            sql = RewriteCall(sql, "MONTH", x => "CAST(strftime('%m', " + x + ") AS INTEGER)");
            sql = RewriteCall(sql, "CONVERT", x => Regex.Replace(x, @"^\s*date\s*,", "date(", RegexOptions.IgnoreCase) + ")");

            Match top = Regex.Match(sql, @"^\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            return sql;
        }

        /// <summary>Replaces each call NAME(args) by what <paramref name="rewrite"/> makes of its arguments.</summary>
        private static string RewriteCall(string sql, string name, Func<string, string> rewrite)
        {
            var call = new Regex(@"\b" + name + @"\s*\(", RegexOptions.IgnoreCase);
            for (Match m = call.Match(sql); m.Success; m = call.Match(sql))
            {
                int depth = 1, end = m.Index + m.Length;
                for (; end < sql.Length && depth > 0; end++)
                    depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
                string args = sql.Substring(m.Index + m.Length, end - 1 - m.Index - m.Length);
                sql = sql.Substring(0, m.Index) + rewrite(args) + sql.Substring(end);
            }
            return sql;
        }
    }
}
