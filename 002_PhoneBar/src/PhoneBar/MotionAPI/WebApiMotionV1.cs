/*
 * Implements the Motion V1 web API client for the phone bar over RestSharp, with HTTP basic
 * credentials fixed at construction. Every request is built by InitRestRequest and then run
 * through the shared RestClient, either with a callback, with a TaskCompletionSource that the
 * callback completes, or awaited directly. AuthenticateAsync must run first because it stores the
 * agent id that the pause, unpause and queue calls send. LoginAsync then calls GetUserAsync, which
 * caches the user that UserLoginAsync copies into its result. Many interface members have no V1
 * server call and instead return empty lists, fixed data or error results without touching the
 * network.
 */
namespace PhoneBar.MotionAPI
{

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using PhoneBar.Model;
    using PhoneBar.MotionAPI.Interfaces;
    using PhoneBar.MotionAPI.Request;
    using PhoneBar.MotionAPI.Response;
    using PhoneBar.Utils;
    using RestSharp;
    using RestSharp.Authenticators;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows.Media.Imaging;

    public class WebApiMotionV1 : IWebApi
    {
        /// <summary>
        /// Built once in the constructor with the base URL and basic authenticator; every request
        /// in this class goes through it.
        /// </summary>
        private RestClient _client;
        /// <summary>
        /// Agent id taken from a successful AuthenticateAsync; it stays 0 until then, so pause,
        /// unpause and queue calls made earlier send 0.
        /// </summary>
        private int _userId;
        private string _username;
        private string _password;

        /// <summary>
        /// Last result of GetUserAsync, success or failure; UserLoginAsync reads it and throws when
        /// it or its Data is null.
        /// </summary>
        private GetUserResponse _userResponse;

        /// <summary>
        /// Tells callers holding an IWebApi which server generation this implementation talks to.
        /// </summary>
        public MotionVersionEnum MotionVersion => MotionVersionEnum.MotionV1;

        public string JwtToken { get; set; }

        public string Url { get; private set; }

        public string GetAvatarUrl(string idUtente)
        {
            return $"{Url}api/users/{idUtente}/avatar";
        }

        public WebApiMotionV1(string baseUrl, string username, string password)
        {
            // Url is whatever UriHelper.SafeGetUrl returns for the given address with "https" as
            // the scheme argument; the client and GetAvatarUrl both use it.
            Url = UriHelper.SafeGetUrl(baseUrl, "https");
            _client = new RestClient(Url);
            // The same username and password go with every request as HTTP basic authentication,
            // independent of the credentials later passed to AuthenticateAsync.
            _client.Authenticator = new HttpBasicAuthenticator(username, password);
        }

        /// <summary>
        /// Shared request factory: logs the resource, then returns a JSON-format request with a
        /// 10000 ms timeout for the given method and relative path.
        /// </summary>
        private RestRequest InitRestRequest(Method method, string resource)
        {
            App.Logger.Debug($"[REQUEST] {resource}");
            // ServicePointManager.SecurityProtocol is process-wide, so this assignment, repeated
            // before every request, also sets TLS 1.2 for any other .NET networking in the
            // application.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            RestRequest request = new RestRequest();
            request.RequestFormat = DataFormat.Json;
            request.Timeout = 10000;
            request.Method = method;
            request.Resource = resource;
            return request;
        }

        /// <summary>
        /// Raw variant: hands the unparsed IRestResponse for GET api/pauses to the callback; the
        /// public overload below does the parsing.
        /// </summary>
        private void GetPauses(Action<IRestResponse> callback)
        {
            var request = InitRestRequest(Method.GET, "api/pauses");
            _client.ExecuteAsync(request, callback);
        }

        /// <summary>
        /// Sends agent and type as request parameters; the caller decides the type text and reads
        /// the status code from the raw response.
        /// </summary>
        private void PostUserPause(string type, Action<IRestResponse> callback)
        {
            var request = InitRestRequest(Method.POST, "api/actions/pause");

            // _userId is only meaningful after AuthenticateAsync has succeeded.
            request.AddParameter("agent", _userId);
            request.AddParameter("type", type);

            _client.ExecuteAsync(request, callback);
        }

        /// <summary>
        /// Invokes the callback once with the pause list: empty when the status is not 200, fully
        /// filled on success, and holding whatever was read before the failure when parsing throws.
        /// </summary>
        public void GetPauses(Action<List<IInfoPauseResponse>> callback)
        {
            this.GetPauses((IRestResponse getPausesResponse) =>
            {
                App.Logger.Debug($"[{getPausesResponse.StatusCode}] {getPausesResponse.Content}");
                List<IInfoPauseResponse> pauses = new List<IInfoPauseResponse>();

                if (getPausesResponse.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        // The body is expected to be an object whose rows array holds items with
                        // id and name, for example {"rows":[{"id":3,"name":"Lunch"}]} becomes one
                        // Pause with Id 3 and Name "Lunch".
                        dynamic jsonObj = JObject.Parse(getPausesResponse.Content);
                        foreach (dynamic item in (System.Collections.IEnumerable)jsonObj.rows)
                        {
                            Pause pause = new Pause();
                            pause.Id = (int)item.id;
                            pause.Name = (string)item.name;

                            pauses.Add(pause);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returning here keeps the callback below from running a second time after
                        // the error path has already called it.
                        App.Logger.Error(ex);
                        callback(pauses);
                        return;
                    }

                }
                callback(pauses);
            });
        }

        /// <summary>
        /// Null or empty type becomes "DEFAULT PAUSE"; the type is sent as given otherwise, without
        /// the upper-casing done by the task-based Pause overload.
        /// </summary>
        public void Pause(string type, Action<bool> callback)
        {
            this.PostUserPause(type: string.IsNullOrEmpty(type) ? "DEFAULT PAUSE" : type,
            callback: (IRestResponse postUserPauseResponse) =>
            {
                App.Logger.Debug($"[{postUserPauseResponse.StatusCode}] {postUserPauseResponse.Content}");
                // Only 201 Created counts as success; 200 or any other status reports false.
                if (postUserPauseResponse.StatusCode == HttpStatusCode.Created)
                {
                    callback(true);
                    return;
                }
                callback(false);
            });
        }

        #region API methods

        /// <summary>
        /// No V1 server call; logs a warning and, when a callback is given, hands it an empty list
        /// synchronously on the calling thread.
        /// </summary>
        public void GetAgents(Action<List<Agent>> callback)
        {
            App.Logger.Warn("MotionV1 was call GetAgents");
            List<Agent> agents = new List<Agent>();
            if (callback != null)
                callback(agents);
        }

        /// <summary>
        /// Same pattern as GetAgents: warning plus an empty queue list, skipped entirely when the
        /// callback is null.
        /// </summary>
        public void GetRPCQueues(Action<List<PhoneBar.Model.Queue>> callback)
        {
            App.Logger.Warn("MotionV1 was call GetRPCQueues");
            List<PhoneBar.Model.Queue> queues = new List<PhoneBar.Model.Queue>();
            if (callback != null)
                callback(queues);
        }

        /// <summary>
        /// Returns an already completed task with a freshly constructed response and makes no
        /// request.
        /// </summary>
        public Task<GetRPCQueuesResponse> GetRPCQueues()
        {
            App.Logger.Warn("MotionV1 was call GetRPCQueues");
            var taskCompletionResult = new TaskCompletionSource<GetRPCQueuesResponse>();

            GetRPCQueuesResponse getRPCQueuesResponse = new GetRPCQueuesResponse();

            taskCompletionResult.SetResult(getRPCQueuesResponse);
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Requests the logged-in agent's queues for one channel, with nolimit=true and channel as
        /// query string values, and resolves the task with the deserialized body on 200.
        /// </summary>
        public Task<GetUserQueuesResponse> GetUserQueues(GetUserQueuesRequest input)
        {
            var completionTask = new TaskCompletionSource<GetUserQueuesResponse>();

            // Unlike the other resources this one starts with "/", for example
            // "/api/users/12/queues" for agent 12.
            var resource = string.Format("/api/users/{0}/queues", _userId);

            var request = InitRestRequest(Method.GET, resource);

            request.AddParameter("nolimit", value: true, type: ParameterType.QueryString);
            request.AddParameter("channel", value: input.Channel, type: ParameterType.QueryString);

            _client.ExecuteAsync(request, (response) =>
            {
                GetUserQueuesResponse result = new GetUserQueuesResponse();

                try
                {
                    // Rethrowing sends transport errors into the catch, so the task faults with
                    // RestSharp's own exception.
                    if (response.ErrorException != null)
                    {
                        throw (response.ErrorException);
                    }

                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result = JsonConvert.DeserializeObject<GetUserQueuesResponse>(response.Content);
                    }
                    else
                    {
                        string message = $"{response.ErrorMessage} {response.StatusCode}";
                        // Faulting the task here makes the TrySetResult at the end a no-op, so
                        // callers see the exception rather than an empty result.
                        completionTask.SetException(new Exception(message));
                    }
                }
                catch (Exception ex)
                {
                    completionTask.TrySetException(ex);
                }

                // Runs on every path, but only completes the task when nothing above faulted it;
                // on 200 the task gets the deserialized response.
                completionTask.TrySetResult(result);
            });

            return completionTask.Task;
        }

        /// <summary>
        /// No V1 server call; a non-null callback receives an empty user list at once.
        /// </summary>
        public void GetUsersByQueue(int queueId, Action<List<User>> callback)
        {
            App.Logger.Warn("MotionV1 was call GetUsersByQueue");
            List<User> users = new List<User>();
            if (callback != null)
                callback(users);
        }

        /// <summary>
        /// Returns a completed task whose Result carries an error, so callers see a failure without
        /// an exception.
        /// </summary>
        public Task<VoiceChannelResponse> GetRPCVoiceChannels()
        {
            App.Logger.Warn("MotionV1 was call GetRPCVoiceChannel");
            var taskCompletionResult = new TaskCompletionSource<VoiceChannelResponse>();

            VoiceChannelResponse voiceChannelResponse = new VoiceChannelResponse();
            voiceChannelResponse.Result = ResponseResult.ReturnError("MotionV1 was call GetRPCVoiceChannel");

            taskCompletionResult.SetResult(voiceChannelResponse);
            return taskCompletionResult.Task;
        }

        public Task<VoiceChannelResponse> GetRPCVoiceQueueChannels(string type)
        {
            throw new NotImplementedException();
        }

        public Task<RecordingStartResponse> GetRPCVoiceChannelRecordingStart(RecordingStartRequest inputRequest, Action<RecordingStartResponse> callback)
        {
            App.Logger.Warn("MotionV1 was call GetRPCVoiceChannelRecordingStart");
            throw new NotImplementedException();
        }

        public Task<BaseResponse> GetRPCVoiceChannelRecordingStop(RecordingStopRequest inputRequest, Action<BaseResponse> callback)
        {
            App.Logger.Warn("MotionV1 was call GetRPCVoiceChannelRecordingStop");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Completed task holding an empty response; nothing is sent to the server.
        /// </summary>
        public Task<GetChatMessagesResponse> GetChatMessages(GetChatMessagesRequest input)
        {
            App.Logger.Warn("MotionV1 was call GetChatMessages");
            var taskCompletionResult = new TaskCompletionSource<GetChatMessagesResponse>();

            GetChatMessagesResponse chatMessages = new GetChatMessagesResponse();

            taskCompletionResult.SetResult(chatMessages);
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Completed task holding an empty response; the message in input is not sent.
        /// </summary>
        public Task<SendChatMessageResponse> SendChatMessage(SendChatMessageRequest input)
        {
            App.Logger.Warn("MotionV1 was call SendChatMessage");
            var taskCompletionResult = new TaskCompletionSource<SendChatMessageResponse>();

            SendChatMessageResponse chatMessages = new SendChatMessageResponse();

            taskCompletionResult.SetResult(chatMessages);
            return taskCompletionResult.Task;

        }

        /// <summary>
        /// Completed task holding an empty response, with no server call.
        /// </summary>
        public Task<UpdateChatMessageResponse> UpdateChatMessage(UpdateChatMessageRequest input)
        {
            App.Logger.Warn("MotionV1 was call UpdateChatMessage");
            var taskCompletionResult = new TaskCompletionSource<UpdateChatMessageResponse>();

            UpdateChatMessageResponse updateChatMessage = new UpdateChatMessageResponse();

            taskCompletionResult.SetResult(updateChatMessage);
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Completed task holding an empty response, with no server call.
        /// </summary>
        public Task<GetUsersResponse> GetUsers(GetUsersRequest input)
        {
            App.Logger.Warn("MotionV1 was call GetUsers");
            var taskCompletionResult = new TaskCompletionSource<GetUsersResponse>();

            GetUsersResponse response = new GetUsersResponse();

            taskCompletionResult.SetResult(response);
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Runs the blocking download on a thread-pool thread; Freeze makes the WPF bitmap
        /// read-only so it can be used from the UI thread that awaits the task.
        /// </summary>
        public Task<BitmapImage> GetAvatarUserAsync(string userId)
        {

            return Task.Factory.StartNew(() =>
            {
                BitmapImage bitmapImage = this.GetAvatarUser(userId);
                if (bitmapImage != null)
                {
                    bitmapImage.Freeze();
                }
                return bitmapImage;
            });
        }
        /// <summary>
        /// Downloads the avatar bytes synchronously and decodes them into a BitmapImage, returning
        /// null when building the image throws.
        /// </summary>
        public BitmapImage GetAvatarUser(string userId)
        {
            string resource = string.Format("/api/users/{0}/avatar", userId);
            var request = InitRestRequest(Method.GET, resource);
            // DownloadData blocks the calling thread until the body arrives or the 10000 ms
            // timeout set in InitRestRequest applies.
            byte[] data = _client.DownloadData(request);

            BitmapImage bitmap = new BitmapImage();
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    bitmap.BeginInit();
                    // OnLoad makes EndInit read the whole stream into the bitmap, which is why the
                    // MemoryStream can be disposed when the using block ends.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = ms;
                    bitmap.EndInit();
                    return bitmap;
                }
            }
            catch (System.Exception ex)
            {
                App.Logger.Error(ex);
                return null;
            }
        }

        #endregion

        #region API V3 Methods

        /// <summary>
        /// Task-based pause: the task always completes with a BaseResponse and never faults; errors
        /// are carried in its Result.
        /// </summary>
        public Task<BaseResponse> Pause(string pauseSelected)
        {
            App.Logger.Debug("started! pauseSelected:" + pauseSelected);
            var completeTask = new TaskCompletionSource<BaseResponse>();
            // The resource is the fixed path "api/actions/pause"; the agent id travels as the
            // agent parameter below.
            string resource = string.Format("api/actions/pause", _userId);

            var request = InitRestRequest(Method.POST, resource);
            request.AddParameter("agent", _userId);

            // Null or empty becomes "DEFAULT PAUSE", anything else is upper-cased, so "lunch" is
            // sent as "LUNCH".
            pauseSelected = string.IsNullOrEmpty(pauseSelected) ? "DEFAULT PAUSE" : pauseSelected.ToUpper();

            request.AddParameter("type", pauseSelected);

            _client.ExecuteAsync(request, (response) =>
            {
                BaseResponse baseResponse = new BaseResponse();

                try
                {
                    // A transport error is recorded first, but the status check below still runs
                    // and, since the status is then not 201, replaces it with the message text.
                    if (response.ErrorException != null)
                    {
                        baseResponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    // Only 201 Created leaves Result at its default; 200 or any other status is
                    // turned into an error.
                    if (!new[] { HttpStatusCode.Created }.Contains(response.StatusCode))
                    {
                        string message = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(message);
                        baseResponse.Result = ResponseResult.ReturnError(message);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    baseResponse.Result = ResponseResult.ReturnError(ex);
                }

                // The callback runs once per request, so SetResult is reached exactly once and
                // cannot throw for a second completion.
                completeTask.SetResult(baseResponse);
            });

            return completeTask.Task;
        }

        /// <summary>
        /// Same flow as Pause: POST with the agent id to "api/actions/unpause", success only on
        /// 201, and the task always completes with a BaseResponse.
        /// </summary>
        public Task<BaseResponse> Unpause(string channel = "")
        {
            App.Logger.Debug("started!");
            var completeTask = new TaskCompletionSource<BaseResponse>();
            string resource = string.Format("api/actions/unpause", _userId);

            var request = InitRestRequest(Method.POST, resource);
            request.AddParameter("agent", _userId);

            _client.ExecuteAsync(request, (response) =>
            {
                BaseResponse baseResponse = new BaseResponse();

                try
                {
                    if (response.ErrorException != null)
                    {
                        baseResponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    if (!new[] { HttpStatusCode.Created }.Contains(response.StatusCode))
                    {
                        string message = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(message);
                        baseResponse.Result = ResponseResult.ReturnError(message);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    baseResponse.Result = ResponseResult.ReturnError(ex);
                }

                completeTask.SetResult(baseResponse);
            });

            return completeTask.Task;
        }

        /// <summary>
        /// Task-based pause list: on 200 the body is deserialized into GetPausesResponse, otherwise
        /// Result carries the error message; the task never faults.
        /// </summary>
        public Task<GetPausesResponse> GetPauses()
        {
            App.Logger.Debug("started!");
            var completeTask = new TaskCompletionSource<GetPausesResponse>();

            var resource = string.Format("api/pauses");

            var request = InitRestRequest(Method.GET, resource);

            _client.ExecuteAsync(request, (response) =>
            {
                GetPausesResponse result = new GetPausesResponse();

                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        // Deserialization replaces the whole result object, including any error
                        // recorded above from ErrorException.
                        result = JsonConvert.DeserializeObject<GetPausesResponse>(response.Content);
                    }
                    else
                    {
                        string message = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(message);
                        result.Result = ResponseResult.ReturnError(message);
                    }
                }
                catch (Exception ex)
                {
                    // A deserialization failure is logged and reported through Result on the
                    // response created at the start of the callback.
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                completeTask.SetResult(result);
            });

            return completeTask.Task;
        }

        /// <summary>
        /// Returns fixed settings without a request: securePassword false and a preset auto-updater
        /// address.
        /// </summary>
        public Task<GetSettingsResponse> GetSettings()
        {
            var taskCompletionResult = new TaskCompletionSource<GetSettingsResponse>();
            taskCompletionResult.SetResult(new GetSettingsResponse()
            {
                Data = new ServerSettings()
                {
                    securePassword = false,
                    phoneBarAutoUpdaterUrl = "https://www.ralverex.example/bar/phonebar/v1/autoupdater.xml"
                }
            });
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Completed task whose Result is an error; the password is not changed on the server.
        /// </summary>
        public Task<ChangePasswordResponse> ChangePassword(ChangePasswordRequest input)
        {
            var taskCompletionResult = new TaskCompletionSource<ChangePasswordResponse>();
            taskCompletionResult.SetResult(new ChangePasswordResponse()
            {
                Result = ResponseResult.ReturnError("Motion V1 API not implemented ChangePassword!")
            });
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Fixed license data with update set to true, returned without contacting the server.
        /// </summary>
        public Task<GetLicenseResponse> GetLicense()
        {
            var taskCompletionResult = new TaskCompletionSource<GetLicenseResponse>();
            taskCompletionResult.SetResult(new GetLicenseResponse()
            {
                Data = new License()
                {
                    update = true
                }
            });
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Completed task with an error Result; no prefix is read from the server.
        /// </summary>
        public Task<GetUserPrefixResponse> GetUserPrefix()
        {
            var taskCompletionResult = new TaskCompletionSource<GetUserPrefixResponse>();
            taskCompletionResult.SetResult(new GetUserPrefixResponse()
            {
                Result = ResponseResult.ReturnError("Motion V1 API not implemented GetUserPrefix!")
            });
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// Posts name and password to auth/local; on 200 the deserialized response's id becomes
        /// _userId for later calls, and any other status returns a response with only Result set
        /// from the raw response.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateAsync(string username, string password)
        {
            App.Logger.Debug("started!");

            string resource = "auth/local";
            var request = InitRestRequest(Method.POST, resource);

            request.AddParameter("name", username);
            request.AddParameter("password", password);

            IRestResponse restResponse = await _client.ExecuteTaskAsync(request);

            if (restResponse.StatusCode == HttpStatusCode.OK)
            {
                // A body that cannot be deserialized throws out of this method instead of becoming
                // an error Result.
                AuthenticationResponse authenticationResponse = JsonConvert.DeserializeObject<AuthenticationResponse>(restResponse.Content);
                _userId = authenticationResponse.id;
                _username = username;
                _password = password;
                return authenticationResponse;
            }

            return new AuthenticationResponse()
            {
                Result = ResponseResult.ReturnError(restResponse)
            };
        }

        public Task<AuthenticationResponse> AuthenticateWithAdAsync(string username, string password)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Order matters: GetUserAsync caches the user in _userResponse, and only then can
        /// UserLoginAsync build its result from that cache.
        /// </summary>
        public async Task<LoginResponse> LoginAsync(AuthenticationResponse authenticationResponse)
        {
            App.Logger.Debug("started!");

            LoginResponse loginResponse = new LoginResponse();
            var userResponse = await this.GetUserAsync(authenticationResponse.id.ToString());
            // A failed user lookup returns early, which also keeps UserLoginAsync from hitting its
            // null check.
            if (!userResponse.Result.IsSuccessful())
            {
                return new LoginResponse() { Result = userResponse.Result };
            }

            // UserLoginAsync returns Task.FromResult, so reading .Result here does not block.
            PostUserLoginResponse postUserLoginResponse = UserLoginAsync(authenticationResponse.id.ToString(), null).Result;

            return new LoginResponse(userResponse, postUserLoginResponse);
        }

        /// <summary>
        /// Fetches api/agents/{userId}; on 200 Data holds the deserialized User, otherwise Result
        /// holds the error built from the response.
        /// </summary>
        public async Task<GetUserResponse> GetUserAsync(string userId)
        {
            App.Logger.Debug("started!");
            string resource = "api/agents/" + userId;

            var request = InitRestRequest(Method.GET, resource);

            IRestResponse response = await _client.ExecuteTaskAsync(request);

            GetUserResponse result;

            if (response.StatusCode == HttpStatusCode.OK)
            {
                result = new GetUserResponse()
                {
                    Data = JsonConvert.DeserializeObject<User>(response.Content)
                };
            }
            else
            {
                result = new GetUserResponse()
                {
                    Result = ResponseResult.ReturnError(response)
                };
            }

            // Cached even when the lookup failed, in which case Data is null and a later
            // UserLoginAsync throws.
            _userResponse = result;

            return result;
        }

        /// <summary>
        /// Makes no request: copies the identity and pause flags of the user cached by GetUserAsync
        /// into a completed task.
        /// </summary>
        public Task<PostUserLoginResponse> UserLoginAsync(string userId, int? profileId)
        {
            if (_userResponse == null || _userResponse.Data == null)
            {
                // Thrown synchronously, before any Task exists, so callers see it at the call site
                // rather than when awaiting.
                throw new NullReferenceException("user is null are you call: GetUserAsync method!");
            }
            PostUserLoginResponse result = new PostUserLoginResponse()
            {
                id = _userResponse.Data.id,
                name = _userResponse.Data.name,
                loginInPause = _userResponse.Data.loginInPause,
                online = _userResponse.Data.online,
                voicePause = _userResponse.Data.voicePause,
                mailPause = _userResponse.Data.mailPause,
                chatPause = _userResponse.Data.chatPause,
                faxPause = _userResponse.Data.faxPause,
                smsPause = _userResponse.Data.smsPause,
                openchannelPause = _userResponse.Data.openchannelPause,
                pauseType = _userResponse.Data.pauseType
            };
            return Task.FromResult(result);
        }

        /// <summary>
        /// Completed task with an error Result; the V1 server is not queried for messenger users.
        /// </summary>
        public Task<GetMessengerUsersResponse> GetMessengerUsers()
        {
            var taskCompletionResult = new TaskCompletionSource<GetMessengerUsersResponse>();
            taskCompletionResult.SetResult(new GetMessengerUsersResponse()
            {
                Result = ResponseResult.ReturnError("Motion V1 API not implemented GetMessengerUsers!")
            });
            return taskCompletionResult.Task;
        }

        /// <summary>
        /// GET auth/local/logout; a 200 gives a default ResponseResult, any other status gives an
        /// error combining status, error message and body.
        /// </summary>
        public async Task<ResponseResult> Logout()
        {
            string resource = "auth/local/logout";
            var request = InitRestRequest(Method.GET, resource);
            ResponseResult result = new ResponseResult();
            IRestResponse response = await _client.ExecuteTaskAsync(request);

            // Logs the whole serialized RestSharp response, not just its body.
            App.Logger.Debug("response logout:" + JsonConvert.SerializeObject(response));

            if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                string message = $"{response.StatusCode} {response.ErrorMessage} {response.Content}";
                result = ResponseResult.ReturnError(message);
            }
            return result;
        }

        public Task<ResponseResult> SaveScreenRecordingAsync(int agentId, string agentName, string relativePath, long videoDuration)
        {
            App.Logger.Warn("Motion V1 was call SaveScreenRecordingAsync");
            throw new NotImplementedException();
        }

        public Task<ResponseResult> SetAgentRecording(int agentId, bool status)
        {
            App.Logger.Warn("Motion V1 was call StopScreenRecordingAsync");
            throw new NotImplementedException();
        }

        #endregion

        #region 2FA Methods

        public Task<SendTwoFaCodeByEmailResponse> EnableTwoFaByEmail(int agentId)
        {
            throw new NotImplementedException();
        }

        public Task<SendTwoFaCodeByEmailResponse> SendTwoFaOtpByEmail()
        {
            throw new NotImplementedException();
        }

        public Task<TwoFaCodeVerifyResponse> TwoFaOtpVerify(string code)
        {
            throw new NotImplementedException();
        }

        public Task<TwoFaCodeQrCodeResponse> TwoFaGetQrCode(int agentId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Empty Methods

        public Task<PostCallsResponse> PostWebbarCalls()
        {
            throw new NotImplementedException();
        }

        public Task<WhoAmIResponse> WhoAmI()
        {
            throw new NotImplementedException();
        }

        public Task<GetProfilesResponse> GetProfiles()
        {
            throw new NotImplementedException();
        }
        public Task<ResponseResult> SetActiveUserProfile(int? profileId)
        {
            throw new NotImplementedException();
        }

        public Task<NetworksResponse> Networks(string[] filterTypes)
        {
            throw new NotImplementedException();
        }

        #endregion Empty Methods

    }

}
