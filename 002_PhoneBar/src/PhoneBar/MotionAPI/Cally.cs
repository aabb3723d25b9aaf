/*
 * Asks a server at a given URL for its version through api/version. It then picks the matching
 * IWebApi implementation (Shuttle, Motion v1 or Motion v2) to talk to it. A single shared instance
 * is handed out through Instance.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.MotionAPI.Response;
using PhoneBar.Utils;
using RestSharp;

namespace PhoneBar.MotionAPI
{
    /// <summary>
    /// Cally相關功能用的類別
    /// </summary>
    public class Cally : BaseClient
    {
        private static Cally _instance;

        /// <summary>
        /// Cally相關功能用的類別的實例，採取Singleton Pattern實作
        /// </summary>
        /// <value>Cally相關功能用的類別的實例</value>
        public static Cally Instance
        {
            // Created on the first read of Instance and reused afterwards.
            get { return _instance ?? (_instance = new Cally()); }
        }

        /// <summary>
        /// 取得Motion/MOTIONALIVE/Shuttle的版本號
        /// </summary>
        /// <param name="url">phonebar網址</param>
        /// <returns>版本號</returns>
        public async Task<MotionVersionResponse> GetMotionVersionAsync(string url)
        {
            string uri = UriHelper.SafeGetUrl(url, "https");
            App.Logger.Debug("Start uri:" + uri);

            MotionVersionResponse response = new MotionVersionResponse();
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                RestClient client = new RestClient(uri);
                // A 15-second client timeout, longer than the 10 seconds BaseWebApi requests use.
                client.Timeout = 15000;
                RestRequest request = new RestRequest()
                {
                    RequestFormat = DataFormat.Json,
                    Method = Method.GET,
                    Resource = "api/version"
                };
                // A non-200 reply comes back as a response with an error Result, not as an
                // exception.
                response = await ExecuteRestRequestAsync<MotionVersionResponse>(client, request);
                return response;
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                response.Result = ResponseResult.ReturnError(ex);
            }

            App.Logger.Debug(string.Format("response:{0}", Newtonsoft.Json.JsonConvert.SerializeObject(response)));

            return response;
        }

        /// <summary>
        /// Returns null when the version lookup fails or when the reported phonebar value matches
        /// none of the three cases.
        /// </summary>
        public async Task<IWebApi> GetWebApiAsync(string baseUrl, string username, string password)
        {
            IWebApi webAPI = null;
            MotionVersionResponse response = await GetMotionVersionAsync(baseUrl);
            if (!response.Result.IsSuccessful())
            {
                App.Logger.Error(response.Result.ErrorMessage);
                return null;
            }
            switch ((MotionVersionEnum)response.phonebar)
            {
                case MotionVersionEnum.Shuttle:
                    // Shuttle ignores the caller's username and password and uses these fixed
                    // values instead.
                    webAPI = new WebApiShuttle(baseUrl, "YOUR_SHUTTLE_USERNAME", "YOUR_SHUTTLE_PASSWORD");
                    break;
                case MotionVersionEnum.MotionV1:
                    webAPI = new WebApiMotionV1(baseUrl, username, password);
                    break;
                case MotionVersionEnum.MotionV2://MotionAlive
                    // Motion v2 also receives the current value from the version reply.
                    webAPI = new WebApiMotionV2(baseUrl, username, password, response.current);
                    break;
            }

            return webAPI;
        }
    }
}
