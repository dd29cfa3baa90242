// Stand-in for SQL Server: answers SQL Server's wire protocol (TDS 7.4) on a loopback port and runs
// each SQL batch on one in-memory SQLite database through Microsoft.Data.Sqlite. It knows pre-login
// (no encryption), login (any user and password), SQL batches and attention; it answers rows, row
// counts and errors (class 16, which the client raises as a SqlException). Integers go back as
// bigint, reals as float, everything else as nvarchar.
// usage: sqlserver PORT [file.sql ...]   (the files are run first, e.g. an example's schema)
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

// Any other message type is answered with an error here, whereas SQL Server runs it. That includes
// the RPC requests SqlClient sends for a SqlCommand with parameters or for a stored procedure, so
// only text batches without parameters work against this stub.
var db = new SqliteConnection("Data Source=:memory:");
db.Open();
foreach (var file in args.Skip(1))
{
    using var init = db.CreateCommand();
    init.CommandText = File.ReadAllText(file);
    init.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"sqlserver stand-in on 127.0.0.1:{args[0]}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Tds.Serve(client, db)) { IsBackground = true }.Start();
}

static class Tds
{
    const byte Reply = 0x04;

    public static void Serve(TcpClient client, SqliteConnection db)
    {
        using var stream = client.GetStream();
        try
        {
            while (Read(stream) is var (type, data) && data != null)
            {
                var o = new MemoryStream();
                var w = new BinaryWriter(o, Encoding.Unicode);
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    case 0x10: Login(w); break;
                    case 0x01:
                        int headers = BitConverter.ToInt32(data, 0);
                        string sql = Encoding.Unicode.GetString(data, headers, data.Length - headers);
                        lock (db) Batch(w, db, sql);
                        break;
                    case 0x06: Done(w, 0x0020, 0); break;
                    default: Error(w, $"TDS message type {type} is not supported by the stand-in"); Done(w, 0x0002, 0); break;
                }
                Send(stream, o.ToArray());
            }
        }
        catch (IOException) { }
    }

    /// <summary>one whole message: its packets up to the one marked end-of-message</summary>
    static (byte, byte[]?) Read(Stream s)
    {
        var body = new MemoryStream();
        byte type = 0;
        var head = new byte[8];
        while (true)
        {
            if (!Fill(s, head)) return (0, null);
            type = head[0];
            var part = new byte[(head[2] << 8 | head[3]) - 8];
            if (!Fill(s, part)) return (0, null);
            body.Write(part);
            if ((head[1] & 0x01) != 0) return (type, body.ToArray());
        }
    }

    static bool Fill(Stream s, byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r)
            if ((r = s.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    static void Send(Stream s, byte[] data)
    {
        const int size = 4096 - 8;
        int id = 1;
        for (int at = 0; at < data.Length || at == 0; at += size)
        {
            int n = Math.Min(size, data.Length - at);
            bool last = at + n >= data.Length;
            s.Write(new byte[] { Reply, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 });
            s.Write(data, at, n);
            if (last) break;
        }
        s.Flush();
    }

    static void PreLogin(BinaryWriter w)
    {
        // option, offset, length; then VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.Write((byte)i); BigEndian(w, offset); BigEndian(w, values[i].Length);
            offset += values[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var v in values) w.Write(v);
    }

    static void BigEndian(BinaryWriter w, int v)
    {
        w.Write((byte)(v >> 8)); w.Write((byte)v);
    }

    static void Login(BinaryWriter w)
    {
        // The database is always reported as master and the packet size as 4096, whatever the
        // login asked for. SQL Server switches to the database named in the login and agrees a
        // packet size with the client.
        EnvChange(w, 1, Chars("master"), Chars("master"));
        EnvChange(w, 7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 });
        EnvChange(w, 4, Chars("4096"), Chars("4096"));
        var ack = new MemoryStream();
        var a = new BinaryWriter(ack);
        a.Write((byte)1);
        a.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        a.Write(Chars("sqlserver stand-in"));
        a.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        w.Write((byte)0xAD); w.Write((ushort)ack.Length); w.Write(ack.ToArray());
        Done(w, 0, 0);
    }

    static void EnvChange(BinaryWriter w, byte type, byte[] now, byte[] old)
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + now.Length + old.Length));
        w.Write(type); w.Write(now); w.Write(old);
    }

    /// <summary>a string with its length in characters in one byte before it</summary>
    static byte[] Chars(string s)
    {
        var b = Encoding.Unicode.GetBytes(s);
        return new[] { (byte)s.Length }.Concat(b).ToArray();
    }

    static void Done(BinaryWriter w, ushort status, long count)
    {
        w.Write((byte)0xFD); w.Write(status); w.Write((ushort)0xC1); w.Write(count);
    }

    static void Error(BinaryWriter w, string message)
    {
        var server = Chars("sqlserver");
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + server.Length + 1 + 4));
        w.Write(50000); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
        w.Write(server); w.Write((byte)0); w.Write(1);
    }

    static void Batch(BinaryWriter w, SqliteConnection db, string sql)
    {
        try
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            using var r = cmd.ExecuteReader();
            do
            {
                if (r.FieldCount > 0) Rows(w, r);
            } while (r.NextResult());
            // A batch ends in one DONE token holding SQLite's count for the whole batch. SQL
            // Server sends a DONE for each statement, so a batch of several updates reports a
            // single total here.
            Done(w, (ushort)(r.RecordsAffected >= 0 ? 0x10 : 0), Math.Max(r.RecordsAffected, 0));
        }
        catch (SqliteException e)
        {
            Error(w, e.Message);
            Done(w, 0x0002, 0);
        }
    }

    static void Rows(BinaryWriter w, SqliteDataReader r)
    {
        var rows = new List<object[]>();
        while (r.Read())
        {
            var v = new object[r.FieldCount];
            r.GetValues(v);
            rows.Add(v);
        }
        var kind = new char[r.FieldCount];
        w.Write((byte)0x81); w.Write((ushort)r.FieldCount);
        for (int i = 0; i < r.FieldCount; i++)
        {
            var values = rows.Select(v => v[i]).Where(v => v is not DBNull).ToList();
            string decl = r.GetDataTypeName(i).ToUpperInvariant();
            kind[i] = values.Count == 0 ? (decl.Contains("INT") ? 'i' : decl.Contains("REAL") || decl.Contains("FLOA") ? 'f' : 's')
                : values.All(v => v is long) ? 'i' : values.All(v => v is long || v is double) ? 'f' : 's';
            w.Write(0); w.Write((ushort)0x0001);
            if (kind[i] == 'i') { w.Write((byte)0x26); w.Write((byte)8); }
            else if (kind[i] == 'f') { w.Write((byte)0x6D); w.Write((byte)8); }
            else { w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
            w.Write(Chars(r.GetName(i)));
        }
        foreach (var v in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < v.Length; i++)
            {
                if (kind[i] == 's')
                {
                    if (v[i] is DBNull) { w.Write((ushort)0xFFFF); continue; }
                    var b = Encoding.Unicode.GetBytes(Convert.ToString(v[i], System.Globalization.CultureInfo.InvariantCulture)!);
                    w.Write((ushort)b.Length); w.Write(b);
                }
                else if (v[i] is DBNull) w.Write((byte)0);
                else { w.Write((byte)8); if (kind[i] == 'i') w.Write((long)v[i]); else w.Write(Convert.ToDouble(v[i])); }
            }
        }
        Done(w, 0x0011, rows.Count);
    }
}
