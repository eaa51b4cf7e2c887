extern alias server;

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

namespace NortaTro.Tests
{
    /// <summary>
    /// The backend stand-in (stubs/Server), run in this process for the tests that need it, on a
    /// free port of this machine. NORTATRO_API_URL points the app at it and NORTATRO_DATA at a new
    /// folder; both are set when the test assembly loads, before any app code reads them.
    /// </summary>
    static class Backend
    {
        static readonly object gate = new object();
        static int port;
        static bool started;

        [ModuleInitializer]
        internal static void Settings()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("NORTATRO_API_URL", $"http://127.0.0.1:{port}/");
            Environment.SetEnvironmentVariable("NORTATRO_DATA", Path.Combine(Path.GetTempPath(), "nortatro-tests-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>Starts the backend once and returns when it takes connections.</summary>
        public static void EnsureStarted()
        {
            lock (gate)
            {
                if (started)
                {
                    return;
                }
                new Thread(() => server::NortaTro.Server.Program.Main(new[] { "--urls", $"http://127.0.0.1:{port}" })) { IsBackground = true }.Start();
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (true)
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", port))
                        {
                            break;
                        }
                    }
                    catch (SocketException) when (DateTime.UtcNow < deadline)
                    {
                        Thread.Sleep(100);
                    }
                }
                started = true;
            }
        }
    }
}
