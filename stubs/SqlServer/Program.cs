// Stand-in for SQL Server (not available here): a TDS 7.4 listener on 127.0.0.1 that hands the SQL
// it receives to SQLite, one file per Initial Catalog in the data folder, made from that catalog's
// schema script (<schemas>/<catalog>.sql). It translates only the T-SQL shapes this program and
// Entity Framework send. Usage: mono SqlServer.exe <data folder> <schemas folder> [port, 1433]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static class Program
    {
        internal static string DataFolder, SchemaFolder;
        internal static readonly Dictionary<string, Dictionary<string, string>> Procedures = new Dictionary<string, Dictionary<string, string>>();

        public static void Main(string[] args)
        {
            Start(args[0], args[1], args.Length > 2 ? int.Parse(args[2]) : 1433);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string dataFolder, string schemaFolder, int port)
        {
            DataFolder = dataFolder;
            SchemaFolder = schemaFolder;
            Directory.CreateDirectory(dataFolder);
            // Binds to the loopback address only, so unlike SQL Server, which can listen on every
            // interface, it cannot be reached from another machine.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(new Session(client).Run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// T-SQL to SQLite: no dbo schema, INSERT INTO, DELETE FROM, TOP (n) as LIMIT n at the end of
        /// the same SELECT, N'' literals, (max) sizes.
        /// </summary>
        internal static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.|\(max\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"^\s*INSERT\s+(?!INTO\b)", "INSERT INTO ", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"^\s*DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
            Match top;
            while ((top = Regex.Match(sql, @"\bTOP\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase)).Success)
            {
                int end = top.Index + top.Length, depth = 0;
                for (; end < sql.Length; end++)
                    if (sql[end] == '(') depth++;
                    else if (sql[end] == ')' && --depth < 0) break;
                sql = sql.Substring(0, top.Index) + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[1].Value + " " + sql.Substring(end);
            }
            return sql;
        }
    }

    internal class Session
    {
        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly MemoryStream reply = new MemoryStream();
        private readonly BinaryWriter o;
        private SqliteConnection db;
        private SqliteTransaction transaction;
        private Dictionary<string, string> procedures;
        private long transactions;

        public Session(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
            o = new BinaryWriter(reply, Encoding.Unicode);
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] data;
                while ((data = Receive(out type)) != null)
                {
                    Handle(type, data);
                    Send();
                }
            }
            catch (IOException) { }
            finally
            {
                client.Close();
                if (db != null) db.Dispose();
            }
        }

        private byte[] Receive(out byte type)
        {
            var message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!Fill(header)) return null;
                if (message.Length == 0 && (header[1] & 0x08) != 0) Rollback();
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!Fill(payload)) return null;
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private bool Fill(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
            return true;
        }

        private void Send()
        {
            byte[] data = reply.ToArray();
            reply.SetLength(0);
            int offset = 0, packet = 0;
            bool last;
            do
            {
                // Packets always carry at most 4096 bytes including the header, whatever packet
                // size the client asks for at login, where SQL Server uses the size agreed for the
                // session.
                int size = Math.Min(4088, data.Length - offset);
                last = offset + size >= data.Length;
                stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, (byte)++packet, 0 }, 0, 8);
                stream.Write(data, offset, size);
                offset += size;
            } while (!last);
        }

        private void Handle(byte type, byte[] data)
        {
            int p = type == 0x12 || type == 0x10 || type == 0x06 ? 0 : BitConverter.ToInt32(data, 0);
            switch (type)
            {
                case 0x12: // PRELOGIN: version, no encryption, no MARS
                    o.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2, 0, 0 });
                    break;
                case 0x10: // LOGIN7
                    // Only the catalog is taken from the login; user name and password are never
                    // checked, so every login succeeds, where SQL Server authenticates it.
                    Open(Encoding.Unicode.GetString(data, BitConverter.ToUInt16(data, 68), BitConverter.ToUInt16(data, 70) * 2));
                    o.Write(new byte[] { 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 });
                    o.Write((byte)0xAD);
                    o.Write((ushort)(1 + 4 + 1 + 2 * 9 + 4));
                    o.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                    BVarChar("SqlServer");
                    o.Write(new byte[] { 0x0B, 0, 0x0C, 0x38 });
                    Done(0xFD, 0, 0, 0);
                    break;
                case 0x01: // SQL batch
                    Execute(Encoding.Unicode.GetString(data, p, data.Length - p), new List<KeyValuePair<string, object>>(), false);
                    break;
                case 0x03: // RPC: sp_executesql or a procedure of the schema script
                    Rpc(data, p);
                    break;
                case 0x0E: // transaction manager
                    Transact(BitConverter.ToUInt16(data, p));
                    break;
                case 0x06: // attention
                    // Nothing is cancelled: each request has already run to completion before the
                    // next packet is read, so the reply only acknowledges the attention, where SQL
                    // Server stops the running request.
                    Done(0xFD, 0x20, 0, 0);
                    break;
            }
        }

        private void Open(string catalog)
        {
            db = new SqliteConnection("Data Source=" + Path.Combine(Program.DataFolder, catalog + ".db"));
            db.Open();
            Run("PRAGMA busy_timeout = 10000");
            lock (Program.Procedures)
            {
                if (Program.Procedures.TryGetValue(catalog, out procedures)) return;
                procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // A catalog with no schema script throws here and the session closes without any
                // answer, where SQL Server replies to a login for an unknown database with an
                // error.
                string script = File.ReadAllText(Path.Combine(Program.SchemaFolder, catalog + ".sql"));
                foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    Match procedure = Regex.Match(batch, @"CREATE\s+PROC(?:EDURE)?\s+(?:\[dbo\]\.)?\[?(\w+)\]?.*?\bAS\b(.*)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    if (procedure.Success)
                        procedures[procedure.Groups[1].Value] = procedure.Groups[2].Value;
                    else if (Regex.IsMatch(batch, @"^\s*[^-\s]", RegexOptions.Multiline))
                        Run(Regex.Replace(Program.Translate(batch), @"CREATE\s+TABLE", "CREATE TABLE IF NOT EXISTS", RegexOptions.IgnoreCase));
                }
                Program.Procedures[catalog] = procedures;
            }
        }

        private void Run(string sql)
        {
            using (var command = new SqliteCommand(sql, db))
                command.ExecuteNonQuery();
        }

        private void Rollback()
        {
            if (transaction != null) transaction.Rollback();
            transaction = null;
        }

        private void Transact(ushort request)
        {
            byte[] descriptor = BitConverter.GetBytes(request == 5 ? ++transactions : transactions);
            o.Write(new byte[] { 0xE3, 11, 0 });
            if (request == 5)
            {
                transaction = db.BeginTransaction();
                o.Write(new byte[] { 8, 8 });
                o.Write(descriptor);
                o.Write((byte)0);
            }
            else
            {
                if (request == 7) transaction.Commit();
                else Rollback();
                transaction = null;
                o.Write(new byte[] { (byte)(request == 7 ? 9 : 10), 0, 8 });
                o.Write(descriptor);
            }
            Done(0xFD, 0, 0, 0);
        }

        private void Rpc(byte[] data, int p)
        {
            ushort length = BitConverter.ToUInt16(data, p);
            string name = length == 0xFFFF ? "#" + BitConverter.ToUInt16(data, p + 2) : Encoding.Unicode.GetString(data, p + 2, length * 2);
            p += 2 + (length == 0xFFFF ? 2 : length * 2) + 2;
            var parameters = new List<KeyValuePair<string, object>>();
            while (p < data.Length)
            {
                string parameter = Encoding.Unicode.GetString(data, p + 1, data[p] * 2);
                p += 1 + data[p] * 2 + 1;
                parameters.Add(new KeyValuePair<string, object>(parameter, Value(data, ref p)));
            }
            string sql;
            if (name == "#10") // sp_executesql: @stmt, @params, then the values
            {
                sql = (string)parameters[0].Value;
                parameters.RemoveRange(0, Math.Min(2, parameters.Count));
            }
            else if (!procedures.TryGetValue(name.Replace("[dbo].", "").Trim('[', ']'), out sql))
                sql = name;
            Execute(sql, parameters, true);
        }

        private static object Value(byte[] data, ref int p)
        {
            byte type = data[p++];
            if (type == 0x24 || type == 0x26 || type == 0x68)
            {
                int size = data[++p];
                p++;
                byte[] value = new byte[size];
                Array.Copy(data, p, value, 0, size);
                p += size;
                if (size == 0) return null;
                if (type == 0x24) return new Guid(value);
                return size == 8 ? BitConverter.ToInt64(value, 0) : size == 4 ? BitConverter.ToInt32(value, 0) : (object)(long)value[0];
            }
            if (type != 0xE7 && type != 0xA7 && type != 0xA5 && type != 0xEF && type != 0xAF && type != 0xAD)
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2"));
            ushort max = BitConverter.ToUInt16(data, p);
            p += type == 0xA5 || type == 0xAD ? 2 : 7;
            var bytes = new MemoryStream();
            if (max == 0xFFFF) // PLP: total length, then chunks up to a zero chunk
            {
                if (BitConverter.ToInt64(data, p) == -1) { p += 8; return null; }
                for (p += 8; BitConverter.ToInt32(data, p) > 0; p += 4 + BitConverter.ToInt32(data, p))
                    bytes.Write(data, p + 4, BitConverter.ToInt32(data, p));
                p += 4;
            }
            else
            {
                ushort size = BitConverter.ToUInt16(data, p);
                p += 2;
                if (size == 0xFFFF) return null;
                bytes.Write(data, p, size);
                p += size;
            }
            if (type == 0xA5 || type == 0xAD) return bytes.ToArray();
            return (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(bytes.ToArray());
        }

        private void Execute(string sql, List<KeyValuePair<string, object>> parameters, bool rpc)
        {
            long mark = reply.Length;
            try
            {
                using (var command = new SqliteCommand(Program.Translate(sql), db, transaction))
                {
                    foreach (var parameter in parameters)
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value is Guid ? ((Guid)parameter.Value).ToByteArray() : parameter.Value ?? DBNull.Value);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        long count = reader.FieldCount > 0 ? Rows(reader) : reader.RecordsAffected;
                        string verb = Regex.Match(sql, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                        int current = reader.FieldCount > 0 ? 0xC1 : verb == "INSERT" ? 0xC3 : verb == "DELETE" ? 0xC4 : verb == "UPDATE" ? 0xC5 : 0;
                        Done(rpc ? 0xFF : 0xFD, rpc ? 0x11 : 0x10, current, count);
                    }
                }
                if (!rpc) return;
                o.Write((byte)0x79);
                o.Write(0);
                Done(0xFE, 0, 0, 0);
            }
            catch (Exception e)
            {
                reply.SetLength(mark);
                string message = e.Message, server = "SqlServer";
                o.Write((byte)0xAA);
                o.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
                // Every failure is sent with the same error number, 50000, and the exception's
                // message, where SQL Server sends a number specific to each error.
                o.Write(50000);
                o.Write(new byte[] { 1, 16 });
                o.Write((ushort)message.Length);
                o.Write(message.ToCharArray());
                BVarChar(server);
                BVarChar("");
                o.Write(1);
                Done(rpc ? 0xFE : 0xFD, 0x02, 0, 0);
            }
        }

        /// <summary>
        /// Writes the result set: guid, int, nvarchar(max) or varbinary(max) by the column's declared
        /// type, else by its values.
        /// </summary>
        private long Rows(SqliteDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            char[] kinds = new char[reader.FieldCount];
            o.Write((byte)0x81);
            o.Write((ushort)kinds.Length);
            for (int i = 0; i < kinds.Length; i++)
            {
                string declared = reader.GetDataTypeName(i).ToLowerInvariant();
                object sample = rows.Find(r => !(r[i] is DBNull))?[i];
                // Columns are typed only as guid, int, varbinary(max) or nvarchar(max), so dates,
                // decimals and floats reach the client as text and integers as 4-byte int, where
                // SQL Server sends each column in its own declared type.
                kinds[i] = declared.Contains("uniqueidentifier") || sample is Guid ? 'g'
                    : declared.Contains("int") || sample is long || sample is int ? 'i'
                    : declared.Contains("binary") || declared.Contains("image") || sample is byte[] ? 'b' : 's';
                o.Write(0);
                o.Write((ushort)0x0009);
                o.Write(kinds[i] == 'g' ? new byte[] { 0x24, 16 } : kinds[i] == 'i' ? new byte[] { 0x26, 4 }
                    : kinds[i] == 'b' ? new byte[] { 0xA5, 0xFF, 0xFF } : new byte[] { 0xE7, 0xFF, 0xFF, 9, 4, 0xD0, 0, 0x34 });
                BVarChar(reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                o.Write((byte)0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    object value = row[i];
                    if (kinds[i] == 'g')
                    {
                        if (value is DBNull) { o.Write((byte)0); continue; }
                        o.Write((byte)16);
                        o.Write(value is Guid ? ((Guid)value).ToByteArray() : (byte[])value);
                    }
                    else if (kinds[i] == 'i')
                    {
                        o.Write((byte)(value is DBNull ? 0 : 4));
                        if (!(value is DBNull)) o.Write(Convert.ToInt32(value));
                    }
                    else if (value is DBNull)
                        o.Write(-1L);
                    else
                    {
                        byte[] bytes = kinds[i] == 'b' ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value));
                        o.Write((long)bytes.Length);
                        if (bytes.Length > 0) { o.Write(bytes.Length); o.Write(bytes); }
                        o.Write(0);
                    }
                }
            }
            return rows.Count;
        }

        private void Done(int token, int status, int current, long count)
        {
            o.Write((byte)token);
            o.Write((ushort)status);
            o.Write((ushort)current);
            o.Write(count);
        }

        private void BVarChar(string text)
        {
            o.Write((byte)text.Length);
            o.Write(text.ToCharArray());
        }
    }
}
