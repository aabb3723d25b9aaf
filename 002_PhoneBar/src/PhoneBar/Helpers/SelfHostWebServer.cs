/*
 * Runs one in-process Nancy HTTP host on localhost so a logged-in user's session can be driven
 * remotely. The static Start reads the user's remote-control flag and port text, falls back to
 * port 9888 when that text is not an integer, and under a lock creates an instance only if none
 * exists. Stop shuts that host down and clears the slot, so a later Start can build a new one. The
 * constructor first probes the port with a TCP connect and refuses to start if something already
 * answers there. Start logs construction failures instead of rethrowing them.
 */
using Nancy.Hosting.Self;
using PhoneBar.Utils;
using System;
using System.Net.Sockets;

namespace PhoneBar.Helpers
{
    public class SelfHostWebServer
    {
        string domain;
        int port;
        private NancyHost _nancyHost;

        public SelfHostWebServer(string domain, int port, PhoneBar.Model.User userlogged)
        {
            this.domain = domain;
            this.port = port;

            // A successful connect means another listener already holds the port, so this throws
            // and Start logs the port as unavailable.
            if (IsPortOpen(domain, port))
            {
                throw new InvalidOperationException("Self-host web server not can be started, port is not available!");
            }

            // CreateAutomatically asks Nancy to create the HTTP URL reservation itself rather than
            // requiring one to exist already.
            var hostConfig = new HostConfiguration()
            {
                UrlReservations = { CreateAutomatically = true }
            };
            
            _nancyHost = new NancyHost(new Uri(string.Format("http://{0}:{1}", domain, port)), new MotionBootstrapper(userlogged), hostConfig);
            _nancyHost.Start();

            App.Logger.Debug(string.Format("Remote Control listening on http://{0}:{1}", domain, port));
        }

        private void StopInternal()
        {
            _nancyHost.Stop();
        }

        /// <summary>
        /// Returns true only when a TCP connect to host:port completes within timeoutMs, 500 ms by
        /// default; a timeout or any exception, such as a refused connection, gives false.
        /// </summary>
        private static bool IsPortOpen(string host, int port, int timeoutMs = 500)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    var iar = client.BeginConnect(host, port, null, null);
                    var wh = iar.AsyncWaitHandle;
                    if (!wh.WaitOne(new TimeSpan(0, 0, 0, 0, timeoutMs)))
                    {
                        // timeout
                        return false;
                    }

                    // EndConnect throws when the connection failed, and the catch below turns that
                    // into false.
                    client.EndConnect(iar);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        static SelfHostWebServer _instance = null;
        static readonly object padlock = new object();

        internal static void Start(PhoneBar.Model.User userlogged)
        {
            App.Logger.Debug(string.Format($"REMOTE CONTROL {userlogged.phoneBarRemoteControl} - {userlogged.phoneBarRemoteControlPort}"));
            // A null port string turns the feature off, while non-numeric text is replaced by 9888
            // below.
            if (!userlogged.phoneBarRemoteControl || userlogged.phoneBarRemoteControlPort == null)
            { 
                App.Logger.Info("Remote Control not enabled or not properly configured");
                return;
            }

            var domain = "localhost";
            int port;
            if (!int.TryParse(userlogged.phoneBarRemoteControlPort, out port))
            {
                port = 9888;
            }

            try
            {
                lock (padlock)
                {
                    // While an instance exists, repeated Start calls do nothing, so a later user's
                    // settings take effect only after Stop.
                    if (_instance == null)
                    {
                        _instance = new SelfHostWebServer(domain, port, userlogged);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // _instance stays null after this failure, so a later Start can try again.
                App.Logger.Error(String.Format($"Remote Control Port {userlogged.phoneBarRemoteControlPort} not available"));
            }
            catch (Exception ex)
            {
                App.Logger.Error(String.Format("Failed to start Remote Control: {0}", ex.Message));
            }
        }

        internal static void Stop()
        {
            lock (padlock)
            {
                if (_instance != null)
                {
                    _instance.StopInternal();
                    // Clearing the field lets the next Start build a new host.
                    _instance = null;
                }
            }
        }
    }
}
