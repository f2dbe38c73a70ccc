/*
 * Starts a server process for the tests and rewrites the program's address settings to point at
 * it. The constructor picks a free loopback port, launches the built StandInServer.dll under
 * dotnet with that port, and waits until the port accepts connections. It then sets each URL in
 * Settings.Default, and Dispose kills the process. ServerCollection makes xUnit share one instance
 * across every test class in the "Server" collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DazzleUI2.Demo.Properties;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    /// <summary>
    /// Starts the stand-in server (stubs/Server) on a free port of 127.0.0.1 and points every
    /// address setting of the program at it.
    /// </summary>
    public class StandInServer : IDisposable
    {
        /// <summary>
        /// Computed once, when the type is first used; the server's dll path is built from it.
        /// </summary>
        public static readonly string Root = FindRoot();

        public string BaseUrl { get; }

        private readonly Process _process;

        public StandInServer()
        {
            // Binding to port 0 lets the OS choose a free port, and the listener is stopped so
            // that the server process can bind the same number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            string dll = Path.Combine(Root, "stubs", "Server", "bin", "Debug", "net10.0", "StandInServer.dll");
            var psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            _process = Process.Start(psi);
            // Blocks until the server writes its first line of output, before probing the port.
            _process.StandardOutput.ReadLine();
            WaitForPort(port);

            var s = Settings.Default;
            s.licenceUrl = BaseUrl + "/licence";
            s.apiUrl = BaseUrl + "/api";
            s.logUrl = BaseUrl + "/log";
            s.downloadUrl = BaseUrl + "/files/";
            s.lfasrUrl = BaseUrl + "/lfasr";
            s.ossEndpoint = BaseUrl + "/oss";
            s.filetransUrl = BaseUrl + "/filetrans";
            s.ocrGeneralUrl = BaseUrl + "/ocr/general";
            s.ocrHandwritingUrl = BaseUrl + "/ocr/handwriting";
            // The real-time endpoint uses the WebSocket scheme on the same port.
            s.rtasrUrl = "ws://127.0.0.1:" + port + "/rtasr";
        }

        private static void WaitForPort(int port)
        {
            // 600 tries, 100 ms apart, give the server about a minute to start.
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    using (var c = new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("stand-in server did not start");
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder until it reaches the folder holding
            // DazzleUI2.slnx.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "DazzleUI2.slnx")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException when the process has already exited, and
                // that case is ignored.
                _process.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    /// <summary>
    /// xUnit creates one StandInServer for all classes marked [Collection("Server")] and disposes
    /// it after they finish; tests in one collection do not run in parallel.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<StandInServer>
    {
    }
}
