// SQL Server stand-in for BeldeRix's tests and example program — not a product.
//
// No SQL Server runs on the development and CI machines, but the library talks to its database only
// through System.Data.SqlClient (TDS). This small TDS 7.4 listener on 127.0.0.1 accepts Mono's
// SqlClient (no TLS: connection strings say Encrypt=false) and hands every call to MariaDB, where the
// procedures of db/ are MariaDB stored procedures and functions. It does only what the code sends:
//   - RPC by procedure name: the RPC's @Name parameters are bound by name to the MariaDB procedure's
//     parameters (information_schema.PARAMETERS), missing ones get NULL; runs CALL name(?,...).
//   - sp_executesql (RPC ProcID 10) and SQLBatch: the text is rewritten minimally
//     ("EXEC p @a, @b" -> "CALL p(@a, @b)", [dbo]. and brackets dropped) and the values bound by name.
//   - results as COLMETADATA/ROW/DONE tokens; MariaDB errors as ERROR tokens (SqlException).
//
// Usage: SqlServer [--port 14330] [--database belderix] [--socket /run/mysqld/mysqld.sock]
//                  [--user root] [--password ""]
// or the environment variables SQLSTUB_PORT, SQLSTUB_DATABASE, SQLSTUB_SOCKET, SQLSTUB_USER,
// SQLSTUB_PASSWORD. The database of the connection string's Initial Catalog is used when given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MySqlConnector;

namespace SqlServerStandIn
{
    static class Program
    {
        static string _defaultDb, _mysqlBase;

        static async Task<int> Main(string[] args)
        {
            string Opt(string name, string env, string def)
            {
                int i = Array.IndexOf(args, "--" + name);
                if (i >= 0 && i + 1 < args.Length) return args[i + 1];
                return Environment.GetEnvironmentVariable(env) ?? def;
            }
            int port = int.Parse(Opt("port", "SQLSTUB_PORT", "14330"));
            _defaultDb = Opt("database", "SQLSTUB_DATABASE", "belderix");
            _mysqlBase = new MySqlConnectionStringBuilder
            {
                Server = Opt("socket", "SQLSTUB_SOCKET", "/run/mysqld/mysqld.sock"),
                ConnectionProtocol = MySqlConnectionProtocol.UnixSocket,
                UserID = Opt("user", "SQLSTUB_USER", "root"),
                Password = Opt("password", "SQLSTUB_PASSWORD", ""),
                Pooling = false,
                AllowUserVariables = true,
                GuidFormat = MySqlGuidFormat.None,
                ConvertZeroDateTime = true,
                CharacterSet = "utf8mb4",
            }.ConnectionString;
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            TdsReader.Ansi = Encoding.GetEncoding(1252);

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start(100);
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB database {_defaultDb}");
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => new Session(client).RunAsync());
            }
        }

        public static string MySqlConnectionString(string db) =>
            new MySqlConnectionStringBuilder(_mysqlBase) { Database = db }.ConnectionString;

        public static string DefaultDatabase => _defaultDb;

        // procedure (db.name, lower case) -> its parameter names in order; null when no such procedure
        public static readonly ConcurrentDictionary<string, List<string>> ProcParams = new();
    }

    sealed class Session
    {
        readonly TcpClient _client;
        readonly NetworkStream _net;
        MySqlConnection _db;
        string _database;
        int _packetSize = 4096, _newPacketSize = 4096;
        byte _packetId;

        public Session(TcpClient client) { _client = client; _net = client.GetStream(); client.NoDelay = true; }

        public async Task RunAsync()
        {
            try
            {
                while (true)
                {
                    var (type, status, payload) = await ReadMessageAsync();
                    if (payload == null) break;
                    var w = new TdsWriter();
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: await LoginAsync(payload, w); break;
                        // This only acknowledges the attention. Each request is answered in full
                        // before the next message is read, so nothing is cancelled here, whereas
                        // SQL Server stops the running batch.
                        case 0x06: w.Done(0xFD, TdsWriter.DoneAttn, 0); break; // attention: acknowledge
                        case 0x01: case 0x03:
                            if ((status & 0x18) != 0) await ResetAsync(w);
                            await RunRequestAsync(type, payload, w);
                            break;
                        default:
                            // Message types that SQL Server serves, such as bulk load (0x07) or
                            // transaction-manager requests (0x0E), are refused here with error
                            // 50000.
                            w.Error(50000, $"TDS message type 0x{type:X2} is not supported by the stand-in");
                            w.Done(0xFD, TdsWriter.DoneError, 0);
                            break;
                    }
                    await SendAsync(w);
                    _packetSize = _newPacketSize;
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is SocketException || ex is ObjectDisposedException) { }
            catch (Exception ex) { Console.Error.WriteLine("session: " + ex); }
            finally
            {
                _db?.Dispose();
                _client.Dispose();
            }
        }

        // ---- packets ----

        async Task<(byte type, byte status, byte[] payload)> ReadMessageAsync()
        {
            var header = new byte[8];
            var body = new System.IO.MemoryStream();
            byte type = 0, first = 0;
            for (int n = 0; ; n++)
            {
                try { await _net.ReadExactlyAsync(header); }
                catch (System.IO.EndOfStreamException) { return (0, 0, null); }
                if (n == 0) { type = header[0]; first = header[1]; }
                int len = header[2] << 8 | header[3];
                var data = new byte[len - 8];
                await _net.ReadExactlyAsync(data);
                body.Write(data);
                if ((header[1] & 0x01) != 0) return (type, first, body.ToArray());
            }
        }

        async Task SendAsync(TdsWriter w)
        {
            var data = w.Ms.ToArray();
            int max = _packetSize - 8, off = 0;
            do
            {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n == data.Length;
                var packet = new byte[n + 8];
                packet[0] = 0x04; packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
                packet[4] = 0; packet[5] = 0x33; packet[6] = ++_packetId; packet[7] = 0;
                Buffer.BlockCopy(data, off, packet, 8, n);
                await _net.WriteAsync(packet);
                off += n;
            } while (off < data.Length);
        }

        // ---- login ----

        static void PreLogin(TdsWriter w)
        {
            // options: VERSION(6 bytes), ENCRYPTION(1: NOT_SUP), INSTOPT(1: 0), THREADID(0), MARS(1: 0)
            byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                w.U8((byte)i);
                w.U8((byte)(offset >> 8)); w.U8((byte)offset);
                w.U8(0); w.U8((byte)values[i].Length);
                offset += values[i].Length;
            }
            w.U8(0xFF);
            foreach (var v in values) w.Bytes(v);
        }

        async Task LoginAsync(byte[] p, TdsWriter w)
        {
            var r = new TdsReader(p);
            uint requested = BitConverter.ToUInt32(p, 8);
            r.Pos = BitConverter.ToUInt16(p, 68);
            string db = r.Ucs2(BitConverter.ToUInt16(p, 70));
            _database = string.IsNullOrEmpty(db) ? Program.DefaultDatabase : db;
            try
            {
                _db = new MySqlConnection(Program.MySqlConnectionString(_database));
                await _db.OpenAsync();
            }
            catch (MySqlException ex)
            {
                w.Error(4060, $"Cannot open database \"{_database}\" requested by the login: {ex.Message}");
                w.Done(0xFD, TdsWriter.DoneError, 0);
                return;
            }
            int size = (int)Math.Clamp(requested == 0 ? 4096 : requested, 512, 32767);
            w.EnvChange(1, _database, "master");
            w.EnvChangeBinary(7, TdsWriter.Collation);
            var ack = new TdsWriter();
            ack.U8(1); ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); ack.BVarChar("Microsoft SQL Server");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Token(0xAD, ack);
            w.EnvChange(4, size.ToString(), _packetSize.ToString());
            w.Done(0xFD, 0, 0);
            _newPacketSize = size; // applies once this response has gone
        }

        async Task ResetAsync(TdsWriter w)
        {
            await _db.ResetConnectionAsync();
            await _db.ChangeDatabaseAsync(_database);
            var body = new TdsWriter();
            body.U8(18); body.U8(0); body.U8(0);
            w.Token(0xE3, body);
        }

        // ---- requests ----

        async Task RunRequestAsync(byte type, byte[] p, TdsWriter w)
        {
            var r = new TdsReader(p);
            r.Pos = BitConverter.ToInt32(p, 0); // skip ALL_HEADERS
            bool rpc = type == 0x03;
            byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;
            string procName = "";
            long checkpoint = w.Ms.Length;
            try
            {
                using var cmd = _db.CreateCommand();
                if (!rpc)
                {
                    cmd.CommandText = Rewrite(r.Ucs2((p.Length - r.Pos) / 2));
                }
                else
                {
                    int nameLen = r.U16();
                    int procId = nameLen == 0xFFFF ? r.U16() : 0;
                    if (nameLen != 0xFFFF) procName = r.Ucs2(nameLen);
                    r.U16(); // option flags
                    var prms = new List<(string name, object value)>();
                    while (!r.AtEnd && r.Peek() != 0xFF && r.Peek() != 0x80 && r.Peek() != 0xFE)
                    {
                        string name = r.BVarChar();
                        r.U8(); // status flags (by-ref, default value): a default-value parameter is NULL
                        prms.Add((name, r.TypedValue()));
                    }
                    if (nameLen == 0xFFFF)
                    {
                        // Only sp_executesql is served. SQL Server also accepts the other special
                        // ProcIDs, such as sp_prepare or sp_execute.
                        if (procId != 10) throw new NotSupportedException($"RPC ProcID {procId} is not supported by the stand-in");
                        procName = "sp_executesql";
                        cmd.CommandText = Rewrite(Convert.ToString(prms[0].value));
                        // The first value is the statement text and the second its parameter
                        // declarations. The declarations are skipped, so declared types are not
                        // checked as SQL Server checks them, and the remaining values are bound by
                        // name only.
                        foreach (var (name, value) in prms.Skip(2))
                            cmd.Parameters.AddWithValue(name, value);
                    }
                    else
                    {
                        await BindProcedureAsync(cmd, procName, prms);
                    }
                }
                await ExecuteAsync(cmd, w, doneToken, n => checkpoint = n);
                // The return status is always 0 here, while SQL Server reports the value the
                // procedure returns.
                if (rpc) { w.ReturnStatus(0); w.Done(0xFE, 0, 0); }
            }
            catch (Exception ex) when (!(ex is System.IO.IOException || ex is SocketException))
            {
                w.Ms.SetLength(checkpoint); // drop a half-written row
                int number = ex is MySqlException me ? me.Number : ex is StandInException se ? se.Number : 50000;
                w.Error(number, ex.Message, procName);
                if (rpc) { w.ReturnStatus(-6); w.Done(0xFE, TdsWriter.DoneError, 0); }
                else w.Done(0xFD, TdsWriter.DoneError, 0);
            }
        }

        async Task BindProcedureAsync(MySqlCommand cmd, string procName, List<(string name, object value)> prms)
        {
            // Only the last part of a dotted name is kept, so any schema or database prefix is
            // ignored and the session's database is always searched, unlike SQL Server's name
            // resolution.
            string proc = procName.Split('.').Last().Trim('[', ']', '`', ' ');
            string key = (_database + "." + proc).ToLowerInvariant();
            if (!Program.ProcParams.TryGetValue(key, out var names))
            {
                using var q = _db.CreateCommand();
                q.CommandText = @"SELECT r.ROUTINE_NAME, p.PARAMETER_NAME FROM information_schema.ROUTINES r
                    LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA
                      AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ROUTINE_TYPE = 'PROCEDURE'
                    WHERE r.ROUTINE_SCHEMA = @db AND r.ROUTINE_NAME = @name AND r.ROUTINE_TYPE = 'PROCEDURE'
                    ORDER BY p.ORDINAL_POSITION";
                q.Parameters.AddWithValue("@db", _database);
                q.Parameters.AddWithValue("@name", proc);
                using (var rd = await q.ExecuteReaderAsync())
                {
                    while (await rd.ReadAsync())
                    {
                        names ??= new List<string>();
                        if (!rd.IsDBNull(1)) names.Add(rd.GetString(1));
                    }
                }
                if (names != null) Program.ProcParams[key] = names;
            }
            if (names == null)
                throw new StandInException(2812, $"Could not find stored procedure '{procName}'.");
            foreach (var (name, _) in prms)
                if (!names.Any(n => string.Equals(n, name.TrimStart('@'), StringComparison.OrdinalIgnoreCase)))
                    throw new StandInException(8145, $"{name} is not a parameter for procedure {proc}.");
            var args = new List<string>();
            for (int i = 0; i < names.Count; i++)
            {
                var match = prms.FirstOrDefault(x => string.Equals(x.name.TrimStart('@'), names[i], StringComparison.OrdinalIgnoreCase));
                // A parameter the caller did not send gets NULL. SQL Server would use the
                // procedure's declared default, or fail with error 201 when there is none.
                cmd.Parameters.AddWithValue("@p" + i, match.name == null ? DBNull.Value : match.value);
                args.Add("@p" + i);
            }
            cmd.CommandText = $"CALL `{proc}`({string.Join(", ", args)})";
        }

        // runs the command and writes its result sets; reports each point where the token stream is whole
        static async Task ExecuteAsync(MySqlCommand cmd, TdsWriter w, byte doneToken, Action<long> whole)
        {
            using var rd = await cmd.ExecuteReaderAsync();
            do
            {
                if (rd.FieldCount == 0) continue;
                var cols = (await rd.GetColumnSchemaAsync()).Select(Column.From).ToArray();
                w.U8(0x81); w.U16(cols.Length);
                foreach (var c in cols) c.WriteMetadata(w);
                whole(w.Ms.Length);
                long rows = 0;
                var values = new object[cols.Length];
                while (await rd.ReadAsync())
                {
                    rd.GetValues(values);
                    w.U8(0xD1);
                    for (int i = 0; i < cols.Length; i++) cols[i].WriteValue(w, values[i]);
                    rows++;
                    whole(w.Ms.Length);
                }
                w.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneCount, rows);
                whole(w.Ms.Length);
            } while (await rd.NextResultAsync());
            int affected = rd.RecordsAffected;
            if (doneToken == 0xFD) w.Done(0xFD, affected >= 0 ? TdsWriter.DoneCount : 0, Math.Max(affected, 0), 0xC5);
            else if (affected >= 0) w.Done(0xFF, TdsWriter.DoneMore | TdsWriter.DoneCount, affected, 0xC5);
        }

        // "EXEC p @a, @b" -> "CALL p(@a, @b)"; "[dbo].x" / "dbo.x" -> "x"; "[x]" -> `x`
        static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\[([^\]]*)\]", "`$1`");
            var m = Regex.Match(sql, @"^\s*EXEC(?:UTE)?\s+([\w`$.]+)\s*(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return m.Success ? $"CALL {m.Groups[1].Value}({m.Groups[2].Value})" : sql;
        }
    }

    sealed class StandInException : ArgumentException
    {
        public readonly int Number;
        public StandInException(int number, string message) : base(message) { Number = number; }
    }
}
