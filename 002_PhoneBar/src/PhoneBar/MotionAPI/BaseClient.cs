/*
 * Runs a RestSharp request in one of three ways (blocking, with a completion callback, or as an
 * awaitable task) and returns it as an IApiResponseBase. When the status differs from the expected
 * success code, each path turns the reply into an object whose Result holds an error built from
 * the transport exception and message. All three log the client and request as JSON before
 * sending. Any exception thrown while sending is logged and rethrown to the caller.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.MotionAPI.Response;
using RestSharp;
using System;
using System.Threading.Tasks;

namespace PhoneBar.MotionAPI
{
    /// <summary>
    /// Base Client to help call API
    /// </summary>
    public abstract class BaseClient
    {
        /// <summary>        
        /// Execute a Restrequest
        /// </summary>  
        /// <param name="client">Rest Client</param>
        /// <param name="request">Rest Request</param>        
        /// <returns>Response data</returns>
        protected virtual TOutput ExecuteRestRequest<TOutput>(RestClient client, IRestRequest request) where TOutput : class, IApiResponseBase, new()
        {
            App.Logger.Debug("Started");
            try
            {
                App.Logger.Debug(string.Format("client:{0}", JsonConvert.SerializeObject(client)));
                App.Logger.Debug(string.Format("request:{0}", JsonConvert.SerializeObject(request)));

                // RestSharp deserializes the body into Data here, so on a 200 reply the object
                // returned below is whatever the body produced, untouched.
                IRestResponse<TOutput> clientResponse = client.Execute<TOutput>(request);
                if (clientResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // Data may be absent when the body did not deserialize. A fresh instance is
                    // created and stored back so the error Result always has an object to sit on.
                    TOutput data = clientResponse.Data ?? (clientResponse.Data = new TOutput());
                    data.Result = ResponseResult.ReturnError(clientResponse.ErrorException, clientResponse.ErrorMessage);
                }
                return clientResponse.Data;
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the handle at once and reports completion through the callback. statusCodeOK
        /// lets a caller treat another status, such as 201, as success.
        /// </summary>
        protected virtual RestRequestAsyncHandle ExecuteRestRequestAsync<TOutput>(RestClient client, IRestRequest request, Action<IRestResponse<TOutput>> callback, System.Net.HttpStatusCode statusCodeOK = System.Net.HttpStatusCode.OK) where TOutput : class, IApiResponseBase, new()
        {
            App.Logger.Debug("Started");
            try
            {

                App.Logger.Debug(string.Format("client:{0}", JsonConvert.SerializeObject(client)));
                App.Logger.Debug(string.Format("request:{0}", JsonConvert.SerializeObject(request)));
                // The surrounding try only covers starting the request. Anything thrown inside
                // this lambda runs later and is not caught or logged by it.
                return client.ExecuteAsync<TOutput>(request, (response) =>
                {
                    App.Logger.Debug(string.Format("response:{0}", JsonConvert.SerializeObject(response)));
                    if (response.StatusCode != statusCodeOK)
                    {
                        TOutput data = response.Data ?? (response.Data = new TOutput());
                        data.Result = ResponseResult.ReturnError(response.ErrorException, response.ErrorMessage);
                    }
                    // A null callback is allowed; the request still runs and its response is still
                    // logged.
                    if (callback != null)
                        callback(response);
                });
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                throw;
            }
        }

        protected virtual async Task<TOutput> ExecuteRestRequestAsync<TOutput>(RestClient client, IRestRequest request, System.Net.HttpStatusCode statusCodeOK = System.Net.HttpStatusCode.OK) where TOutput : class, IApiResponseBase, new()
        {
            App.Logger.Debug("Started");
            try
            {
                App.Logger.Debug(string.Format("client:{0}", JsonConvert.SerializeObject(client)));
                App.Logger.Debug(string.Format("request:{0}", JsonConvert.SerializeObject(request)));

                // The non-generic call fetches the raw reply, and Newtonsoft deserializes the
                // content below only when the status matches.
                var clientResponse = await client.ExecuteTaskAsync(request);
                App.Logger.Debug(string.Format("clientResponse:{0}", JsonConvert.SerializeObject(clientResponse)));

                // Pre-created so that the error path returns an object carrying Result rather than
                // nothing.
                TOutput data = new TOutput();
                if (clientResponse.StatusCode != statusCodeOK)
                {
                    data.Result = ResponseResult.ReturnError(clientResponse.ErrorException, clientResponse.ErrorMessage);
                }
                else
                {
                    data = JsonConvert.DeserializeObject<TOutput>(clientResponse.Content);
                }

                return data;


            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
}
