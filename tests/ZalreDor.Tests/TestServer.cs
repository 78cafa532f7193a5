using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace ZalreDor.Tests
{
    /// <summary>
    /// The stand-in server (stubs/Server), started on a free port of 127.0.0.1 with an empty data
    /// folder of its own, and stopped at Dispose.
    /// </summary>
    sealed class TestServer : IDisposable
    {
        public readonly string Data = Path.Combine(Path.GetTempPath(), "zalredor-server-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();
        readonly Process process;

        public string Address { get { return "http://127.0.0.1:" + Port; } }

        public TestServer()
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Server/bin/Debug/net48/Server.exe"));
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + Data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string first = process.StandardOutput.ReadLine();
            if (first == null || !first.StartsWith("listening"))
                throw new InvalidOperationException("The server did not start: " + first);
            // its log of requests is read and dropped, so that the server never blocks on it
            System.Threading.Tasks.Task.Run(() => process.StandardOutput.ReadToEnd());
        }

        /// <summary>A port on which nothing listens: requests to it are refused.</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string File(string relativePath)
        {
            return Path.Combine(Data, relativePath);
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
