/*
 * Launches MoonServer.exe under Mono on a free loopback port with a given seed, polls until it
 * accepts TCP connections and kills it on dispose; Mono also launches other exes from the test
 * output folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Starts the stand-in game server (stubs/MoonServer) under Mono on a free loopback port.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        public readonly int Port = FreePort();
        readonly Process process;

        public StandIn(int seed = 1)
        {
            process = Mono("MoonServer.exe", Port + " " + seed);
            // Polls up to 100 times, 100 ms apart, so for about ten seconds, until a TCP connect
            // succeeds; each refused connect throws SocketException.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", Port).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("MoonServer did not start");
        }

        public string Url { get { return "http://localhost:" + Port + "/"; } }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the OS pick a free port; Stop releases it for the server to bind.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs an exe of the test's output folder under Mono, its output redirected.</summary>
        public static Process Mono(string exe, string arguments)
        {
            var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            return Process.Start(info);
        }

        public void Dispose()
        {
            // Dispose only releases the process handle, so Kill is needed to stop the server.
            process.Kill();
            process.Dispose();
        }
    }
}
