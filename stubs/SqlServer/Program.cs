// Stand-in for SQL Server: listens on 127.0.0.1 and speaks as much TDS 7.4 as System.Data.SqlClient needs,
// handing every statement to SQLite (one database file per database name in the data folder).
// Usage: SqlServer --port 14330 --data <folder> --database ERAPOR [--database ...] --user sa --password <pw>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string data = ".", user = null, password = null;
            var databases = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--database": databases.Add(args[i + 1]); break;
                    case "--user": user = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (user == null || password == null || databases.Count == 0)
            {
                Console.Error.WriteLine("usage: SqlServer --port N --data DIR --database NAME [--database NAME] --user U --password P");
                return 2;
            }

            var server = new Server(Path.GetFullPath(data), databases, user, password);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(server, client).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
