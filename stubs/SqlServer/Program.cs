// Stands in for SQL Server, which can't be had here: a TDS listener on 127.0.0.1 that runs the
// project's T-SQL on a SQLite file.
// Usage: dotnet SqlServerStandIn.dll --port N --db FILE [--init SCHEMA.sql]
// With --init, a missing or empty database file is first made from the T-SQL script (batches split by GO).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 0; string db = null, init = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = args[i + 1]; break;
                    case "--init": init = args[i + 1]; break;
                }
            if (port <= 0 || db == null) { Console.Error.WriteLine("usage: SqlServerStandIn --port N --db FILE [--init SCHEMA.sql]"); return 2; }
            bool fresh = !File.Exists(db) || new FileInfo(db).Length == 0;
            var eng = new Engine(db);
            if (init != null && fresh)
            {
                foreach (var batch in Regex.Split(File.ReadAllText(init), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim() == "") continue;
                    try { eng.Run(batch, new Session(), null, new Silent()); }
                    catch (SqlError e) { Console.Error.WriteLine($"{init}: error {e.Number}: {e.Message}"); eng.Close(); File.Delete(db); return 1; }
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{port}");
            Console.Out.Flush();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() =>
                {
                    try { new TdsConnection(client, eng).Run(); }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException) { }
                    catch (Exception e) { Console.Error.WriteLine(e); }
                    finally { client.Close(); }
                }) { IsBackground = true }.Start();
            }
        }

        class Silent : IOut { public void Rows(ResultSet rs) { } public void Done(int c, long n, bool h) { } }
    }
}
