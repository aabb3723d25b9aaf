/*
 * Wraps a server's REST API over one RestSharp client: authentication and session login, agent
 * pauses, voice queues and channels, call recording, internal chat, users and avatars, settings,
 * license, two-factor codes, profiles and networks. The shared client keeps a cookie container and
 * starts with basic credentials; assigning a non-empty JwtToken swaps in JWT authentication, and
 * ChangePassword rebuilds the client. AuthenticateAsync or AuthenticateWithAdAsync must succeed
 * first, because they set the user id that user-scoped URLs embed. Older methods hand results to
 * callbacks, newer ones return tasks that mostly report failure through a Result on the response
 * object, and a few endpoints are chosen or gated by the parsed server Version.
 */
using PhoneBar.MotionAPI.Interfaces;
using PhoneBar.MotionAPI.Request;
using PhoneBar.MotionAPI.Response;
using PhoneBar.Model;
using PhoneBar.Utils;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace PhoneBar.MotionAPI
{
    /// <summary>
    /// One instance holds one session: a client, the authenticated user's id and the credentials
    /// used to rebuild the client, so every call made through an instance acts as that user.
    /// </summary>
    public class WebApiMotionV2 : IWebApi
    {
        /// <summary>
        /// A constant that lets callers holding only the interface tell which API generation this
        /// implementation speaks.
        /// </summary>
        public MotionVersionEnum MotionVersion
        {
            get
            {
                return MotionVersionEnum.MotionV2;
            }
        }

        /// <summary>
        /// Zero until AuthenticateAsync or AuthenticateWithAdAsync succeeds; pause, unpause,
        /// queues, password, prefixes, profiles, logout and webbar calls put it into their URL, so
        /// called before authentication they target "api/users/0/...".
        /// </summary>
        private int _userId;
        /// <summary>
        /// Stored on successful authentication and passed to setClient together with _password when
        /// ChangePassword rebuilds the client.
        /// </summary>
        private string _username;
        /// <summary>
        /// Set on successful authentication and replaced by ChangePassword after the server accepts
        /// a new password, so a rebuilt client sends the current password.
        /// </summary>
        private string _password;
        /// <summary>
        /// Created once in the constructor and replaced by setClient; requests are sent through
        /// whichever instance is current, and replacing it drops its cookies and any JWT
        /// authenticator.
        /// </summary>
        private RestClient _client;
        private string _jwtToken;
        /// <summary>
        /// Setting a non-empty token replaces the client's authenticator, so later requests send
        /// the JWT instead of the basic credentials; a null or empty value is stored but leaves the
        /// current authenticator in place.
        /// </summary>
        public string JwtToken
        {
            get { return _jwtToken; }
            set
            {
                _jwtToken = value;
                // The null check covers a token assigned before any client exists; with a client
                // present and, say, token "abc", the next request carries that token.
                if (_client != null && !string.IsNullOrEmpty(_jwtToken)) //se tiene mudado token, troco autenticação
                    _client.Authenticator = new JwtAuthenticator(_jwtToken);
            }
        }

        /// <summary>
        /// The constructor fills this from UriHelper.SafeGetUrl with "https" as the scheme
        /// argument, and the RestClient is built from it.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Parsed once from the constructor string with System.Version; TwoFaOtpVerify picks its
        /// endpoint from it, and WhoAmI, GetProfiles and SetActiveUserProfile refuse to run below
        /// their minimum versions.
        /// </summary>
        public Version Version { get; private set; }

        public string GetAvatarUrl(string idUtente)
        {
            return $"{Url}api/users/{idUtente}/avatar";
        }

        /// <summary>
        /// A malformed version string such as "abc" makes the Version constructor throw, so
        /// construction fails before any client exists.
        /// </summary>
        public WebApiMotionV2(string baseUrl, string username, string password, string version)
        {
            // Url must be set before setClient runs, because the RestClient is constructed from
            // it.
            Url = UriHelper.SafeGetUrl(baseUrl, "https");
            Version = new Version(version);
            setClient(username, password);
        }

        /// <summary>
        /// Builds a fresh client at Url with an empty cookie container and HTTP basic credentials;
        /// any cookies or JWT authenticator on the old client are gone after this.
        /// </summary>
        private void setClient(string username, string password)
        {
            _client = new RestClient(Url);
            _client.CookieContainer = new CookieContainer();
            _client.Authenticator = new HttpBasicAuthenticator(username, password);
        }

        #region private

        /// <summary>
        /// Every request in the class starts here, so the JSON format and the timeout apply to all
        /// endpoints.
        /// </summary>
        private RestRequest InitRestRequest(Method method, string resource)
        {
            // ServicePointManager is process-wide, so each call forces TLS 1.2 for every HTTP
            // connection the application opens afterwards, not only for this client.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Timeout is in milliseconds: 10000 means a request waits at most ten seconds before
            // RestSharp reports it as failed.
            return new RestRequest
            {
                RequestFormat = DataFormat.Json,
                Timeout = 10000,
                Method = method,
                Resource = resource
            };
        }

        /// <summary>
        /// Serializes the whole object with Newtonsoft.Json and sends it as the raw request body,
        /// so the server receives JSON fields rather than form or query parameters;
        /// SendChatMessage, PostWebbarCalls and SetActiveUserProfile use it.
        /// </summary>
        private RestRequest InitRestJSONRequest(Method method, string resource, object objToSend)
        {
            RestRequest request = InitRestRequest(method, resource);
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(objToSend);
            // Clearing before adding leaves the JSON body and the Accept header as the only
            // parameters on the request.
            request.Parameters.Clear();
            request.AddHeader("Accept", "application/json");
            request.AddParameter("application/json", json, ParameterType.RequestBody);
            return request;
        }

        /// <summary>
        /// Raw GET of the pause list; the public callback overload and the task overload both read
        /// this endpoint, this one passing the untouched response on.
        /// </summary>
        private void GetPauses(Action<IRestResponse> callback)
        {
            RestRequest request = InitRestRequest(Method.GET, "api/pauses");
            _client.ExecuteAsync(request, callback);
        }

        /// <summary>
        /// Posts the pause for the authenticated user, so it needs _userId from a prior
        /// authentication.
        /// </summary>
        private void PostUserPause(string type, Action<IRestResponse> callback)
        {
            RestRequest request = InitRestRequest(Method.POST, $"api/users/{_userId}/pause");
            request.AddParameter("type", type); // adds to POST or URL querystring based on Method
            _client.ExecuteAsync(request, callback);
        }
        #endregion private

        public void Login(string username, string password, Action<IWebApiResponse<IUserResponse>> callback)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Callback overload that turns the "rows" array of the response into Pause objects; the
        /// callback gets an empty list on a non-200 status.
        /// </summary>
        [Obsolete]
        public void GetPauses(Action<List<IInfoPauseResponse>> callback)
        {
            GetPauses((getPausesResponse) =>
            {
                App.Logger.Debug($"[{getPausesResponse.StatusCode}] {getPausesResponse.Content}");
                List<IInfoPauseResponse> pauses = new List<IInfoPauseResponse>();
                if (getPausesResponse.StatusCode == HttpStatusCode.OK)
                {
                    try
                    {
                        // Any parse failure, including a body with no "rows" property, lands in
                        // the catch below; if it fails part-way, the callback still receives the
                        // rows already added.
                        dynamic content = Newtonsoft.Json.Linq.JObject.Parse(getPausesResponse.Content);

                        // Example: content {"rows":[{"id":1,"name":"Lunch"}]} yields one Pause
                        // with Id 1 and Name "Lunch".
                        foreach (var row in content.rows)
                        {
                            pauses.Add(new Pause
                            {
                                Id = row.id,
                                Name = row.name
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Logger.Error(ex);
                        callback(pauses);
                        return;
                    }
                }
                callback(pauses);
            });
        }

        /// <summary>
        /// Callback overload of the pause request; a null or empty type is sent as "DEFAULT PAUSE"
        /// and the callback gets true only for a 200 status.
        /// </summary>
        [Obsolete]
        public void Pause(string type, Action<bool> callback)
        {
            PostUserPause((string.IsNullOrEmpty(type)) ? "DEFAULT PAUSE" : type, (postUserPauseResponse) =>
            {
                App.Logger.Debug($"[{postUserPauseResponse.StatusCode}] {postUserPauseResponse.Content}");
                if (postUserPauseResponse.StatusCode == HttpStatusCode.OK)
                {
                    callback(true);
                    return;
                }
                callback(false);
            });
        }

        /// <summary>
        /// Callback overload of the queue statistics request; 200 and 206 both count as success and
        /// any other status gives the callback an empty list.
        /// </summary>
        [Obsolete]
        public void GetRPCQueues(Action<List<Queue>> callback)
        {
            var getRPCQueuesUrl = $"api/rpc/voice/queues";
            RestRequest request = InitRestRequest(Method.GET, getRPCQueuesUrl);

            // With a GET request RestSharp puts this parameter in the query string, asking the
            // server for the full list rather than a page.
            request.AddParameter("nolimit", true);

            _client.ExecuteAsync(request, response => {

                List<Queue> queueList = new List<Queue>();

                // Each row's fields are copied one to one onto a Queue, so a field missing from a
                // row reaches the object as whatever the dynamic conversion yields.
                if (new[] { HttpStatusCode.OK, HttpStatusCode.PartialContent }.Contains(response.StatusCode))
                {
                    dynamic content = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    foreach (var row in content.rows)
                    {
                        queueList.Add(new Queue
                        {
                            id = row.id,
                            name = row.name,
                            type = row.type,
                            waiting = row.waiting,
                            talking = row.talking,
                            total = row.total,
                            answered = row.answered,
                            sumDuration = row.sumDuration,
                            sumHoldTime = row.sumHoldTime,
                            sumBillable = row.sumBillable,
                            unmanaged = row.unmanaged
                        });
                    }
                }

                callback?.Invoke(queueList);
            });
        }

        internal Task LoginAsync(object _authenticationResponse)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Bridges the callback-style ExecuteAsync to a task through a TaskCompletionSource, so the
        /// task completes when the callback runs, carrying a response object instead of faulting.
        /// </summary>
        public Task<GetRPCQueuesResponse> GetRPCQueues()
        {
            var taskCompletionSource = new TaskCompletionSource<GetRPCQueuesResponse>();
            var getRPCQueuesUrl = $"api/rpc/voice/queues";
            RestRequest request = InitRestRequest(Method.GET, getRPCQueuesUrl);
            request.AddParameter("nolimit", true);

            _client.ExecuteAsync(request, response =>
            {
                GetRPCQueuesResponse result = new GetRPCQueuesResponse();
                try
                {
                    // Rethrowing the transport exception sends it to the catch below, where it is
                    // logged and becomes the error Result.
                    if(response.ErrorException != null)
                    {
                        throw response.ErrorException;
                    }
                    if (new[] { HttpStatusCode.OK, HttpStatusCode.PartialContent }.Contains(response.StatusCode))
                    {
                        // On success the result is exactly what the body deserializes to,
                        // replacing the empty object created above.
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetRPCQueuesResponse>(response.Content);
                    }else{
                        // A status other than 200 or 206 is also thrown so that it takes the same
                        // catch path; its message is the RestSharp error text followed by the
                        // status.
                        throw new Exception($"{response.ErrorMessage} {response.StatusCode}");
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Reads the authenticated user's queues for one channel; unlike GetRPCQueues only 200
        /// counts as success here.
        /// </summary>
        public Task<GetUserQueuesResponse> GetUserQueues(GetUserQueuesRequest input)
        {
            var taskCompletionSource = new TaskCompletionSource<GetUserQueuesResponse>();
            var url = $"/api/users/{_userId}/queues";
            RestRequest request = InitRestRequest(Method.GET, url);
            request.AddParameter("nolimit", true, ParameterType.QueryString);
            // input.Channel is sent as given; input itself must not be null, because its Channel
            // property is read here.
            request.AddParameter("channel", input.Channel, ParameterType.QueryString);

            _client.ExecuteAsync(request, response =>
            {
                GetUserQueuesResponse result = new GetUserQueuesResponse();
                try
                {
                    // If the status is not 200 as well, the else branch below replaces this Result
                    // with the message-and-status error.
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK}.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetUserQueuesResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Only each row's id is copied into a User, so callers get identities without names; a
        /// non-200 status gives an empty list.
        /// </summary>
        public void GetUsersByQueue(int queueId, Action<List<User>> callback)
        {
            var getUsersByQueueUrl = $"api/voice/queues/{queueId}/users";
            RestRequest request = InitRestRequest(Method.GET, getUsersByQueueUrl);

            _client.ExecuteAsync(request, response => {

                List<User> userList = new List<User>();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    dynamic content = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    foreach (var row in content.rows)
                    {
                        User user = new User
                        {
                            id = row.id
                        };
                        userList.Add(user);
                    }
                }

                callback?.Invoke(userList);
            });
        }

        /// <summary>
        /// Maps the agent rows into Agent objects; a non-200 status gives the callback an empty
        /// list.
        /// </summary>
        public void GetAgents(Action<List<Agent>> callback)
        {
            var getAgentsUrl = $"api/rpc/agents";
            RestRequest request = InitRestRequest(Method.GET, getAgentsUrl);

            _client.ExecuteAsync(request, response => {

                List<Agent> agentList = new List<Agent>();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    dynamic content = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    foreach (var row in content.rows)
                    {
                        // The ?? fallbacks apply when the dynamic member evaluates to null, as for
                        // a property missing from the row: state becomes "UNKNOWN", stateTime and
                        // accountcode become 0.
                        Agent agent = new Agent
                        {
                            id = row.id,
                            name = row.name,
                            email = row.email,
                            state = row.state ?? "UNKNOWN",
                            stateTime = row.stateTime ?? 0,
                            status = row.status,
                            address = row.address,
                            accountcode = row.accountcode ?? 0

                        };
                        agentList.Add(agent);
                    }
                }

                callback?.Invoke(agentList);
            });
        }

        /// <summary>
        /// Fetches the current voice channels; a 404 is reported with its own message naming the
        /// endpoint, so callers can tell an older server from other failures.
        /// </summary>
        public Task<VoiceChannelResponse> GetRPCVoiceChannels()
        {
            var taskCompletionSource = new TaskCompletionSource<VoiceChannelResponse>();
            var url = $"/api/rpc/voice/channels";
            RestRequest request = InitRestRequest(Method.GET, url);

            _client.ExecuteAsync(request, response =>
            {
                VoiceChannelResponse result = new VoiceChannelResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<VoiceChannelResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        // Example: a 404 replaces "<message> NotFound" with the fixed text saying
                        // the server lacks the endpoint, and that text becomes the Result error.
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            error = "Motion server version not have:'api/rpc/voice/channels' API";
                        }
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Same handling as GetRPCVoiceChannels for the queue channel list; a null or empty type
        /// adds no filter, so the server returns all types.
        /// </summary>
        public Task<VoiceChannelResponse> GetRPCVoiceQueueChannels(string type = null)
        {
            var taskCompletionSource = new TaskCompletionSource<VoiceChannelResponse>();
            var url = $"/api/rpc/voice/queues/channels";
            RestRequest request = InitRestRequest(Method.GET, url);
            if (!string.IsNullOrEmpty(type))
            {
                request.AddParameter("type", type, ParameterType.QueryString);
            }

            _client.ExecuteAsync(request, response =>
            {
                VoiceChannelResponse result = new VoiceChannelResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<VoiceChannelResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            error = "Motion server version not have:'api/rpc/voice/queues/channels' API";
                        }
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Starts recording on a channel and reports the outcome twice: first to the optional
        /// callback, then through the returned task, both with the same result object.
        /// </summary>
        public Task<RecordingStartResponse> GetRPCVoiceChannelRecordingStart(RecordingStartRequest inputRequest, Action<RecordingStartResponse> callback)
        {
            // Values go into the resource string as they are: Channel "abc", filename "rec1" and
            // extension "wav" give
            // "/api/rpc/voice/channels/abc/mixmonitor?filename=rec1&format=wav".
            var url = $"/api/rpc/voice/channels/{inputRequest.Channel}/mixmonitor?filename={inputRequest.FilenameWithoutExtension}&format={inputRequest.ExtensionFilename}";
            var taskCompletionSource = new TaskCompletionSource<RecordingStartResponse>();
            RestRequest request = InitRestRequest(Method.GET, url);
            _client.ExecuteAsync(request, response =>
            {
                RecordingStartResponse result = new RecordingStartResponse();
                try
                {
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<RecordingStartResponse>(response.Content);
                    }
                    else
                    {
                        // Unlike most methods here, this error text puts the status before the
                        // message and is not logged.
                        var error = $"{response.StatusCode} {response.ErrorMessage}";
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                // The callback runs before SetResult, so anything awaiting the task resumes only
                // after the callback has returned.
                if (callback != null)
                {
                    callback(result);
                }
                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Stops a recording started by GetRPCVoiceChannelRecordingStart; the request carries the
        /// monitor id from that start plus the same filename and format, and success is just a 200
        /// status with no body read.
        /// </summary>
        public Task<BaseResponse> GetRPCVoiceChannelRecordingStop(RecordingStopRequest inputRequest, Action<BaseResponse> callback)
        {
            //alteração pedida no servidor fev2022
            var url = $"/api/rpc/voice/channels/{inputRequest.Channel}/stopmixmonitor?mixmonitorid={inputRequest.MixMonitorId}&filename={inputRequest.FilenameWithoutExtension}&format={inputRequest.ExtensionFilename}";

            var taskCompletionSource = new TaskCompletionSource<BaseResponse>();
            RestRequest request = InitRestRequest(Method.GET, url);
            _client.ExecuteAsync(request, response =>
            {
                BaseResponse result = new BaseResponse();
                try
                {
                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var error = $"{response.StatusCode} {response.ErrorMessage}";
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                if (callback != null)
                {
                    callback(result);
                }
                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Builds a filtered query over internal chat messages and accepts 200 or 206 as success;
        /// FromId and ToId must be non-null collections because their Count is read.
        /// </summary>
        public Task<GetChatMessagesResponse> GetChatMessages(GetChatMessagesRequest input)
        {
            var taskCompletionSource = new TaskCompletionSource<GetChatMessagesResponse>();
            var url = $"/api/chat/internal/messages";

            RestRequest request = InitRestRequest(Method.GET, url);
            if (input.FromId.Count > 0)
            {
                // Ids are joined with commas: FromId {3, 5} is sent as FromId=3,5, and an empty
                // list sends no FromId at all.
                request.AddQueryParameter("FromId", string.Join(",", input.FromId));
            }
            if (input.ToId.Count > 0)
            {
                request.AddQueryParameter("ToId", string.Join(",", input.ToId));
            }
            if (input.read != null)
            {
                // bool.ToString gives "True" or "False", so that capitalisation is what the server
                // receives.
                request.AddQueryParameter("read", input.read.Value.ToString());
            }
            // limit and offset are sent only when positive; 0 leaves paging to the server
            // defaults.
            if(input.limit > 0)
            {
                request.AddQueryParameter("limit", input.limit.ToString());
            }
            // nolimit is sent on every request, as "True" or "False".
            request.AddQueryParameter("nolimit", input.nolimit.ToString());
            if (input.offset > 0)
            {
                request.AddQueryParameter("offset", input.offset.ToString());
            }
            // A missing group id is sent as the literal text "null" rather than omitted, so the
            // server always gets a ChatGroupId parameter.
            var chatId = input.ChatGroupId != null ? input.ChatGroupId.Value.ToString() : "null";
            request.AddQueryParameter("ChatGroupId", chatId);
            if (!string.IsNullOrEmpty(input.sort))
            {
                request.AddQueryParameter("sort", input.sort);
            }

            _client.ExecuteAsync(request, response =>
            {
                GetChatMessagesResponse result = new GetChatMessagesResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK, HttpStatusCode.PartialContent }.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetChatMessagesResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            error = "Motion server version not have:'/api/chat/internal/messages' API";
                        }
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Posts the whole request object as JSON; only 201 Created counts as success, and the
        /// created message is read from the body into MessageAdded.
        /// </summary>
        public Task<SendChatMessageResponse> SendChatMessage(SendChatMessageRequest input)
        {
            var taskCompletionSource = new TaskCompletionSource<SendChatMessageResponse>();
            var url = $"/api/chat/internal/messages";          
            RestRequest request = InitRestJSONRequest(Method.POST, url, input);

            _client.ExecuteAsync(request, response =>
            {
                SendChatMessageResponse result = new SendChatMessageResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.Created }.Contains(response.StatusCode))
                    {
                        result.MessageAdded = Newtonsoft.Json.JsonConvert.DeserializeObject<ChatMessageItem>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        if(response.StatusCode == HttpStatusCode.NotFound)
                        {
                            error = "Motion server version not have:'/api/chat/internal/messages' API";
                        }
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Marks one message read or unread; the flag is sent as 1 or 0, and on 200 the updated
        /// message from the body goes into MessageUpdated.
        /// </summary>
        public Task<UpdateChatMessageResponse> UpdateChatMessage(UpdateChatMessageRequest input)
        {
            var taskCompletionSource = new TaskCompletionSource<UpdateChatMessageResponse>();
            var url = $"/api/chat/internal/messages/{input.MessageId}";
            
            RestRequest request = InitRestRequest(Method.PUT, url);
            request.AddParameter("read", input.Read ? 1 : 0);

            _client.ExecuteAsync(request, response =>
            {
                UpdateChatMessageResponse result = new UpdateChatMessageResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result.MessageUpdated = Newtonsoft.Json.JsonConvert.DeserializeObject<ChatMessageItem>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Lists users filtered by role; roles are comma-joined, so {"agent", "admin"} becomes
        /// role=agent,admin, and an empty list sends no filter.
        /// </summary>
        public Task<GetUsersResponse> GetUsers(GetUsersRequest input)
        {
            var taskCompletionSource = new TaskCompletionSource<GetUsersResponse>();
            var url = $"/api/users";

            RestRequest request = InitRestRequest(Method.GET, url);
            if (input.role.Count > 0)
            {
                request.AddQueryParameter("role", string.Join(",", input.role));
            }

            _client.ExecuteAsync(request, response =>
            {
                GetUsersResponse result = new GetUsersResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetUsersResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }

                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Runs the synchronous download on a worker thread; Freeze makes the BitmapImage
        /// read-only, which WPF requires before an object created on one thread is used on another,
        /// such as the UI thread.
        /// </summary>
        public async Task<BitmapImage> GetAvatarUserAsync(string userId)
        {
            return await Task.Factory.StartNew(() =>
            {
                var img = GetAvatarUser(userId);
                if (img != null)
                    img.Freeze();

                return img;
            });
        }

        /// <summary>
        /// Blocks the calling thread while the bytes download; a decode failure is logged and
        /// returns null instead of throwing.
        /// </summary>
        public BitmapImage GetAvatarUser(string userId)
        {
            string url = $"/api/users/{userId}/avatar";

            RestRequest request = InitRestRequest(Method.GET, url);

            // DownloadData is outside the try, so anything it throws reaches the caller; null
            // bytes make the MemoryStream constructor below throw, which the catch turns into a
            // null result.
            var bytes = _client.DownloadData(request);

            BitmapImage avatar = new BitmapImage();
            try
            {
                using (var ms = new MemoryStream(bytes))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    avatar.BeginInit();
                    // OnLoad reads the whole image during EndInit, so the image stays usable after
                    // the using block disposes the stream.
                    avatar.CacheOption = BitmapCacheOption.OnLoad;
                    avatar.StreamSource = ms;
                    avatar.EndInit();
                    return avatar;
                }
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                return null;
            }
        }
           
        /// <summary>
        /// Task form of the pause request for the authenticated user; a null or empty selection is
        /// sent as "DEFAULT PAUSE", and success means a 200 status, with no body read.
        /// </summary>
        public Task<BaseResponse> Pause(string pauseSelected)
        {
            App.Logger.Debug("started! pauseSelected:" + pauseSelected);

            var taskCompletionSource = new TaskCompletionSource<BaseResponse>();

            var pauseUrl = $"api/users/{_userId}/pause";
            RestRequest request = InitRestRequest(Method.POST, pauseUrl);

            pauseSelected = string.IsNullOrEmpty(pauseSelected) ? "DEFAULT PAUSE" : pauseSelected;
            request.AddParameter("type", pauseSelected);
            
            _client.ExecuteAsync(request, response =>
            {
                BaseResponse result = new BaseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Ends the authenticated user's pause; the channel is lowercased and null becomes empty,
        /// so "Voice" is sent as "voice" and null as "".
        /// </summary>
        public Task<BaseResponse> Unpause(string channel = "")
        {
            App.Logger.Debug($"started!");

            var taskCompletionSource = new TaskCompletionSource<BaseResponse>();

            var pauseUrl = $"api/users/{_userId}/unpause";
            RestRequest request = InitRestRequest(Method.POST, pauseUrl);
            request.AddParameter("channel", $"{(channel ?? string.Empty).ToLower()}");

            _client.ExecuteAsync(request, response =>
            {
                BaseResponse result = new BaseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }
        
        /// <summary>
        /// Task form of the pause list, deserializing the body into GetPausesResponse instead of
        /// reading rows by hand like the callback overload.
        /// </summary>
        public Task<GetPausesResponse> GetPauses()
        {
            App.Logger.Debug($"started!");

            var taskCompletionSource = new TaskCompletionSource<GetPausesResponse>();

            var pauseUrl = $"api/pauses";
            RestRequest request = InitRestRequest(Method.GET, pauseUrl);
            _client.ExecuteAsync(request, response =>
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
                        result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetPausesResponse>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }
                
        /// <summary>
        /// Fetches the settings record at api/settings/1 and stores the body, deserialized as
        /// ServerSettings, in Data, leaving the rest of the response object as created.
        /// </summary>
        public Task<GetSettingsResponse> GetSettings()
        {
            App.Logger.Debug("started!");

            var taskCompletionSource = new TaskCompletionSource<GetSettingsResponse>();
            var url = $"api/settings/1";
            RestRequest request = InitRestRequest(Method.GET, url);
            _client.ExecuteAsync(request, response =>
            {
                GetSettingsResponse result = new GetSettingsResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        result.Result = ResponseResult.ReturnError(response.ErrorException);
                    }

                    if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        result.Data = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerSettings>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        result.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    result.Result = ResponseResult.ReturnError(ex);
                }

                taskCompletionSource.SetResult(result);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Awaits the request directly instead of using a TaskCompletionSource; on 200 it sets Data
        /// to true and rebuilds the client with the new password.
        /// </summary>
        public async Task<ChangePasswordResponse> ChangePassword(ChangePasswordRequest input)
        {
            App.Logger.Debug("started!");
            var url = $"/api/users/{_userId}/password";

            RestRequest request = InitRestRequest(Method.PUT, url);
            request.AddParameter("oldPassword", input.OldPassword);
            request.AddParameter("newPassword", input.NewPassword);

            ChangePasswordResponse result = new ChangePasswordResponse();
            IRestResponse response = await _client.ExecuteTaskAsync(request);

            if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                result.Data = true;
                // atualiza senha antiga caso o usuario altere
                _password = input.NewPassword;

                // atualiza _client com nova senha (necessario para quando efetuar qualquer nova request, por exemplo os try´s com GetUser())
                setClient(_username, _password);
            }
            else
            {
                // The default message combines the RestSharp error text and the status; a
                // non-empty body that parses as Error replaces it with the server's own message.
                Error error = new Error { message = $"{response.ErrorMessage} {response.StatusCode}" };
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        error = Newtonsoft.Json.JsonConvert.DeserializeObject<Error>(response.Content);
                    }
                    catch (Exception ex)
                    {
                        App.Logger.Error("Deserialize error object fail!", ex);
                    }
                }
                App.Logger.Error(Newtonsoft.Json.JsonConvert.SerializeObject(error));
                result.Result = ResponseResult.ReturnError(error.message);
            }

            return result;
        }

        /// <summary>
        /// Reads the authenticated user's prefixes; on failure a JSON error body, if present and
        /// parseable, supplies the message, otherwise "&lt;message&gt; &lt;status&gt;" is used.
        /// </summary>
        public async Task<GetUserPrefixResponse> GetUserPrefix()
        {
            App.Logger.Debug("started!");
            var url = $"/api/users/{_userId}/prefixes";
            RestRequest request = InitRestRequest(Method.GET, url);
            IRestResponse response = await _client.ExecuteTaskAsync(request);

            GetUserPrefixResponse result = new GetUserPrefixResponse();
            if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetUserPrefixResponse>(response.Content);
            }
            else
            {
                var error = $"{response.ErrorMessage} {response.StatusCode}";
                Error err = new Error { message = error };
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        err = Newtonsoft.Json.JsonConvert.DeserializeObject<Error>(response.Content);
                    }
                    catch (Exception ex)
                    {
                        err.message = error; // atributos null pq não definido se era null ou se nao existia o atributo na msg return
                    }
                }
                
                App.Logger.Error(Newtonsoft.Json.JsonConvert.SerializeObject(err));
                result.Result = ResponseResult.ReturnError(err.message);
            }
            
            return result;
        }
        
        /// <summary>
        /// Reads the server license into Data; any status other than 200 becomes an error built
        /// from the message and status, without reading the body.
        /// </summary>
        public async Task<GetLicenseResponse> GetLicense()
        {   
            App.Logger.Debug("started!");
            var url = $"/api/license";
            RestRequest request = InitRestRequest(Method.GET, url);
            IRestResponse response = await _client.ExecuteTaskAsync(request);

            GetLicenseResponse result = new GetLicenseResponse();
            if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                result.Data = Newtonsoft.Json.JsonConvert.DeserializeObject<License>(response.Content);
            }
            else
            {
                var error = $"{response.ErrorMessage} {response.StatusCode}";
                App.Logger.Error(error);
                result.Result = ResponseResult.ReturnError(error);
            }

            return result;
        }

        /// <summary>
        /// Local-account sign-in; on 200 it records the user id and credentials that later
        /// user-scoped calls and client rebuilds depend on, and leaves JwtToken unset here.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateAsync(string username, string password)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.POST, "api/auth/local");
            request.AddParameter("name", username);
            request.AddParameter("password", password);
            // The client name travels with the credentials on every sign-in from this class;
            // AuthenticateWithAdAsync sends the same value.
            request.AddParameter("client", "phonebar");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                AuthenticationResponse result = Newtonsoft.Json.JsonConvert.DeserializeObject<AuthenticationResponse>(response.Content);
                _userId = result.id;
                _username = username;
                _password = password;
                return result;
            }
            // On failure no instance state changes, so _userId keeps its previous value.
            return new AuthenticationResponse { Result = ResponseResult.ReturnError(response) };
        }

        /// <summary>
        /// Same flow and state updates as AuthenticateAsync, posted to the Active Directory
        /// endpoint instead of the local one.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateWithAdAsync(string username, string password)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.POST, "api/auth/activedirectory");
            request.AddParameter("name", username);
            request.AddParameter("password", password);
            request.AddParameter("client", "phonebar");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                AuthenticationResponse result = Newtonsoft.Json.JsonConvert.DeserializeObject<AuthenticationResponse>(response.Content);
                _userId = result.id;
                _username = username;
                _password = password;
                return result;
            }
            return new AuthenticationResponse { Result = ResponseResult.ReturnError(response) };
        }

        /// <summary>
        /// Two steps in order: fetch the user named by the authentication id, then register a login
        /// for that user's id with no profile; the first failing step's Result is returned, and
        /// only when both succeed are the two responses combined.
        /// </summary>
        public async Task<LoginResponse> LoginAsync(AuthenticationResponse authenticationResponse)
        {
            App.Logger.Debug($"started!");
            var getUserResult = await GetUserAsync(authenticationResponse.id.ToString());
            if (!getUserResult.Result.IsSuccessful())
            {
                return new LoginResponse
                {
                    Result = getUserResult.Result
                };
            }
            var postUserLoginResult = await UserLoginAsync(getUserResult.Data.id.ToString(), null);
            if (!postUserLoginResult.Result.IsSuccessful())
            {
                return new LoginResponse
                {
                    Result = postUserLoginResult.Result
                };
            }
            return new LoginResponse(getUserResult, postUserLoginResult);
        }

        /// <summary>
        /// Returns the deserialized User in Data on 200; any other status becomes an error Result
        /// built from the whole response.
        /// </summary>
        public async Task<GetUserResponse> GetUserAsync(string idUser)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.GET, "api/users/" + idUser);
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return new GetUserResponse
                {
                    Data = Newtonsoft.Json.JsonConvert.DeserializeObject<User>(response.Content)
                };
            }
            return new GetUserResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Lists the users known to internal chat; a transport exception is thrown into the outer
        /// catch, so it is logged and becomes the Result, like any other exception raised here.
        /// </summary>
        public async Task<GetMessengerUsersResponse> GetMessengerUsers()
        {
            App.Logger.Debug($"started!");
            var url = $"/api/chat/internal/messages/users"; 
            RestRequest request = InitRestRequest(Method.GET, url);

            GetMessengerUsersResponse result = new GetMessengerUsersResponse();

            try
            {
                IRestResponse response = await _client.ExecuteTaskAsync(request);
                if (response.ErrorException != null)
                {
                    throw response.ErrorException;
                }
                if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetMessengerUsersResponse>(response.Content);
                }
                else
                {
                    var error = $"{response.ErrorMessage} {response.StatusCode}";
                    Error err = new Error { message = error };
                    if (!string.IsNullOrEmpty(response.Content))
                    {
                        try
                        {
                            err = Newtonsoft.Json.JsonConvert.DeserializeObject<Error>(response.Content);
                        }
                        catch (Exception ex)
                        {
                            err.message = error; // atribuir mensagem anterior atribut null pq não definido se era null ou se nao existia o atributo na msg return
                        }
                    }

                    App.Logger.Error(Newtonsoft.Json.JsonConvert.SerializeObject(err));
                    result.Result = ResponseResult.ReturnError(err.message);
                }
            }
            catch (Exception ex)
            {
                App.Logger.Error(ex);
                result.Result = ResponseResult.ReturnError(ex);
            }
            
            return result;
        }

        /// <summary>
        /// Registers a session login for a user as device "universalbar"; a null profileId sends no
        /// profile parameter.
        /// </summary>
        public async Task<PostUserLoginResponse> UserLoginAsync(string userId, int? profileId)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.POST, $"api/users/{userId}/login");
            request.AddParameter("device", "universalbar");
            if (profileId != null)
            {
                // Example: profileId 5 sends 5, while 0 or a negative id adds the parameter with a
                // null value instead.
                request.AddParameter("profileId", profileId > 0 ? profileId : null);
            }
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<PostUserLoginResponse>(response.Content);
            }
            return new PostUserLoginResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Logs out the authenticated user's "universalbar" device; the whole response is logged,
        /// and a non-200 status returns an error including the status, message and body.
        /// </summary>
        public async Task<ResponseResult> Logout()
        {
            RestRequest request = InitRestRequest(Method.POST, $"api/users/{_userId}/logout");
            request.AddParameter("device", "universalbar");
            ResponseResult result = new ResponseResult();
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            App.Logger.Debug("response logout:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
            if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                var error = $"{response.StatusCode} {response.ErrorMessage} {response.Content}";
                result = ResponseResult.ReturnError(error);
            }
            return result;
        }

        /// <summary>
        /// Registers a screen recording by posting the agent id, the relative file path and the
        /// duration in milliseconds; any status other than 200 becomes an error carrying the body
        /// text.
        /// </summary>
        public async Task<ResponseResult> SaveScreenRecordingAsync(int agentId, string agentname, string relativePath, long videoDurationMs)
        {
            App.Logger.Debug($"started!");
            var url = $"api/screen/recordings";
            RestRequest request = InitRestRequest(Method.POST, url);
            request.AddParameter("UserId", agentId);
            request.AddParameter("value", relativePath);
            request.AddParameter("duration", videoDurationMs);
            ResponseResult result = new ResponseResult();
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            App.Logger.Debug("response SaveScreenRecordingAsync:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
            if (!new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                var error = $"{response.StatusCode} {response.ErrorMessage} {response.Content}";
                result = ResponseResult.ReturnError(error);
            }
            return result;
        }

        /// <summary>
        /// Updates the agent's screenrecording flag as the string "true" or "false"; 200 and 204
        /// both count as success, since an update may return no body.
        /// </summary>
        public async Task<ResponseResult> SetAgentRecording(int agentId, bool status)
        {
            App.Logger.Debug($"started!");
            var url = $"api/users/{agentId}";
            RestRequest request = InitRestRequest(Method.PUT, url);
            request.AddParameter("screenrecording", status ? "true" : "false");
            ResponseResult result = new ResponseResult();
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            App.Logger.Debug("response SetAgentRecording:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
            if (!new[] { HttpStatusCode.OK, HttpStatusCode.NoContent }.Contains(response.StatusCode))
            {
                var error = $"{response.StatusCode} {response.ErrorMessage} {response.Content}";
                result = ResponseResult.ReturnError(error);
            }
            return result;
        }

        /// <summary>
        /// Asks the server to set up e-mail one-time codes for the agent; success is a 200 status,
        /// reported as Data true.
        /// </summary>
        public async Task<SendTwoFaCodeByEmailResponse> EnableTwoFaByEmail(int agentId)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.POST, $"/api/users/{agentId}/mfa/email-otp");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return new SendTwoFaCodeByEmailResponse
                {
                    Data = true
                };
            }
            return new SendTwoFaCodeByEmailResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Asks the server to e-mail a one-time code for the current sign-in; 200 gives Data true,
        /// anything else an error built from the response.
        /// </summary>
        public async Task<SendTwoFaCodeByEmailResponse> SendTwoFaOtpByEmail()
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.POST, "/api/auth/local/send-otp-by-email");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return new SendTwoFaCodeByEmailResponse
                {
                    Data = true
                };
            }
            return new SendTwoFaCodeByEmailResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Sends the code as "totp"; the endpoint depends on Version, so servers at 3.14.0 or later
        /// use ".../mfa" while 3.13.9 or older use ".../2fa".
        /// </summary>
        public async Task<TwoFaCodeVerifyResponse> TwoFaOtpVerify(string code)
        {
            App.Logger.Debug($"started!");
            RestRequest request = null;
            if(Version >= new Version("3.14.0"))
            {
                request = InitRestRequest(Method.POST, "/api/auth/local/mfa");
            }
            else
            {
                request = InitRestRequest(Method.POST, "/api/auth/local/2fa");
            }           
            request.AddParameter("totp", code);
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<TwoFaCodeVerifyResponse>(response.Content);
            }
            return new TwoFaCodeVerifyResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Reads the agent's MFA QR code; a 200 body is deserialized as the whole response object.
        /// </summary>
        public async Task<TwoFaCodeQrCodeResponse> TwoFaGetQrCode(int agentId)
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestRequest(Method.GET, $"api/users/{agentId}/mfa/qrcode");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<TwoFaCodeQrCodeResponse>(response.Content);
            }
            return new TwoFaCodeQrCodeResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Sends {"userId": N} as a JSON body using the authenticated user's id, and deserializes
        /// the whole response object from a 200 body.
        /// </summary>
        public async Task<PostCallsResponse> PostWebbarCalls()
        {
            App.Logger.Debug($"started!");
            RestRequest request = InitRestJSONRequest(Method.POST, "api/webbar/calls", new
            {
                userId = _userId
            });
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<PostCallsResponse>(response.Content);
            }
            return new PostCallsResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Servers below 2.6.34 make this throw NotImplementedException instead of sending a
        /// request, so callers have to handle that exception; "2.6.34" and later proceed.
        /// </summary>
        public async Task<WhoAmIResponse> WhoAmI()
        {
            if (Version < new Version("2.6.34"))
            {
                throw new NotImplementedException();
            }
            App.Logger.Debug($"started!");
            // userSetting=false is fixed in the resource string, so the server is asked for the
            // identity without user settings.
            RestRequest request = InitRestRequest(Method.GET, "api/users/whoami?userSetting=false");
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<WhoAmIResponse>(response.Content);
            }
            return new WhoAmIResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }

        /// <summary>
        /// Requires a server at 3.24.0 or later and throws NotImplementedException otherwise; lists
        /// the authenticated user's login profiles with the same error-body parsing as
        /// GetUserPrefix.
        /// </summary>
        public async Task<GetProfilesResponse> GetProfiles()
        {
            if (Version < new Version("3.24.0"))
            {
                throw new NotImplementedException();
            }
            App.Logger.Debug($"started!");
            var url = $"/api/users/{_userId}/profiles"; // podemos inserir nas configurações os profiles de login e listar, retirado do user login até que implemente a listagem na server view
            RestRequest request = InitRestRequest(Method.GET, url);

            IRestResponse response = await _client.ExecuteTaskAsync(request);

            GetProfilesResponse result = new GetProfilesResponse();

            if (new[] { HttpStatusCode.OK }.Contains(response.StatusCode))
            {
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<GetProfilesResponse>(response.Content);
            }
            else
            {
                var error = $"{response.ErrorMessage} {response.StatusCode}";
                Error err = new Error { message = error };
                if (!string.IsNullOrEmpty(response.Content))
                {
                    try
                    {
                        err = Newtonsoft.Json.JsonConvert.DeserializeObject<Error>(response.Content);
                    }
                    catch (Exception ex)
                    {
                        err.message = error; // atribuir mensagem anterior atribut null pq não definido se era null ou se nao existia o atributo na msg return
                    }
                }

                App.Logger.Error(Newtonsoft.Json.JsonConvert.SerializeObject(err));
                result.Result = ResponseResult.ReturnError(err.message);
            }
            return result;
        }

        /// <summary>
        /// Requires 3.24.0 or later; sends the user id and profile id as JSON, where a null
        /// profileId serializes as null, and accepts 200 or 204.
        /// </summary>
        public async Task<ResponseResult> SetActiveUserProfile(int? profileId)
        {
            if (Version < new Version("3.24.0"))
            {
                throw new NotImplementedException();
            }
            App.Logger.Debug("started!");
            RestRequest request = InitRestJSONRequest(Method.PUT, $"api/users/{_userId}/profiles", new
            {
                userId = _userId,
                profileId = profileId
            });
            ResponseResult result = new ResponseResult();
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            App.Logger.Debug("response SetActiveUserProfile:" + Newtonsoft.Json.JsonConvert.SerializeObject(response));
            if (!new[] { HttpStatusCode.OK, HttpStatusCode.NoContent }.Contains(response.StatusCode))
            {
                var error = $"{response.StatusCode} {response.ErrorMessage} {response.Content}";
                result = ResponseResult.ReturnError(error);
            }

            return result;
        }

        /// <summary>
        /// filterTypes must not be null, because the foreach would throw; an empty array sends only
        /// nolimit=true.
        /// </summary>
        public async Task<NetworksResponse> Networks(string[] filterTypes)
        {
            App.Logger.Debug("started!");
            var typesFilter = new StringBuilder();
            foreach (string filter in filterTypes)
            {
                // Each filter repeats the type key: {"a", "b"} gives
                // "api/networks?nolimit=true&type=a&type=b".
                typesFilter.Append("&type=" + filter);
            }
            RestRequest request = InitRestRequest(Method.GET, "api/networks?nolimit=true" + typesFilter.ToString());
            IRestResponse response = await _client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK) {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<NetworksResponse>(response.Content);
            }
            return new NetworksResponse
            {
                Result = ResponseResult.ReturnError(response)
            };
        }
    }
}
