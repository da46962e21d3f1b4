// Stands in for SQL Server: the TDS 7.4 protocol as SqlClient speaks it (prelogin without
// encryption, login, SQL batches, RPC sp_executesql with typed parameters, results, errors,
// pooled-connection reset and attention).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// TdsWriter builds one reply of TDS tokens in memory. TdsConnection reads each request message
    /// from the socket and renews the session when the reset flag is set. It then handles prelogin,
    /// login, SQL batch, RPC and attention requests and sends the reply split into packets of the
    /// negotiated size. Batches and sp_executesql calls go to the Engine with the connection's
    /// Session, and any exception they throw becomes an ERROR token while the connection stays
    /// open.
    /// </summary>
    class TdsWriter : IOut
    {
        public readonly MemoryStream M = new MemoryStream();
        public bool Rpc; int lastDone = -1;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS

        public void B(int b) { M.WriteByte((byte)b); lastDone = -1; }
        public void U16(int v) { B(v & 0xFF); B((v >> 8) & 0xFF); }
        public void I32(long v) { for (int i = 0; i < 4; i++) B((int)(v >> (8 * i)) & 0xFF); }
        public void I64(long v) { for (int i = 0; i < 8; i++) B((int)(v >> (8 * i)) & 0xFF); }
        public void Raw(byte[] b) { M.Write(b, 0, b.Length); lastDone = -1; }
        public void BVar(string s) { B(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
        public void UsVar(string s) { U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

        public void EnvChange(int type, string nv, string ov)
        {
            B(0xE3); U16(3 + 2 * (nv.Length + ov.Length)); B(type); BVar(nv); BVar(ov);
        }
        public void EnvCollation() { B(0xE3); U16(8); B(7); B(5); Raw(Collation); B(0); }
        public void EnvResetAck() { B(0xE3); U16(3); B(18); B(0); B(0); }

        public void LoginAck()
        {
            const string prog = "Microsoft SQL Server";
            B(0xAD); U16(1 + 4 + 1 + 2 * prog.Length + 4); B(1);
            Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVar(prog); Raw(new byte[] { 13, 0, 0x13, 0x88 });
        }

        public void Done(int token, int status, int cmd, long count)
        {
            int at = (int)M.Length; B(token); U16(status); U16(cmd); I64(count); lastDone = at;
        }
        public void Done(int cmd, long n, bool hasCount) => Done(Rpc ? 0xFF : 0xFD, 0x01 | (hasCount ? 0x10 : 0), cmd, n);

        // The last token of a batch is a DONE without the more-results flag.
        public void Finish()
        {
            if (Rpc) { B(0x79); I32(0); Done(0xFE, 0, 0, 0); return; }
            if (lastDone >= 0) { var buf = M.GetBuffer(); buf[lastDone + 1] &= 0xFE; }
            else Done(0xFD, 0, 0, 0);
        }

        public void Error(int number, string msg)
        {
            const string server = "SqlServerStandIn";
            B(0xAA); U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * server.Length + 1 + 4);
            I32(number); B(1); B(16); UsVar(msg); BVar(server); BVar(""); I32(1);
            if (Rpc) { B(0x79); I32(0); Done(0xFE, 0x02, 0, 0); } else Done(0xFD, 0x02, 0, 0);
        }

        public void Rows(ResultSet rs)
        {
            B(0x81); U16(rs.Names.Length);
            for (int i = 0; i < rs.Names.Length; i++)
            {
                I32(0); U16(0x0009);
                switch (rs.Types[i])
                {
                    case Ty.Int: B(0x26); B(4); break;
                    case Ty.BigInt: B(0x26); B(8); break;
                    case Ty.Bit: B(0x68); B(1); break;
                    case Ty.Float: B(0x6D); B(8); break;
                    case Ty.Date: B(0x6F); B(8); break;
                    default: B(0xE7); U16(rs.MaxLen[i] > 4000 ? 0xFFFF : 8000); Raw(Collation); break;
                }
                BVar(rs.Names[i] ?? "");
            }
            foreach (var row in rs.Rows)
            {
                B(0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    var v = row[i];
                    switch (rs.Types[i])
                    {
                        case Ty.Int: if (v == null) B(0); else { B(4); I32((long)v); } break;
                        case Ty.BigInt: if (v == null) B(0); else { B(8); I64((long)v); } break;
                        case Ty.Bit: if (v == null) B(0); else { B(1); B((long)v != 0 ? 1 : 0); } break;
                        case Ty.Float: if (v == null) B(0); else { B(8); I64(BitConverter.DoubleToInt64Bits((double)v)); } break;
                        case Ty.Date:
                            if (v == null) { B(0); break; }
                            var d = (DateTime)v; long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                            B(8); I32((d.Date - new DateTime(1900, 1, 1)).Days); I32(Math.Min(ticks, 25919999)); break;
                        default:
                            var s = (string)v;
                            if (rs.MaxLen[i] > 4000)
                            {
                                if (s == null) { I64(-1); break; }
                                var bytes = Encoding.Unicode.GetBytes(s); I64(bytes.Length);
                                if (bytes.Length > 0) { I32(bytes.Length); Raw(bytes); }
                                I32(0);
                            }
                            else if (s == null) U16(0xFFFF);
                            else { U16(2 * s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
                            break;
                    }
                }
            }
        }
    }

    class TdsConnection
    {
        readonly NetworkStream s; readonly Engine eng; Session sess = new Session();
        int packetSize = 4096; byte packetId;

        public TdsConnection(TcpClient c, Engine e) { s = c.GetStream(); eng = e; }

        public void Run()
        {
            while (true)
            {
                var msg = Read(out byte type, out byte status);
                if (msg == null) return;
                var w = new TdsWriter();
                if ((status & 0x18) != 0) { sess = new Session(); w.EnvResetAck(); }
                switch (type)
                {
                    case 0x12: Send(PreloginReply()); continue;
                    case 0x10: Login(msg, w); break;
                    case 0x01: Batch(Encoding.Unicode.GetString(msg, Headers(msg), msg.Length - Headers(msg)), null, w); break;
                    case 0x03: Rpc(msg, w); break;
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    default: w.Error(50000, "This stand-in for SQL Server does not serve TDS message type " + type + "."); break;
                }
                Send(w.M.ToArray());
            }
        }

        static int Headers(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

        byte[] Read(out byte type, out byte status)
        {
            type = 0; status = 0; var ms = new MemoryStream(); var h = new byte[8]; bool first = true;
            while (true)
            {
                if (!Fill(h)) return null;
                if (first) { type = h[0]; status = h[1]; first = false; }
                var body = new byte[((h[2] << 8) | h[3]) - 8];
                if (!Fill(body)) return null;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) return ms.ToArray();
            }
        }

        bool Fill(byte[] b)
        {
            int n = 0;
            while (n < b.Length) { int r; try { r = s.Read(b, n, b.Length - n); } catch (IOException) { return false; } if (r <= 0) return false; n += r; }
            return true;
        }

        void Send(byte[] data, byte type = 0x04)
        {
            int max = packetSize - 8, off = 0;
            do
            {
                int n = Math.Min(max, data.Length - off); bool last = off + n >= data.Length;
                var h = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)((n + 8) & 0xFF), 0, 51, packetId++, 0 };
                s.Write(h, 0, 8); s.Write(data, off, n); off += n;
            } while (off < data.Length);
            s.Flush();
        }

        static byte[] PreloginReply()
        {
            // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS
            var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 13, 0, 0x13, 0x88, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[4]), (4, new byte[] { 0 }) };
            var r = new List<byte>(); int off = opts.Length * 5 + 1;
            foreach (var o in opts) { r.Add(o.tok); r.Add((byte)(off >> 8)); r.Add((byte)off); r.Add(0); r.Add((byte)o.data.Length); off += o.data.Length; }
            r.Add(0xFF);
            foreach (var o in opts) r.AddRange(o.data);
            return r.ToArray();
        }

        void Login(byte[] m, TdsWriter w)
        {
            // Only the packet size and the database name are read, so the user name and password
            // are never checked and every login succeeds, unlike SQL Server.
            int size = BitConverter.ToInt32(m, 8);
            packetSize = size >= 512 && size <= 32767 ? size : 4096;
            int dbOff = BitConverter.ToUInt16(m, 68), dbLen = BitConverter.ToUInt16(m, 70);
            string db = dbLen > 0 ? Encoding.Unicode.GetString(m, dbOff, dbLen * 2) : "master";
            w.EnvChange(1, db, "master");
            w.EnvChange(2, "us_english", "");
            w.EnvCollation();
            w.LoginAck();
            w.EnvChange(4, packetSize.ToString(), packetSize.ToString());
            w.Done(0xFD, 0, 0, 0);
        }

        void Batch(string sql, Dictionary<string, Var> pars, TdsWriter w)
        {
            try { eng.Run(sql, sess, pars, w); w.Finish(); }
            catch (SqlError e) { Console.Error.WriteLine("error " + e.Number + ": " + e.Message + "\n  in: " + sql.Trim()); w.Error(e.Number, e.Message); }
            catch (Exception e) { Console.Error.WriteLine(e + "\n  in: " + sql.Trim()); w.Error(50000, e.Message); }
        }

        void Rpc(byte[] m, TdsWriter w)
        {
            w.Rpc = true;
            var r = new BinaryReader(new MemoryStream(m, Headers(m), m.Length - Headers(m)));
            int nameLen = r.ReadUInt16(); string proc;
            if (nameLen == 0xFFFF) { int id = r.ReadUInt16(); proc = id == 10 ? "sp_executesql" : "procid " + id; }
            else proc = Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
            r.ReadUInt16();
            var args = new List<(string name, object val)>();
            try
            {
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    int b = r.ReadByte(); if (b == 0x80 || b == 0xFF) break; // a second RPC in the same request is not sent by SqlClient
                    string name = Encoding.Unicode.GetString(r.ReadBytes(b * 2)); r.ReadByte();
                    args.Add((name.TrimStart('@').ToLowerInvariant(), Value(r)));
                }
            }
            catch (SqlError e) { w.Error(e.Number, e.Message); return; }
            string p = proc.ToLowerInvariant(); if (p.StartsWith("dbo.")) p = p.Substring(4);
            // Only sp_executesql runs here, and any other procedure name gets error 2812, where
            // SQL Server would execute an existing procedure of that name.
            if (p != "sp_executesql" || args.Count == 0) { w.Error(2812, $"Could not find stored procedure '{proc}'."); return; }
            var pars = new Dictionary<string, Var>(); // the declared types (args[1]) are not needed: values come typed
            foreach (var a in args.Skip(2)) { pars[a.name] = new Var { Val = a.val }; }
            Batch(args[0].val as string ?? "", pars, w);
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        // One typed parameter value (TYPE_INFO then the value) -> null, long, double, string or byte[].
        static object Value(BinaryReader r)
        {
            int t = r.ReadByte();
            switch (t)
            {
                case 0x24: case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                    {
                        r.ReadByte(); int len = r.ReadByte(); if (len == 0) return null;
                        switch (t)
                        {
                            case 0x24: return new Guid(r.ReadBytes(16)).ToString().ToUpperInvariant();
                            case 0x26: case 0x68: return len == 1 ? r.ReadByte() : len == 2 ? r.ReadInt16() : len == 4 ? r.ReadInt32() : r.ReadInt64();
                            case 0x6D: return len == 4 ? r.ReadSingle() : r.ReadDouble();
                            case 0x6E: return len == 4 ? r.ReadInt32() / 10000.0 : Money8(r);
                            default: return len == 4 ? TSql.Canon(Base1900.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())) : Dt(r.ReadInt32(), r.ReadUInt32());
                        }
                    }
                case 0x6A: case 0x6C:
                    {
                        r.ReadByte(); r.ReadByte(); int scale = r.ReadByte(); int len = r.ReadByte(); if (len == 0) return null;
                        bool pos = r.ReadByte() == 1; var mag = new BigInteger(r.ReadBytes(len - 1).Concat(new byte[] { 0 }).ToArray());
                        // Decimal and numeric values arrive as double, so digits beyond double
                        // precision are lost, while SQL Server keeps the exact value.
                        double v = (double)mag / Math.Pow(10, scale); return pos ? v : -v;
                    }
                case 0x28: { int len = r.ReadByte(); if (len == 0) return null; return TSql.Canon(new DateTime(1, 1, 1).AddDays(U24(r))); }
                case 0x2A:
                    {
                        int scale = r.ReadByte(), len = r.ReadByte(); if (len == 0) return null;
                        var tb = r.ReadBytes(len - 3).Concat(new byte[11 - len]).ToArray();
                        var time = TimeSpan.FromTicks(BitConverter.ToInt64(tb, 0) * (long)Math.Pow(10, 7 - scale));
                        return TSql.Canon(new DateTime(1, 1, 1).AddDays(U24(r)) + time);
                    }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                    {
                        int max = r.ReadUInt16(); bool text = t != 0xA5 && t != 0xAD; if (text) r.ReadBytes(5);
                        byte[] b;
                        if (max == 0xFFFF) b = Plp(r);
                        else { int len = r.ReadUInt16(); b = len == 0xFFFF ? null : r.ReadBytes(len); }
                        if (b == null) return null;
                        // Varchar and char text is decoded as Latin-1 whatever collation was
                        // skipped above, while SQL Server decodes it by that collation's code
                        // page.
                        return !text ? b : t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(b) : (object)Encoding.Latin1.GetString(b);
                    }
            }
            throw new SqlError(50000, $"Parameter type 0x{t:X2} is not served by this stand-in for SQL Server.");
        }

        static int U24(BinaryReader r) { var b = r.ReadBytes(3); return b[0] | (b[1] << 8) | (b[2] << 16); }
        static double Money8(BinaryReader r) { long hi = r.ReadInt32(); long lo = r.ReadUInt32(); return ((hi << 32) | lo) / 10000.0; }
        static string Dt(int days, uint ticks) => TSql.Canon(Base1900.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3)));

        static byte[] Plp(BinaryReader r)
        {
            ulong total = r.ReadUInt64(); if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true) { int n = r.ReadInt32(); if (n == 0) break; ms.Write(r.ReadBytes(n), 0, n); }
            return ms.ToArray();
        }
    }
}
