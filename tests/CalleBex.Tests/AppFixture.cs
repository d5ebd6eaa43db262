/*
 * Starts the local server stub once per test run on a free loopback port, then starts the app's
 * MainActivity on the text device with both of its server addresses moved to that port. Run then
 * sends one device command at a time. Site is created lazily and shared by every test. Test
 * parallelization is turned off for the whole assembly because TextDevice is used through static
 * members.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidDevice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalleBex.Tests
{
    /// <summary>
    /// The server replacement on a free loopback port, and the app started through its
    /// MainActivity on the text device with its servers pointed there.
    /// </summary>
    public static class AppFixture
    {
        static string site;

        public static string Site
        {
            get
            {
                if (site == null)
                {
                    // Binding to port 0 lets the OS choose a free port, which is read back from
                    // LocalEndpoint; the probe is stopped so the server's HttpListener can bind
                    // that port.
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    // Program.Main loops forever, so it runs on a background thread that does not
                    // keep the test process alive.
                    new Thread(() => Program.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
                    site = "http://127.0.0.1:" + port;
                    // Waits for the server to accept a connection, making up to 50 tries 100 ms
                    // apart (about 5 seconds); if it never does, site is still returned.
                    for (int i = 0; i < 50; i++)
                    {
                        try { new TcpClient("127.0.0.1", port).Dispose(); break; }
                        catch (SocketException) { Thread.Sleep(100); }
                    }
                }
                return site;
            }
        }

        public static string Start(bool tablet = false)
        {
            string root = Site;
            // This runs after Forms.Init. It keeps the API URL's path and query and replaces its
            // scheme, host and port with the fixture's root.
            TextDevice.AfterFormsInit = () =>
            {
                global::Pritario.Pritario.Site.Url = root;
                global::NordaLix.Api.Android.Android.Url = root + new Uri(global::NordaLix.Api.Android.Android.url).PathAndQuery;
            };
            return TextDevice.Start(typeof(CalleBex.Droid.MainActivity), tablet);
        }

        public static string Run(string command)
        {
            return TextDevice.Run(command);
        }
    }
}
