// Stand-in for Nancy.Hosting.Self (not the real library): serves the modules' GET routes on
// System.Net.HttpListener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Nancy.Bootstrapper;

namespace Nancy.Hosting.Self
{
    public class UrlReservations
    {
        public bool CreateAutomatically { get; set; }
    }

    public class HostConfiguration
    {
        public UrlReservations UrlReservations { get; } = new UrlReservations();
    }

    public class NancyHost
    {
        private readonly Uri _baseUri;
        private readonly INancyBootstrapper _bootstrapper;
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// The configuration is ignored here; in Nancy.Hosting.Self,
        /// UrlReservations.CreateAutomatically lets the host try to create a missing URL
        /// reservation.
        /// </summary>
        public NancyHost(Uri baseUri, INancyBootstrapper bootstrapper, HostConfiguration configuration)
        {
            _baseUri = baseUri;
            _bootstrapper = bootstrapper;
        }

        public void Start()
        {
            _bootstrapper.Initialise();
            // Only scheme, host and port are kept, so a path in baseUri is dropped, while Nancy's
            // host serves under the whole base URI.
            _listener.Prefixes.Add(_baseUri.GetLeftPart(UriPartial.Authority) + "/");
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var formatter = new ResponseFormatter();
            Response response;
            try
            {
                response = Dispatch(context.Request) ?? formatter.AsJson(new { message = "Not found" }, HttpStatusCode.NotFound);
            }
            catch (Exception e)
            {
                response = formatter.AsJson(new { message = e.Message }, HttpStatusCode.InternalServerError);
            }
            context.Response.StatusCode = (int)response.StatusCode;
            context.Response.ContentType = response.ContentType;
            response.Contents?.Invoke(context.Response.OutputStream);
            context.Response.Close();
        }

        private Response Dispatch(HttpListenerRequest request)
        {
            string path = Normalize(request.Url.AbsolutePath);
            // Every method but GET gets 404 here, while Nancy also routes other verbs.
            if (request.HttpMethod != "GET")
            {
                return null;
            }
            foreach (var module in _bootstrapper.GetModules())
            {
                foreach (var route in module.Get.Routes)
                {
                    var match = Regex.Match(path, "^" + Regex.Replace(Regex.Escape(Normalize(route.Key)), @"\\\{(\w+)}", "(?<$1>[^/]+)") + "$");
                    if (!match.Success)
                    {
                        continue;
                    }
                    var captures = new Dictionary<string, string>();
                    foreach (Group group in match.Groups.Cast<Group>().Where(g => !char.IsDigit(g.Name[0])))
                    {
                        captures[group.Name] = Uri.UnescapeDataString(group.Value);
                    }
                    module.Request = new Request
                    {
                        Query = new DynamicDictionary(request.QueryString.AllKeys.Where(k => k != null)
                            .ToDictionary(k => k, k => request.QueryString[k]))
                    };
                    return (Response)route.Value(new DynamicDictionary(captures));
                }
            }
            return null;
        }

        private static string Normalize(string path)
        {
            path = path.TrimEnd('/');
            return path.Length == 0 ? "/" : path;
        }
    }
}
