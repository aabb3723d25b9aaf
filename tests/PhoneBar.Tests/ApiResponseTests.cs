/*
 * Checks the web API helpers against fixed inputs: URL normalising, error text built from
 * exceptions and failed REST responses, JSON request building, the update manifest URL, dynamic
 * property lookup and dial target cleaning.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;
using PhoneBar.MotionAPI;
using PhoneBar.MotionAPI.Response;
using PhoneBar.Utils;
using RestSharp;
using Xunit;

namespace PhoneBar.Tests
{
    public class ApiResponseTests
    {
        [Fact]
        public void SafeGetUrlForcesTheSchemaAndOneTrailingSlash()
        {
            // Without a schema argument the result is https even when the URL says http, and the
            // doubled trailing slash becomes one; passing "http" keeps http, and a port is kept.
            Assert.Equal("https://motion.example/", UriHelper.SafeGetUrl("http://motion.example//"));
            Assert.Equal("http://motion.example/", UriHelper.SafeGetUrl("motion.example", "http"));
            Assert.Equal("https://motion.example:8443/", UriHelper.SafeGetUrl("motion.example:8443"));
        }

        [Fact]
        public void ErrorFromAnExceptionChainCarriesEveryMessage()
        {
            var error = new InvalidOperationException("outer", new TimeoutException("inner"));

            ResponseResult result = ResponseResult.ReturnError(error, "Login failed");

            Assert.False(result.IsSuccessful());
            // The optional prefix comes first, then each message of the exception chain from outer
            // to inner, joined by " - ".
            Assert.Equal("Login failed - outer - inner", result.ErrorMessage);
            Assert.Equal("outer - inner", ResponseResult.ReturnError(error).ErrorMessage);
        }

        [Fact]
        public void ErrorFromAFailedResponseReadsItsJsonMessage()
        {
            var response = new RestResponse { Content = "{\"message\":\"Wrong totp\"}" };

            // The message field of a JSON body becomes the error text.
            Assert.Equal("Wrong totp", ResponseResult.ReturnError(response).ErrorMessage);

            // Once ErrorException is set, its message wins over the body.
            response.ErrorException = new TimeoutException("timeout");
            Assert.Equal("timeout", ResponseResult.ReturnError(response).ErrorMessage);

            // A body that is not JSON falls back to the status code name, BadGateway, and still
            // counts as a failure.
            var proxyPage = new RestResponse { Content = "<html>Bad Gateway</html>", StatusCode = HttpStatusCode.BadGateway };
            ResponseResult result = ResponseResult.ReturnError(proxyPage);
            Assert.False(result.IsSuccessful());
            Assert.Equal("BadGateway", result.ErrorMessage);
        }

        [Fact]
        public void JsonRequestKeepsItsAcceptHeader()
        {
            RestRequest request = new JsonRequestApi().Build(new { userId = 7 });

            // The request carries Accept: application/json as a header and the object serialised
            // as compact JSON in the body.
            Assert.Contains(request.Parameters, p => p.Type == ParameterType.HttpHeader && p.Name == "Accept" && (string)p.Value == "application/json");
            Assert.Contains(request.Parameters, p => p.Type == ParameterType.RequestBody && (string)p.Value == "{\"userId\":7}");
        }

        /// <summary>
        /// Subclass that exposes InitRestJSONRequest so the built request can be inspected without
        /// being sent.
        /// </summary>
        private class JsonRequestApi : BaseWebApi
        {
            public JsonRequestApi() : base("motion.example", "agent", "secret")
            {
            }

            public RestRequest Build(object objToSend)
            {
                return InitRestJSONRequest(Method.POST, "api/webbar/calls", objToSend);
            }
        }

        [Fact]
        public async Task UpdateManifestIsFetchedOverHttps()
        {
            var settings = await new WebApiMotionV1("motion.example", "agent", "secret").GetSettings();

            // Both the fetched settings and a new ServerSettings must point the auto-updater at an
            // https URL.
            Assert.StartsWith("https://", settings.Data.phoneBarAutoUpdaterUrl);
            Assert.StartsWith("https://", new ServerSettings().phoneBarAutoUpdaterUrl);
        }

        [Fact]
        public void SocketPayloadPropertiesAreCaseSensitive()
        {
            dynamic payload = JObject.Parse("{\"id\":3,\"profileId\":2}");

            Assert.True(CommonUtils.Instance.DynamicHasProperty(payload, "profileId"));
            // Keys match case-sensitively, and anything that is not a JObject, such as a plain
            // string, gives false.
            Assert.False(CommonUtils.Instance.DynamicHasProperty(payload, "ProfileId"));
            Assert.False(CommonUtils.Instance.DynamicHasProperty("profileId", "profileId"));
        }

        [Fact]
        public void DialTargetLosesWhatPeopleTypeBetweenDigits()
        {
            // Spaces, hyphens, dots, brackets and slashes go while +, * and # stay, so " +39 (02)
            // 123-45 " becomes "+390212345".
            Assert.Equal("+390212345", CommonUtils.Instance.CleanTarget(" +39 (02) 123-45 "));
            Assert.Equal("*72#101", CommonUtils.Instance.CleanTarget("*72#10.1"));
        }
    }
}
