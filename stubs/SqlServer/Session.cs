// Stand-in for SQL Server: one client connection. PRELOGIN (no encryption), LOGIN7 with the one accepted
// login, SQL batches, RPC sp_executesql with typed parameters (int, bit, nvarchar, datetime), transaction-manager requests and attention;
// every statement runs on the session's SQLite connection to the database the login names.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Session
    {
        private const ushort Select = 0xC1, Insert = 0xC3, Delete = 0xC4, Update = 0xC5;

        private readonly Server _server;
        private readonly TcpClient _client;
        private SqliteConnection _connection;
        private bool _inTransaction;
        private long _transactionId;

        public Session(Server server, TcpClient client)
        {
            _server = server;
            _client = client;
        }

        public void Run()
        {
            using (_client)
            using (NetworkStream stream = _client.GetStream())
            {
                try
                {
                    byte type;
                    bool reset;
                    for (byte[] message; (message = Tds.Read(stream, out type, out reset)) != null;)
                    {
                        if (reset && _inTransaction) Transaction("ROLLBACK");
                        TokenWriter reply = Handle(type, message);
                        if (reply == null) break;
                        Tds.Write(stream, Tds.Reply, reply.ToArray());
                    }
                }
                catch (IOException)
                {
                }
                finally
                {
                    _connection?.Dispose();
                }
            }
        }

        private TokenWriter Handle(byte type, byte[] message)
        {
            var reply = new TokenWriter();
            switch (type)
            {
                case Tds.PreLogin: PreLogin(reply); return reply;
                case Tds.Login7: Login(message, reply); return reply;
                case Tds.SqlBatch: Batch(message, reply); return reply;
                case Tds.Rpc: Rpc(message, reply); return reply;
                case Tds.TransactionManager: TransactionRequest(message, reply); return reply;
                case Tds.Attention: reply.Done(0xFD, Tds.DoneAttention, 0, 0); return reply;
                default: return null;
            }
        }

        private static void PreLogin(TokenWriter reply)
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, then the terminator.
            byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                reply.Byte((byte)i);
                reply.Byte((byte)(offset >> 8));
                reply.Byte((byte)offset);
                reply.Byte(0);
                reply.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            reply.Byte(0xFF);
            foreach (byte[] option in options) reply.Bytes(option);
        }

        private void Login(byte[] d, TokenWriter reply)
        {
            Func<int, string> text = at => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
            string user = text(40);
            var password = new byte[BitConverter.ToUInt16(d, 46) * 2];
            for (int i = 0; i < password.Length; i++)
            {
                int b = d[BitConverter.ToUInt16(d, 44) + i] ^ 0xA5;
                password[i] = (byte)(((b << 4) & 0xF0) | (b >> 4));
            }
            string database = text(68);
            if (database.Length == 0) database = _server.DefaultDatabase;

            if (user != _server.User || Encoding.Unicode.GetString(password) != _server.Password)
            {
                reply.Message(true, 18456, 1, 14, "Login failed for user '" + user + "'.");
                reply.Done(0xFD, Tds.DoneError, 0, 0);
                return;
            }
            if (_server.Find(database) == null)
            {
                reply.Message(true, 4060, 1, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                reply.Done(0xFD, Tds.DoneError, 0, 0);
                return;
            }

            database = _server.Find(database);
            _connection = _server.Open(database);
            reply.EnvChange(1, database, "master");
            reply.EnvChange(7, new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[0]);
            reply.EnvChange(4, Tds.PacketSize.ToString(CultureInfo.InvariantCulture), Tds.PacketSize.ToString(CultureInfo.InvariantCulture));
            reply.LoginAck();
            reply.Done(0xFD, 0, 0, 0);
        }

        private static int SkipHeaders(byte[] d)
        {
            return BitConverter.ToInt32(d, 0);
        }

        private void Batch(byte[] d, TokenWriter reply)
        {
            int start = SkipHeaders(d);
            Execute(Encoding.Unicode.GetString(d, start, d.Length - start), new Dictionary<string, object>(), reply, false);
        }

        private void Rpc(byte[] d, TokenWriter reply)
        {
            int pos = SkipHeaders(d);
            ushort nameLength = BitConverter.ToUInt16(d, pos);
            pos += 2;
            string procedure;
            if (nameLength == 0xFFFF)
            {
                procedure = BitConverter.ToUInt16(d, pos) == 10 ? "sp_executesql" : "#" + BitConverter.ToUInt16(d, pos);
                pos += 2;
            }
            else
            {
                procedure = Encoding.Unicode.GetString(d, pos, nameLength * 2);
                pos += nameLength * 2;
            }
            pos += 2;

            var values = new List<KeyValuePair<string, object>>();
            while (pos < d.Length)
            {
                string name = Encoding.Unicode.GetString(d, pos + 1, d[pos] * 2);
                pos += 1 + d[pos] * 2 + 1;
                values.Add(new KeyValuePair<string, object>(name, Values.Read(d, ref pos)));
            }

            if (!procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0)
            {
                reply.Message(true, 2812, 62, 16, "Could not find stored procedure '" + procedure + "'.");
                reply.Done(0xFE, Tds.DoneError, 0, 0);
                return;
            }
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++) parameters[values[i].Key] = values[i].Value;
            Execute((string)values[0].Value, parameters, reply, true);
        }

        private void Execute(string batch, Dictionary<string, object> parameters, TokenWriter reply, bool rpc)
        {
            ushort status = 0;
            foreach (string statement in Translator.Split(batch))
            {
                try
                {
                    bool failed;
                    if (!Backup(statement, parameters, reply, out failed))
                        Run(Translator.Translate(statement), parameters, reply, rpc ? (byte)0xFF : (byte)0xFD);
                    if (failed)
                    {
                        status = Tds.DoneError;
                        break;
                    }
                }
                catch (SqliteException e)
                {
                    reply.Message(true, 50000 + e.SqliteErrorCode, 1, 16, e.Message);
                    status = Tds.DoneError;
                    break;
                }
            }
            reply.Done(rpc ? (byte)0xFE : (byte)0xFD, status, 0, 0);
        }

        private void Run(string sql, Dictionary<string, object> parameters, TokenWriter reply, byte doneToken)
        {
            using (var command = new SqliteCommand(sql, _connection))
            {
                foreach (Match m in Regex.Matches(sql, @"@\w+"))
                {
                    object value;
                    if (!command.Parameters.Contains(m.Value) && parameters.TryGetValue(m.Value, out value))
                        command.Parameters.AddWithValue(m.Value, Values.ToSqlite(value));
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                        ushort done = verb == "INSERT" ? Insert : verb == "UPDATE" ? Update : verb == "DELETE" ? Delete : (ushort)0;
                        bool counted = reader.RecordsAffected >= 0 && done != 0;
                        reply.Done(doneToken, (ushort)(Tds.DoneMore | (counted ? Tds.DoneCount : 0)), done, counted ? reader.RecordsAffected : 0);
                        return;
                    }
                    reply.Done(doneToken, Tds.DoneMore | Tds.DoneCount, Select, WriteResult(reader, reply));
                }
            }
        }

        private static int WriteResult(SqliteDataReader reader, TokenWriter reply)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            var types = new ColumnType[reader.FieldCount];
            for (int i = 0; i < types.Length; i++)
                types[i] = TypeOf(reader.GetName(i), Declared(reader, i), rows, i);

            reply.Byte(0x81);
            reply.UShort((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                reply.Int(0);
                reply.UShort(0x0001);
                Values.WriteType(reply, types[i]);
                reply.BVarChar(reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                reply.Byte(0xD1);
                for (int i = 0; i < row.Length; i++) Values.WriteValue(reply, types[i], row[i]);
            }
            return rows.Count;
        }

        private static string Declared(SqliteDataReader reader, int column)
        {
            try
            {
                return reader.GetDataTypeName(column).ToLowerInvariant();
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }

        /// <summary>The column's SQL Server type: from its declared type, else from the values it holds.</summary>
        private static ColumnType TypeOf(string name, string declared, List<object[]> rows, int column)
        {
            if (name.Equals("last_insert_rowid()", StringComparison.OrdinalIgnoreCase)) return ColumnType.Numeric;
            if (declared.StartsWith("bit")) return ColumnType.Bit;
            if (declared.StartsWith("datetime") || declared == "date") return ColumnType.DateTime;
            if (declared.Contains("char") || declared == "text") return ColumnType.NVarChar;
            if (declared.StartsWith("int")) return ColumnType.Int;
            if (rows.Find(r => !(r[column] is DBNull))?[column] is long) return ColumnType.Int;
            return ColumnType.NVarChar;
        }

        private void TransactionRequest(byte[] d, TokenWriter reply)
        {
            int pos = SkipHeaders(d);
            ushort request = BitConverter.ToUInt16(d, pos);
            byte[] descriptor = BitConverter.GetBytes(_transactionId);
            switch (request)
            {
                case 5:
                    Transaction("BEGIN");
                    descriptor = BitConverter.GetBytes(++_transactionId);
                    reply.EnvChange(8, descriptor, new byte[0]);
                    break;
                case 7:
                    Transaction("COMMIT");
                    reply.EnvChange(9, new byte[0], descriptor);
                    break;
                case 8:
                    Transaction("ROLLBACK");
                    reply.EnvChange(10, new byte[0], descriptor);
                    break;
                default:
                    reply.Message(true, 50000, 1, 16, "Transaction request " + request + " is not supported.");
                    reply.Done(0xFD, Tds.DoneError, 0, 0);
                    return;
            }
            reply.Done(0xFD, 0, 0, 0);
        }

        private void Transaction(string verb)
        {
            if (verb == "BEGIN" ? _inTransaction : !_inTransaction) return;
            new SqliteCommand(verb, _connection).ExecuteNonQuery();
            _inTransaction = verb == "BEGIN";
        }

        /// <summary>
        /// BACKUP DATABASE name TO DISK = path [WITH STATS = n]: copies the database with SQLite's online backup,
        /// sending "n percent processed." messages and the closing message as SQL Server does.
        /// </summary>
        private bool Backup(string statement, Dictionary<string, object> parameters, TokenWriter reply, out bool failed)
        {
            failed = false;
            Match m = Regex.Match(statement, @"^BACKUP\s+DATABASE\s+(@\w+|\[[^\]]+\]|\w+)\s+TO\s+DISK\s*=\s*(@\w+|N?'(?:[^']|'')*')(?:\s+WITH\s+STATS\s*=\s*(\d+))?$", RegexOptions.IgnoreCase);
            if (!m.Success) return false;
            Func<string, string> value = x =>
            {
                object v;
                if (x.StartsWith("@")) return parameters.TryGetValue(x, out v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;
                return x.StartsWith("[") ? x.Substring(1, x.Length - 2) : x.StartsWith("N'") || x.StartsWith("'") ? x.Substring(x.IndexOf('\'') + 1).TrimEnd('\'').Replace("''", "'") : x;
            };
            string database = value(m.Groups[1].Value), path = value(m.Groups[2].Value);
            int stats = m.Groups[3].Success ? Math.Max(1, int.Parse(m.Groups[3].Value)) : 10;

            if (database == null || _server.Find(database) == null)
            {
                reply.Message(true, 911, 1, 16, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
                reply.Message(true, 3013, 1, 16, "BACKUP DATABASE is terminating abnormally.");
                failed = true;
                return true;
            }
            var clock = Stopwatch.StartNew();
            using (SqliteConnection source = _server.Open(database))
            using (var destination = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString()))
            {
                source.BackupDatabase(destination);
            }
            long pages = new FileInfo(path).Length / 4096;
            for (int percent = stats; percent <= 100; percent += stats)
                reply.Message(false, 3211, 1, 0, percent + " percent processed.");
            reply.Message(false, 4035, 1, 0, "Processed " + pages + " pages for database '" + database + "', file '" + database + "' on file 1.");
            double seconds = Math.Max(clock.Elapsed.TotalSeconds, 0.001);
            reply.Message(false, 3014, 1, 0, string.Format(CultureInfo.InvariantCulture,
                "BACKUP DATABASE successfully processed {0} pages in {1:0.000} seconds ({2:0.000} MB/sec).", pages, seconds, pages * 4096 / 1048576.0 / seconds));
            reply.Done(0xFD, Tds.DoneMore, 0, 0);
            return true;
        }
    }
}
