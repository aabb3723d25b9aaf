/*
 * Sends the phone bar's requests to a REST server through RestSharp and implements IWebApi for the
 * Shuttle flavour. The constructor fixes the base Url and builds one RestClient with HTTP Basic
 * credentials. Each call builds its request through InitRestRequest and sends it with that shared
 * client. Callback and promise methods complete a TaskCompletionSource from RestSharp's response
 * handler, while the async methods await ExecuteTaskAsync directly; all of them treat only status
 * 200 as success. AuthenticateAsync has to run first, because it stores the user, id and
 * credentials that LoginAsync, Pause, Unpause, ChangePassword and Logout read later. Many
 * interface members have no request behind them and either return a fixed completed result or
 * throw NotSupportedException.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.MotionAPI.Response;
using PhoneBar.Utils;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace PhoneBar.MotionAPI
{
    public class WebApiShuttle : IWebApi
    {
        #region Inicializacion

        #region Atributos
        /// <summary>
        /// Set by AuthenticateAsync from the deserialized login reply and wrapped by LoginAsync, so
        /// it is null until authentication has succeeded.
        /// </summary>
        private User _userLogged;
        /// <summary>
        /// Id of the authenticated user, sent as the id parameter by Pause, Unpause, ChangePassword
        /// and Logout; it stays 0 until AuthenticateAsync succeeds.
        /// </summary>
        private int _userId;
        /// <summary>
        /// Credentials stored by AuthenticateAsync and reused by ChangePassword to rebuild the
        /// client; _password is replaced there once the server accepts a new one.
        /// </summary>
        private string _username;
        private string _password;
        #endregion

        #region Propiedaded
        /// <summary>
        /// Constant: this implementation always reports the Shuttle version.
        /// </summary>
        public MotionVersionEnum MotionVersion => MotionVersionEnum.Shuttle;
        public string JwtToken { get; set; }
        /// <summary>
        /// Base address handed to RestClient and prefixed to avatar links; written only in the
        /// constructor.
        /// </summary>
        public string Url { get ; private set; }
        #endregion

        #region instantiation
        /// <summary>
        /// Builds the link by plain concatenation with no separator added, so with Url "U" and id
        /// "7" the result is "Uapi/users/7/avatar".
        /// </summary>
        public string GetAvatarUrl(string idUtente)
        {
            
            return string.Format("{0}api/users/{1}/avatar", Url, idUtente);
        }        

        /// <summary>
        /// Shared by every request and replaced as a whole by setClient whenever the credentials
        /// change.
        /// </summary>
        private RestClient _client;
        
        /// <summary>
        /// The Basic credentials come from these arguments, while _username and _password stay
        /// unset until AuthenticateAsync stores them.
        /// </summary>
        public WebApiShuttle(string baseUrl, string username, string password)
        {
            // The raw address and the scheme text are handed to UriHelper, and its return value
            // becomes Url and the client base.
            Url = UriHelper.SafeGetUrl(baseUrl, "https");
            setClient(username, password);
        }
        #endregion

        /// <summary>
        /// Every request in the class starts here, so the 10000 ms timeout (10 seconds, since
        /// RestSharp counts milliseconds) and the JSON format apply to all calls.
        /// </summary>
        private RestRequest InitRestRequest(Method method, string resource)
        {
            // ServicePointManager is process-wide, so each request build forces TLS 1.2 for every
            // later connection of the process, not only for this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            return new RestRequest()
            {
                RequestFormat = DataFormat.Json,
                Timeout = 10000,
                Method = method,
                Resource = resource,
            };
        }

        /// <summary>
        /// Clears any parameters the base request carried, then sends objToSend serialized by
        /// Json.NET as the raw body, with an Accept header asking for JSON.
        /// </summary>
        private RestRequest InitRestJSONRequest(Method method, string resource, Object objToSend)
        {
            RestRequest request = InitRestRequest(method, resource);

            string jsonStringRequest = JsonConvert.SerializeObject(objToSend);
            request.Parameters.Clear();
            request.AddHeader("Accept", "application/json");
            request.AddParameter("application/json", jsonStringRequest, ParameterType.RequestBody);

            return request;
        }

        /// <summary>
        /// A new RestClient is created instead of changing the old one, so the next request uses
        /// the new Basic credentials. It is called from the constructor and after a successful
        /// password change.
        /// </summary>
        private void setClient(string username, string password)
        {
            _client = new RestClient(Url);
            _client.Authenticator = new RestSharp.Authenticators.HttpBasicAuthenticator(username, password);
        }

        #endregion

        #region Actions
        /// <summary>
        /// Posts the user id to the agent login endpoint and resolves the task from the response
        /// handler. Data starts as true and is never cleared, so callers must read the error state
        /// set by SetError, not Data, to know whether the call worked.
        /// </summary>
        private Task<WebApiResponse<Boolean>> ActionLogin(int idUser)
        {
            var promise = new TaskCompletionSource<WebApiResponse<Boolean>>();

            var recurso = string.Format("/api/agents/login");
            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("id", idUser.ToString());

            _client.ExecuteAsync(request, response =>
            {
                var validated = new WebApiResponse<Boolean>();
                validated.Data = true;
                try
                {
                    // A transport error is recorded first. The status check still runs afterward,
                    // so a failed request with no 200 status gets its error set a second time,
                    // this time with the status text.
                    if (response.ErrorException != null)
                    {
                        validated.SetError(response.ErrorException);
                    }
                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode)) 
                    {
                        // With no transport error a 404 gives " NotFound", because a null
                        // ErrorMessage formats as empty text.
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.SetError(message);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.SetError(ex);
                }

                promise.SetResult(validated);
            });
           
            return promise.Task;

        }

        /// <summary>
        /// Callback variant that reads the rows array of the pauses reply. The callback receives
        /// validated.Data whether or not an error was set, so on failure it gets an empty or partly
        /// filled list.
        /// </summary>
        public void GetPauses(Action<List<IInfoPauseResponse>> callback)
        {
            var promise = new TaskCompletionSource<WebApiResponse<List<IInfoPauseResponse>>>();

            var recurso = string.Format("/api/pauses");
            var request = InitRestRequest(Method.GET, recurso);

            _client.ExecuteAsync(request, response =>
            {
                var validated = new WebApiResponse<List<IInfoPauseResponse>>();
                validated.Data = new List<IInfoPauseResponse>();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.SetError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {

                        // The content is parsed as dynamic JSON, so a reply whose shape does not
                        // match throws inside the try and is logged below; pauses added before the
                        // failure stay in the list.
                        dynamic jsonResponse = JObject.Parse(response.Content);
                        foreach (var i in jsonResponse.rows)
                        {
                            Pause pause = new Pause();

                            // Each row maps id to Id and type to Name, so {"id":3,"type":"LUNCH"}
                            // becomes a Pause with Id 3 and Name "LUNCH".
                            pause.Id = i.id;
                            pause.Name = i.type;
                            
                            validated.Data.Add(pause);

                        }



                    }
                    else 
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);                        
                        App.Logger.Error(message);
                        validated.SetError(message);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.SetError(ex);
                }

                promise.SetResult(validated);

                // This runs inside RestSharp's response handler, so the callback is invoked from
                // there and not from the code that called GetPauses.
                if (callback != null)
                {
                    callback(validated.Data);
                }
            });

            
        }

        public void Pause(string type, Action<bool> callback)
        {
        }

        /// <summary>
        /// Returns an empty list at once through the callback; no request is sent.
        /// </summary>
        public void GetUsersByQueue(int queueId, Action<List<User>> callback)
        {
            if (callback != null)
            {
                
                callback(new List<User>());         
            }
        }

        /// <summary>
        /// Builds the agent list from GetUsers inside a started task. That task blocks on .Result
        /// until the HTTP reply arrives, then hands the list to the callback from inside the same
        /// task.
        /// </summary>
        public void GetAgents(Action<List<Agent>> callback)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    GetUsersResponse response = GetUsers(new Request.GetUsersRequest()).Result;
                    // A failed fetch is only logged; the code still goes on to build and deliver a
                    // list from whatever the response holds.
                    if (!response.Result.IsSuccessful())
                    {
                        App.Logger.Error(response.Result.ErrorMessage);

                    }


                    List<Agent> output = new List<Agent>();
                    // count gates the mapping, so a reply with count 0 yields an empty list even
                    // if rows holds entries.
                    if (response.count > 0)
                    {

                        // Copies id, fullname (as name), email and accountcode, and fixes both
                        // state and status to "UNKNOWN" for every agent.
                        output.AddRange(response.rows.Select(i => new Agent() {
                            id = i.id,
                            name = i.fullname,
                            email = i.email,
                            accountcode = i.accountcode,
                            state = "UNKNOWN",
                            status = "UNKNOWN"
                        }));

                    }

                    if (callback != null)
                    {
                        callback(output);
                    }
                });
        }

        /// <summary>
        /// Obsolete callback form that always answers with an empty list without contacting the
        /// server.
        /// </summary>
        [Obsolete]
        public void GetRPCQueues(Action<List<Queue>> callback)
        {
            if (callback != null)
            {
                callback(new List<Queue>());
            }

        }

        public Task<GetRPCQueuesResponse> GetRPCQueues()
        {
            var promise = new TaskCompletionSource<GetRPCQueuesResponse>();
            return promise.Task;

        }

        public Task<GetUserQueuesResponse> GetUserQueues(Request.GetUserQueuesRequest input)
        {
            var promise = new TaskCompletionSource<GetUserQueuesResponse>();
            return promise.Task;

        }

        /// <summary>
        /// Completes at once with an error result instead of throwing, so callers receive a failed
        /// ResponseResult they can check.
        /// </summary>
        public Task<VoiceChannelResponse> GetRPCVoiceChannels()
        {
            var promise = new TaskCompletionSource<VoiceChannelResponse>();

            VoiceChannelResponse _return = new VoiceChannelResponse();
            _return.Result = ResponseResult.ReturnError("GetRPCVoiceChannel not implemented on shuttle");
            promise.SetResult(_return);
            return promise.Task;
        }

        /// <summary>
        /// Throws when called, before any task exists, so the exception reaches the caller at the
        /// call site and not through the task.
        /// </summary>
        public Task<VoiceChannelResponse> GetRPCVoiceQueueChannels(string type)
        {
            throw new NotSupportedException();
        }

        #region Recording
        public Task<RecordingStartResponse> GetRPCVoiceChannelRecordingStart(Request.RecordingStartRequest inputRequest, Action<RecordingStartResponse> callback)
        {
            throw new NotSupportedException();
        }

        public Task<BaseResponse> GetRPCVoiceChannelRecordingStop(Request.RecordingStopRequest inputRequest, Action<BaseResponse> callback)
        {
            throw new NotSupportedException();
        }
        #endregion


        /// <summary>
        /// The chat methods complete at once with default responses and send nothing.
        /// </summary>
        public Task<GetChatMessagesResponse> GetChatMessages(Request.GetChatMessagesRequest input)
        {
            var promise = new TaskCompletionSource<GetChatMessagesResponse>();
            promise.SetResult(new GetChatMessagesResponse());
            return promise.Task;
        }

        public Task<SendChatMessageResponse> SendChatMessage(Request.SendChatMessageRequest input)
        {
            var promise = new TaskCompletionSource<SendChatMessageResponse>();
            promise.SetResult(new SendChatMessageResponse());
            return promise.Task;
        }

        public Task<UpdateChatMessageResponse> UpdateChatMessage(Request.UpdateChatMessageRequest input)
        {
            var promise = new TaskCompletionSource<UpdateChatMessageResponse>();
            promise.SetResult(new UpdateChatMessageResponse());
            return promise.Task;
        }

        /// <summary>
        /// On 200 the whole reply is deserialized into GetUsersResponse. Any other status sets the
        /// response's Result to an error built from ErrorMessage and the status code.
        /// </summary>
        public Task<GetUsersResponse> GetUsers(Request.GetUsersRequest input)
        {
            var promise = new TaskCompletionSource<GetUsersResponse>();
            var recurso = string.Format("/api/agents");
            var request = InitRestRequest(Method.GET, recurso);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new GetUsersResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        // On success this replaces the object created above, including any Result
                        // set from a transport error just before.
                        validated = JsonConvert.DeserializeObject<GetUsersResponse>(response.Content);
                    }
                    else
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                promise.SetResult(validated);
            });
            return promise.Task;
        }

        /// <summary>
        /// Wraps the synchronous GetAvatarUser in a task and freezes a non-null bitmap so WPF can
        /// use it from another thread. Because GetAvatarUser throws, the returned task ends faulted
        /// with that exception.
        /// </summary>
        public Task<BitmapImage> GetAvatarUserAsync(string userId)
        {
            return System.Threading.Tasks.Task.Factory.StartNew<BitmapImage>(() =>
            {
                BitmapImage bmp = GetAvatarUser(userId);
                if(bmp != null )
                {
                    bmp.Freeze();
                }
                return bmp;
            });
            
        }

        /// <summary>
        /// Always throws; this class has no avatar download.
        /// </summary>
        public BitmapImage GetAvatarUser(string userId)
        {
            throw new Exception("Shuttle not have api to Avatar");
        }

        /// <summary>
        /// Posts the stored user id and a pause type to the pause endpoint and completes the task
        /// from the response handler.
        /// </summary>
        public Task<BaseResponse> Pause(string pauseSelected)
        {
           
            App.Logger.Debug("started! pauseSelected:" + pauseSelected);
            var promise = new TaskCompletionSource<BaseResponse>();
            var recurso = string.Format("/api/agents/pause");
            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("id", _userId);
            // A null or empty selection becomes "DEFAULT PAUSE"; anything else is upper-cased, so
            // "lunch" is sent as "LUNCH".
            pauseSelected = string.IsNullOrEmpty(pauseSelected) ? "DEFAULT PAUSE" : pauseSelected.ToUpper();
            request.AddParameter("type", pauseSelected);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new BaseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    // Only 200 counts as success, so any other status, 204 included, is reported
                    // as an error.
                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                // Everything before this is inside the try, so the task always completes with a
                // result and failures arrive as an error Result rather than a faulted task.
                promise.SetResult(validated);
            });
            return promise.Task;
        }

        /// <summary>
        /// Same flow as Pause, with no type; the channel argument is not sent.
        /// </summary>
        public Task<BaseResponse> Unpause(string channel = "")
        {
            App.Logger.Debug("started!");
            var promise = new TaskCompletionSource<BaseResponse>();
            var recurso = string.Format("/api/agents/unpause");
            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("id", _userId);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new BaseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                promise.SetResult(validated);
            });
            return promise.Task;

        }

        /// <summary>
        /// Task variant of GetPauses that deserializes the whole reply into GetPausesResponse
        /// instead of mapping rows one by one.
        /// </summary>
        public Task<GetPausesResponse> GetPauses()
        {
            App.Logger.Debug("started!");
            var promise = new TaskCompletionSource<GetPausesResponse>();
            var recurso = string.Format("api/pauses");
            var request = InitRestRequest(Method.GET, recurso);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new GetPausesResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        validated = JsonConvert.DeserializeObject<GetPausesResponse>(response.Content);
                    }
                    else
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                promise.SetResult(validated);
            });
            return promise.Task;
        }

        /// <summary>
        /// Only Data is deserialized, as ServerSettings, so on success the response keeps the
        /// Result it was created with.
        /// </summary>
        public Task<GetSettingsResponse> GetSettings()
        {
            App.Logger.Debug("started!");
            var promise = new TaskCompletionSource<GetSettingsResponse>();
            var recurso = string.Format("api/settings");
            var request = InitRestRequest(Method.GET, recurso);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new GetSettingsResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        validated.Data = JsonConvert.DeserializeObject<ServerSettings>(response.Content);
                    }
                    else
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                promise.SetResult(validated);
            });
            return promise.Task;
        }

        /// <summary>
        /// Sent as PUT with the stored user id and both the old and the new password.
        /// </summary>
        public Task<ChangePasswordResponse> ChangePassword(Request.ChangePasswordRequest input)
        {
            App.Logger.Debug("started!");
            var promise = new TaskCompletionSource<ChangePasswordResponse>();
            var recurso = string.Format("/api/agents/password");
            var request = InitRestRequest(Method.PUT, recurso);
            request.AddParameter("id", _userId);
            request.AddParameter("oldPassword", input.OldPassword);
            request.AddParameter("newPassword", input.NewPassword);
            _client.ExecuteAsync(request, response =>
            {
                var validated = new ChangePasswordResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        validated.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        validated.Data = true;
                        // se pudo cambiar con éxito, actualizo la contraseña
                        _password = input.NewPassword;
                        // Rebuilding the client makes later requests send the new password
                        // together with _username, which holds a value only if AuthenticateAsync
                        // stored it before.
                        setClient(_username, _password);
                    }
                    else
                    {
                        var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                        App.Logger.Error(message);
                        validated.Result = ResponseResult.ReturnError(message);

                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    validated.Result = ResponseResult.ReturnError(ex);
                }

                promise.SetResult(validated);
            });
            return promise.Task;
        }

        /// <summary>
        /// Completes at once with a license whose update flag is true; no request is made.
        /// </summary>
        public Task<GetLicenseResponse> GetLicense()
        {
            var promise = new TaskCompletionSource<GetLicenseResponse>();
            promise.SetResult(new GetLicenseResponse() { Data = new License() { update = true } });
            return promise.Task;
        }

        /// <summary>
        /// Completes with an error result instead of throwing.
        /// </summary>
        public Task<GetUserPrefixResponse> GetUserPrefix()
        {
            var promise = new TaskCompletionSource<GetUserPrefixResponse>();
            promise.SetResult(new GetUserPrefixResponse() { Result = ResponseResult.ReturnError("shuttle API not implemented GetUserPrefix!") });
            return promise.Task;
        }

        /// <summary>
        /// Logs in with name and password. On 200 it stores the user, the id and the credentials
        /// that later calls rely on; on any other status it returns an error built from the
        /// response and leaves the stored state as it was. Deserialization errors propagate out of
        /// the task.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateAsync(string username, string password)
        {
            App.Logger.Debug("started!");
            var recurso = "api/auth/local";

            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("name", username);
            request.AddParameter("password", password);

            var response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var user = JsonConvert.DeserializeObject<UserShuttle>(response.Content);
                _userLogged = user;
                _userId = _userLogged.id;
                _username = username;
                _password = password;
                // token is fixed text and is not read from the reply. isAlreadyLogged is true only
                // for the string "1", so "true" or null give false.
                return new AuthenticationResponse
                {
                    id = _userLogged.id,
                    token = "NOT PROVIDED",
                    isAlreadyLogged = user.isAlreadyLogged == "1" ? true : false,
                    statusCall = user.statusCall,
                };
            }
            else
            {
                return new AuthenticationResponse() { Result = ResponseResult.ReturnError(response) };
            }
        }

        public Task<AuthenticationResponse> AuthenticateWithAdAsync(string username, string password)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Relies on AuthenticateAsync having stored _userLogged and does not read the
        /// authenticationResponse argument. It wraps the stored user, posts the agent login, then
        /// combines both results.
        /// </summary>
        public async Task<LoginResponse> LoginAsync(AuthenticationResponse authenticationResponse)
        {
            App.Logger.Debug("started!");
            var login = new LoginResponse();
            GetUserResponse userResponse = new GetUserResponse() { Data = _userLogged };
            if (!userResponse.Result.IsSuccessful())
            {
                return new LoginResponse() { Result = userResponse.Result };
            }

            // The stored id is turned into text for the request, and profileId is passed as null.
            PostUserLoginResponse loginResponse = await UserLoginAsync(userResponse.Data.id.ToString(), null);
            if (!loginResponse.Result.IsSuccessful())
            {
                return new LoginResponse() { Result = loginResponse.Result };
            }
            return new LoginResponse(userResponse, loginResponse);
        }

        /// <summary>
        /// Posts the id as given and does not send profileId. On 200 the whole reply becomes the
        /// returned PostUserLoginResponse.
        /// </summary>
        public async Task<PostUserLoginResponse> UserLoginAsync(string userId, int? profileId)
        {
            App.Logger.Debug("started!");

            var recurso = "/api/agents/login";
            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("id", userId);

            var response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<PostUserLoginResponse>(response.Content);
            }
            else
            {
                return new PostUserLoginResponse() { Result = ResponseResult.ReturnError(response) };
            }
        }

        /// <summary>
        /// Completes with an error result instead of throwing.
        /// </summary>
        public Task<GetMessengerUsersResponse> GetMessengerUsers()
        {

            var promise = new TaskCompletionSource<GetMessengerUsersResponse>();
            promise.SetResult(new GetMessengerUsersResponse() { Result = ResponseResult.ReturnError("Shuttle API not implemented GetMessengerUsers!") });
            return promise.Task;

        }

        /// <summary>
        /// The id travels in the query string, so idUser "12" requests /api/agents?id=12. A request
        /// that gets no 200, including one that fails with no status at all, is logged and returned
        /// with an error Result.
        /// </summary>
        public async Task<GetUserResponse> GetUserAsync(string idUser)
        {

            var recurso = string.Format("/api/agents?id={0}", idUser);
            var request = InitRestRequest(Method.GET, recurso);
            var response = await _client.ExecuteTaskAsync(request);
            var validated = new GetUserResponse();
            if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                validated.Data = JsonConvert.DeserializeObject<User>(response.Content);
            }
            else
            {
                var message = string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                App.Logger.Error(message);
                validated.Result = ResponseResult.ReturnError(message);
            }

            return validated;

        }
        /// <summary>
        /// Return the logout response info with ResponseResult that have the result operation
        /// </summary>
        /// <returns></returns>
        public async Task<ResponseResult> Logout()
        {
            // Posts the stored user id; on 200 the method returns a default ResponseResult.
            var recurso = string.Format("/api/agents/logout");
            var request = InitRestRequest(Method.POST, recurso);
            request.AddParameter("id", _userId);
            var validated = new ResponseResult();
            var response = await _client.ExecuteTaskAsync(request);
            App.Logger.Debug("response logout:" + response.StatusCode + " " + response.Content);
            if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                Response.Models.Shuttle.MessageResponse responseData = null;
                // The error body is parsed for a server message. A null body is parsed as empty
                // text, and a body that is not valid JSON is ignored, so the generic text is used.
                try
                {
                    responseData = JsonConvert.DeserializeObject<Response.Models.Shuttle.MessageResponse>(response.Content ?? string.Empty);
                }
                catch (JsonException)
                {
                }
                // With a message object the text is code, title and message joined by spaces, so
                // code 401, title "Denied" and message "Bad id" give "401 Denied Bad id". Without
                // one it falls back to ErrorMessage and the status.
                var message = responseData?.message != null
                    ? string.Format("{0} {1} {2}", responseData.message.code, responseData.message.title, responseData.message.message)
                    : string.Format("{0} {1}", response.ErrorMessage, response.StatusCode);
                validated = ResponseResult.ReturnError(message);
            }

            return validated;

        }

        /// <summary>
        /// Writes a warning before throwing, so any call leaves a trace in the log.
        /// </summary>
        public Task<ResponseResult> SaveScreenRecordingAsync(int agentId, string agentName, string relativePath, long videoDuration)
        {
            App.Logger.Warn("Shuttle was call SaveScreenRecordingAsync");
            throw new NotSupportedException();
        }

        public Task<ResponseResult> SetAgentRecording(int agentId, bool status)
        {
            App.Logger.Warn("Shuttle was call StopScreenRecordingAsync");
            throw new NotSupportedException();
        }

        /// <summary>
        /// The two-factor, call, identity, profile and network methods from here on all throw when
        /// called, before any task is created.
        /// </summary>
        public Task<SendTwoFaCodeByEmailResponse> EnableTwoFaByEmail(int agentId)
        {
            throw new NotSupportedException();
        }

        public Task<SendTwoFaCodeByEmailResponse> SendTwoFaOtpByEmail()
        {
            throw new NotSupportedException();
        }

        public Task<TwoFaCodeVerifyResponse> TwoFaOtpVerify(string code)
        {
            throw new NotSupportedException();
        }

        public Task<TwoFaCodeQrCodeResponse> TwoFaGetQrCode(int agentId)
        {
            throw new NotSupportedException();
        }

        public Task<PostCallsResponse> PostWebbarCalls()
        {
            throw new NotSupportedException();
        }

        public Task<WhoAmIResponse> WhoAmI()
        {
            throw new NotSupportedException();
        }

        public Task<GetProfilesResponse> GetProfiles()
        {
            throw new NotSupportedException();
        }

        public Task<ResponseResult> SetActiveUserProfile(int? profileId)
        {
            throw new NotSupportedException();
        }

        public Task<NetworksResponse> Networks(string[] filterTypes)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
