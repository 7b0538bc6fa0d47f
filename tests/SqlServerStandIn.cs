/*
 * Launches the database server built at stubs/SqlServer under dotnet and gives it its port, data
 * folder, databases and login on the command line. It then blocks until the server's first output
 * line says it is listening. The constructor walks up from the test output folder to the solution
 * root and takes the build configuration from the output path, so both projects must be built with
 * the same configuration. ConnectionString points at the chosen port, and Dispose kills the
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace SOLRETOR.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer, built with the solution) on a free port with a new data
    /// folder, serving the databases ERAPOR and SOLRETOR; stops it when disposed.
    /// </summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        public const string User = "sa";
        public const string Password = "Test.Parola1";

        private readonly Process _process;

        public int Port { get; private set; }
        public string DataFolder { get; private set; }

        public SqlServerStandIn()
        {
            Port = FreePort();
            DataFolder = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));

            // The trailing separator is trimmed so that Parent is the configuration folder. For an
            // output folder ending in bin/Debug/framework, the configuration is Debug.
            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string configuration = output.Parent.Name;
            var root = output;
            while (!File.Exists(Path.Combine(root.FullName, "SOLRETOR.slnx"))) root = root.Parent;
            string server = Path.Combine(root.FullName, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServer.dll");

            _process = Process.Start(new ProcessStartInfo("dotnet",
                "\"" + server + "\" --port " + Port + " --data \"" + DataFolder + "\" --database ERAPOR --database SOLRETOR --user " + User + " --password " + Password)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the process writes its first line. Null means its output
            // closed before any line was written.
            string line = _process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening")) throw new InvalidOperationException("The SQL Server stand-in did not start: " + line);
        }

        /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The password can be overridden to build connection strings with other credentials.
        /// </summary>
        public string ConnectionString(string database = "SOLRETOR", string password = Password)
        {
            return "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User ID=" + User + ";Password=" + password;
        }

        public void Dispose()
        {
            // WaitForExit makes sure the process is gone before its handle is disposed.
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
