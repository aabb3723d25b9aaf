/*
 * Talks to a Shuttle backend over HTTP through the inherited RestSharp client and adapts its JSON
 * replies to the shared MAPI response types. Each request method builds a request with
 * InitRestRequest, starts it with the callback form of ExecuteAsync, and completes a
 * TaskCompletionSource from inside that callback. Callers therefore get a Task that reports HTTP
 * and parsing failures in its Result instead of faulting. Login chains two calls: AuthLocal checks
 * the credentials and yields a user, then ActionLogin posts that user's id. Avatar bytes are
 * fetched synchronously and decoded into a BitmapImage, and an async wrapper freezes the image so
 * another thread can use it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MAPI.Helpers;
using PhoneBar.MAPI.Request;
using PhoneBar.MAPI.Response;
using PhoneBar.MAPI.Shuttle.Models;
using PhoneBar.MAPI.Shuttle.Request;
using PhoneBar.MAPI.Shuttle.Response;
using RestSharp;

namespace PhoneBar.MAPI.Shuttle
{
    /// <summary>
    /// Implements IWebApi for the Shuttle backend and adds logout and pause calls that the
    /// interface does not declare.
    /// </summary>
    public class WebApiShuttle : BaseWebApi, IWebApi
    {
        /// <summary>
        /// Fixed to Shuttle, so code holding an IWebApi can tell which backend it is talking to.
        /// </summary>
        public MAPI.Models.MotionVersionEnum MotionVersion => MAPI.Models.MotionVersionEnum.Shuttle;

        /// <summary>
        /// The base URL and credentials go to BaseWebApi, which supplies the Client and
        /// InitRestRequest used by every method below.
        /// </summary>
        public WebApiShuttle(string baseUrl, string username, string password) : base(baseUrl, username, password)
        {
        }

        /// <summary>
        /// Runs the blocking download and decode on a separate task so the caller is not held up;
        /// the result is null when decoding failed.
        /// </summary>
        public Task<BitmapImage> GetAvatarUserAsync(int userId)
        {
            var task = Task.Factory.StartNew(() =>
            {
                var img = GetAvatarUser(userId);
                // A BitmapImage built on a worker thread must be frozen before a WPF UI thread can
                // use it; the null-conditional skips this when GetAvatarUser returned null.
                img?.Freeze();
                return img;
            });
            return task;
        }

        /// <summary>
        /// Downloads the avatar bytes for userId from /api/users/{userId}/avatar and decodes them
        /// into a BitmapImage, returning null when decoding throws.
        /// </summary>
        public BitmapImage GetAvatarUser(int userId)
        {
            var relativeUrl = $"/api/users/{userId}/avatar";
            var restRequest = InitRestRequest(Method.GET, relativeUrl);
            // DownloadData runs outside the try, so an exception it throws reaches the caller
            // instead of being logged here.
            var imageSource = Client.DownloadData(restRequest);
            BitmapImage img = new BitmapImage();
            try
            {
                using (var ms = new MemoryStream(imageSource))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    img.BeginInit();
                    // OnLoad makes EndInit read the whole stream into the image, which is what
                    // allows the MemoryStream to be disposed as soon as the using block ends.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.StreamSource = ms;
                    img.EndInit();
                    return img;
                }
            }
            catch (Exception ex)
            {
                // Any decode failure, such as bytes that are not an image, is logged and turned
                // into a null result rather than an exception.
                App.Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Lists agents from /api/agents with the request's values attached as parameters, and maps
        /// each Shuttle user to the shared User model.
        /// </summary>
        public Task<GetUsersResponse> GetUsers(GetUsersRequest input)
        {
            // Bridges the callback form of ExecuteAsync to a Task; SetResult follows the
            // try/catch, so request and parsing errors do not fault the task and are carried in
            // fresponse.Result instead.
            TaskCompletionSource<GetUsersResponse> taskCompletionSource = new TaskCompletionSource<GetUsersResponse>();
            var relativeUrl = $"/api/agents";
            var restRequest = InitRestRequest(Method.GET, relativeUrl);
            // The generic request is converted to its Shuttle form, and InputToParameter attaches
            // that form's values to the request.
            ShGetUsersRequest shInput = (ShGetUsersRequest)input;
            restRequest.InputToParameter(shInput);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                GetUsersResponse fresponse = new GetUsersResponse();
                try
                {

                    // A transport error is recorded first, but the status check below still runs,
                    // so when the status is not OK its message replaces this one in Result.
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    // Only 200 OK counts as success; any other code, including other 2xx codes,
                    // goes to the error branch.
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        ShGetUsersResponse _response = new ShGetUsersResponse();
                        // The whole body is parsed as ShGetUsersResponse, and Result, count and
                        // rows are copied from the parsed object, so Result is whatever that type
                        // holds after deserialization.
                        _response = JsonConvert.DeserializeObject<ShGetUsersResponse>(response.Content);
                        fresponse.Result = _response.Result;
                        fresponse.count = _response.count;
                        // Each ShUser is cast to MAPI.Models.User; if rows is null, Select throws
                        // and the catch below turns that into an error result.
                        fresponse.rows = _response.rows.Select(us => (MAPI.Models.User)us).ToList();
                    }
                    else
                    {
                        // Combines RestSharp's ErrorMessage with the status code; for example, an
                        // empty ErrorMessage and status 404 give the text " NotFound".
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Fetches one agent by passing its id as a query parameter on /api/agents; the body is
        /// parsed as a single ShUser, not as the paged shape that GetUsers reads.
        /// </summary>
        public Task<ShGetUserResponse> GetUser(int idUser)
        {
            TaskCompletionSource<ShGetUserResponse> taskCompletionSource = new TaskCompletionSource<ShGetUserResponse>();
            var relativeUrl = $"/api/agents";
            var restRequest = InitRestRequest(Method.GET, relativeUrl);
            restRequest.AddQueryParameter("id", idUser.ToString());
            Client.ExecuteAsync(restRequest, (response) =>
            {
                ShGetUserResponse fresponse = new ShGetUserResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        // Element stays unset unless the status is 200 OK and the body parses; a
                        // parse exception goes to the catch below.
                        fresponse.Element = JsonConvert.DeserializeObject<ShUser>(response.Content);
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Posts the credentials to /api/auth/local; on 200 OK the body is taken as the
        /// authenticated ShUser and converted to the shared User, whose id Login then relies on.
        /// </summary>
        public Task<AuthLocalResponse> AuthLocal(AuthLocalRequest input)
        {
            TaskCompletionSource<AuthLocalResponse> taskCompletionSource = new TaskCompletionSource<AuthLocalResponse>();
            var relativeUrl = $"/api/auth/local";
            var restRequest = InitRestRequest(Method.POST, relativeUrl);
            ShAuthLocalRequest shInput = (ShAuthLocalRequest)input;
            restRequest.InputToParameter(shInput);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                AuthLocalResponse fresponse = new AuthLocalResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        ShAuthLocalResponse _response = new ShAuthLocalResponse();
                        // Only Element is filled from the body, so the Result copied next is the
                        // value held by a freshly constructed ShAuthLocalResponse.
                        _response.Element = JsonConvert.DeserializeObject<ShUser>(response.Content);
                        fresponse.Result = _response.Result;
                        fresponse.Element = (MAPI.Models.User)_response.Element;
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Logs in by running AuthLocal and, if that succeeds, ActionLogin with the returned user's
        /// id; the first unsuccessful Result is passed back, and on full success Element holds the
        /// authenticated user.
        /// </summary>
        public Task<LoginResponse> Login(LoginRequest input)
        {
            TaskCompletionSource<LoginResponse> taskCompletionSource = new TaskCompletionSource<LoginResponse>();
            // Both inner calls are waited on with blocking .Result, so the whole sequence runs on
            // a separate task to keep the caller's thread free.
            Task.Factory.StartNew(() =>
            {
                LoginResponse fresponse = new LoginResponse();
                AuthLocalRequest authInput = new AuthLocalRequest
                {
                    Password = input.Password,
                    Username = input.Username,
                };
                // AuthLocal completes with an error Result rather than faulting on request errors,
                // so failure is detected through IsSuccessful below rather than by an exception.
                var authResult = this.AuthLocal(authInput).Result;
                try
                {
                    if (authResult.Result.IsSuccessful())
                    {
                        // authResult.Element.id is the user id that ActionLogin posts; ActionLogin
                        // reads no body, so only its Result matters here.
                        var actionResult = this.ActionLogin(authResult.Element.id).Result;
                        if (actionResult.Result.IsSuccessful())
                        {
                            // Result is not assigned on success, so it keeps whatever value
                            // LoginResponse starts with.
                            fresponse.Element = authResult.Element;
                        }
                        else
                        {
                            fresponse.Result = actionResult.Result;
                        }
                    }
                    else
                    {
                        fresponse.Result = authResult.Result;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions in this sequence become an error result without being logged,
                    // unlike the request callbacks.
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Posts the agent id to /api/agents/login after authentication; success is judged only by
        /// a 200 OK status, and the response body is not read.
        /// </summary>
        private Task<ShLoginResponse> ActionLogin(int idUser)
        {
            TaskCompletionSource<ShLoginResponse> taskCompletionSource = new TaskCompletionSource<ShLoginResponse>();
            var relativeUrl = $"/api/agents/login";
            var restRequest = InitRestRequest(Method.POST, relativeUrl);
            restRequest.AddParameter("id", idUser.ToString());
            Client.ExecuteAsync(restRequest, (response) =>
            {
                ShLoginResponse fresponse = new ShLoginResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (!new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Posts the Shuttle form of the logout request to /api/agents/logout and sets Element to
        /// true only when the status is 200 OK.
        /// </summary>
        public Task<LogoutResponse> Logout(LogoutRequest input)
        {
            TaskCompletionSource<LogoutResponse> taskCompletionSource = new TaskCompletionSource<LogoutResponse>();
            var relativeUrl = $"/api/agents/logout";
            var restRequest = InitRestRequest(Method.POST, relativeUrl);
            ShLogoutRequest shInput = (ShLogoutRequest)input;
            restRequest.InputToParameter(shInput);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                LogoutResponse fresponse = new LogoutResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        var resultServer = response.Content;
                        fresponse.Element = true;
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Reads the pause list from /api/pauses; the rows are already the target element type, so
        /// Select(p =&gt; p).ToList() only copies them into a new list.
        /// </summary>
        public Task<GetPausesResponse> GetPauses()
        {
            TaskCompletionSource<GetPausesResponse> taskCompletionSource = new TaskCompletionSource<GetPausesResponse>();
            var relativeUrl = $"/api/pauses";
            var restRequest = InitRestRequest(Method.GET, relativeUrl);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                GetPausesResponse fresponse = new GetPausesResponse();
                try
                {

                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        ShGetPausesResponse _response = new ShGetPausesResponse();
                        _response = JsonConvert.DeserializeObject<ShGetPausesResponse>(response.Content);
                        fresponse.Result = _response.Result;
                        fresponse.count = _response.count;
                        fresponse.rows = _response.rows.Select(p => p).ToList();
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Puts the agent on pause through /api/agents/pause; Element becomes true only on 200 OK
        /// and otherwise stays unset.
        /// </summary>
        public Task<SetPauseResponse> SetPause(SetPauseRequest input)
        {
            TaskCompletionSource<SetPauseResponse> taskCompletionSource = new TaskCompletionSource<SetPauseResponse>();
            var relativeUrl = $"/api/agents/pause";
            var restRequest = InitRestRequest(Method.POST, relativeUrl);
            ShSetPauseRequest shInput = (ShSetPauseRequest)input;
            restRequest.InputToParameter(shInput);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                SetPauseResponse fresponse = new SetPauseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        fresponse.Element = true;
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Works like SetPause but posts to /api/agents/unpause, with the same 200 OK rule for
        /// Element.
        /// </summary>
        public Task<SetUnPauseResponse> SetUnPause(SetUnPauseRequest input)
        {
            TaskCompletionSource<SetUnPauseResponse> taskCompletionSource = new TaskCompletionSource<SetUnPauseResponse>();
            var relativeUrl = $"/api/agents/unpause";
            var restRequest = InitRestRequest(Method.POST, relativeUrl);
            ShSetUnPauseRequest shInput = (ShSetUnPauseRequest)input;
            restRequest.InputToParameter(shInput);
            Client.ExecuteAsync(restRequest, (response) =>
            {
                SetUnPauseResponse fresponse = new SetUnPauseResponse();
                try
                {
                    if (response.ErrorException != null)
                    {
                        fresponse.Result = ResponseResult.ReturnError(response.ErrorException);
                    }
                    if (new HttpStatusCode[] { HttpStatusCode.OK }.Contains(response.StatusCode))
                    {
                        fresponse.Element = true;
                    }
                    else
                    {
                        var error = $"{response.ErrorMessage} {response.StatusCode}";
                        App.Logger.Error(error);
                        fresponse.Result = ResponseResult.ReturnError(error);
                    }
                }
                catch (Exception ex)
                {
                    App.Logger.Error(ex);
                    fresponse.Result = ResponseResult.ReturnError(ex);
                }
                taskCompletionSource.SetResult(fresponse);
            });
            return taskCompletionSource.Task;
        }
    }
}
