/*
 * Holds one RestClient per instance, built from baseUrl with basic authentication. Its helpers
 * create JSON requests that derived API classes send through that client.
 */
using PhoneBar.Utils;
using RestSharp;
using RestSharp.Authenticators;
using System.Net;

namespace PhoneBar.MotionAPI
{
    /// <summary>
    /// Base web API class to initialized RestClient
    /// </summary>
    public class BaseWebApi
    {
        public RestClient Client { get; private set; }

        private string baseUrl;
        private string password;
        private string username;

        public BaseWebApi(string baseUrl, string username, string password)
        {
            this.baseUrl = baseUrl;
            this.username = username;
            this.password = password;

            // The base URL is passed through UriHelper.SafeGetUrl with "https" as an argument
            // before the client is built.
            string url = UriHelper.SafeGetUrl(baseUrl, "https");
            this.Client = new RestClient(url);
            this.Client.Authenticator = new HttpBasicAuthenticator(username, password);
        }

        protected RestRequest InitRestRequest(Method method, string resource)
        {
            // This setting is process-wide, so every ServicePointManager connection uses TLS 1.2
            // from the first request built on.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            return new RestRequest()
            {
                RequestFormat = DataFormat.Json,
                Timeout = 10000,
                Method = method,
                Resource = resource
            };
        }

        protected RestRequest InitRestJSONRequest(Method method, string resource, object objToSend)
        {
            RestRequest request = this.InitRestRequest( method, resource);
            string jsonToSend = Newtonsoft.Json.JsonConvert.SerializeObject(objToSend);
            // Clears any parameters the base request may hold so that only the Accept header and
            // the JSON body below are sent.
            request.Parameters.Clear();
            request.AddHeader("Accept", "application/json");
            // The body is serialized with Newtonsoft rather than RestSharp's own serializer. The
            // parameter name is used as the content type.
            request.AddParameter("application/json", jsonToSend, ParameterType.RequestBody);
            return request;
        }
    }
}
