/*
 * Drives the local web server's video-recording route over HTTP into the message broker, and loads
 * the DTMF tone resources by name.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Resources;
using System.Threading.Tasks;
using Nancy.Hosting.Self;
using PhoneBar.ComponentsHelpers;
using PhoneBar.Helpers;
using PhoneBar.Model;
using Xunit;

namespace PhoneBar.Tests
{
    public class RemoteControlTests
    {
        [Fact]
        public async Task VideoRecordingRouteReachesTheMessageBroker()
        {
            // Binding to port 0 lets the system pick a free port, which is read and released for
            // the Nancy host to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string message = null;
            // The handler is attached to the singleton broker before the request, so the route's
            // message is caught.
            MessageBroker.Instance.MessageReceived += (s, m) => message = m;
            var host = new NancyHost(new Uri("http://localhost:" + port), new MotionBootstrapper(new User { id = 7 }), new HostConfiguration());
            host.Start();
            try
            {
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync("http://localhost:" + port + "/api/startVideoRecording");

                    Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                    // The route answers 200 with a JSON acknowledgement and passes
                    // START_VIDEO_RECORDING to the broker.
                    Assert.Equal("{\"message\":\"Start video accepted\"}", await response.Content.ReadAsStringAsync());
                    Assert.Equal(MessageBrokerMessages.START_VIDEO_RECORDING, message);
                }
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void DtmfTonesLoadUnderTheDesignerResourceName()
        {
            var resources = new ResourceManager("PhoneBar.Properties.Resources", typeof(User).Assembly);

            // Tones are looked up under their designer names, such as "_0" for the digit 0 and
            // "star", and each stream must be longer than 44 bytes.
            foreach (var name in new[] { "_", "_0", "_9", "star" })
            {
                Assert.True(resources.GetStream(name).Length > 44, name);
            }
        }
    }
}
