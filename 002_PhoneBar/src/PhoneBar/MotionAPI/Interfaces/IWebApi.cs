/*
 * Contract for the web API client. It covers authentication and login, pauses, queues, agents and
 * users, and voice channels and call recording. It also covers internal chat, avatars, settings,
 * licence, profiles, two-factor codes and screen recording. Several calls come in two forms: a
 * callback form that returns void and a Task form. The recording start and stop methods take a
 * callback and also return a Task. JwtToken can be set, while Url and MotionVersion are read-only.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PhoneBar.MotionAPI;

using PhoneBar.MotionAPI.Response;
using System.Windows.Media.Imaging;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Request;

namespace PhoneBar.MotionAPI.Interfaces
{
    public interface IWebApi
    {
        MotionVersionEnum MotionVersion { get; }
        string JwtToken { get; set; }

        string Url { get; }
        string GetAvatarUrl(string idUtente);
        void GetPauses(Action<List<IInfoPauseResponse>> callback);
        Task<GetPausesResponse> GetPauses();
        void Pause(string type, Action<bool> callback);
        Task<BaseResponse> Pause(string pauseSelected);
        Task<BaseResponse> Unpause(string channel = "");
        void GetAgents(Action<List<Agent>> callback);
        void GetRPCQueues(Action<List<Queue>> callback);
        Task<GetRPCQueuesResponse> GetRPCQueues();
        void GetUsersByQueue(int queueId, Action<List<User>> callback);
        Task<GetUserQueuesResponse> GetUserQueues(GetUserQueuesRequest input);
        Task<VoiceChannelResponse> GetRPCVoiceChannels();
        Task<VoiceChannelResponse> GetRPCVoiceQueueChannels(string type);
        Task<RecordingStartResponse> GetRPCVoiceChannelRecordingStart(RecordingStartRequest inputRequest, Action<RecordingStartResponse> callback);
        Task<BaseResponse> GetRPCVoiceChannelRecordingStop(RecordingStopRequest inputRequest, Action<BaseResponse> callback);
        Task<GetChatMessagesResponse> GetChatMessages(GetChatMessagesRequest input);
        Task<SendChatMessageResponse> SendChatMessage(SendChatMessageRequest input);
        Task<UpdateChatMessageResponse> UpdateChatMessage(UpdateChatMessageRequest input);
        Task<GetUsersResponse> GetUsers(GetUsersRequest input);

        /// <summary>
        /// Avatar images come in a blocking form and a Task form; both produce a WPF BitmapImage
        /// for a user id.
        /// </summary>
        BitmapImage GetAvatarUser(string userId);
        Task<BitmapImage> GetAvatarUserAsync(string userId);
        Task<GetSettingsResponse> GetSettings();
        Task<ChangePasswordResponse> ChangePassword(ChangePasswordRequest input);
        Task<GetLicenseResponse> GetLicense();
        Task<GetUserPrefixResponse> GetUserPrefix();
        Task<GetProfilesResponse> GetProfiles();

        Task<ResponseResult> SetActiveUserProfile(int? profileId);
        /// <summary>
        /// Two-factor setup works per agent id; TwoFaOtpVerify checks a code string, such as one
        /// sent by SendTwoFaOtpByEmail.
        /// </summary>
        Task<SendTwoFaCodeByEmailResponse> EnableTwoFaByEmail(int agentId);
        Task<SendTwoFaCodeByEmailResponse> SendTwoFaOtpByEmail();
        Task<TwoFaCodeVerifyResponse> TwoFaOtpVerify(string code);
        Task<TwoFaCodeQrCodeResponse> TwoFaGetQrCode(int agentId);
        /// <summary>
        /// AuthenticateAsync and AuthenticateWithAdAsync both produce the AuthenticationResponse
        /// that LoginAsync takes as input, so authentication has to come before login.
        /// </summary>
        Task<AuthenticationResponse> AuthenticateAsync(string username, string password);
        Task<AuthenticationResponse> AuthenticateWithAdAsync(string username, string password);
        Task<LoginResponse> LoginAsync(AuthenticationResponse authenticationResponse);
        Task<GetMessengerUsersResponse> GetMessengerUsers();
        Task<GetUserResponse> GetUserAsync(string idUser);
        Task<PostUserLoginResponse> UserLoginAsync(string userId, int? profileId);
        Task<ResponseResult> Logout();
        /// <summary>
        /// A screen recording is saved by agent id and name, a relative path, and the video
        /// duration in milliseconds.
        /// </summary>
        Task<ResponseResult> SaveScreenRecordingAsync(int agentId, string agentName, string relativePath, long videoDurationMs);
        Task<ResponseResult> SetAgentRecording(int agentId, bool status);
        Task<PostCallsResponse> PostWebbarCalls();
        Task<WhoAmIResponse> WhoAmI();
        Task<NetworksResponse> Networks(string[] filterTypes);
    }




}
