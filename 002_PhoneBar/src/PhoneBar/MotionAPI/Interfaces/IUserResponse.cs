/*
 * Contract for the user data returned by the web API. It covers identity, credentials and token,
 * SIP settings and pause state. It also holds many phone bar options, such as call forwarding,
 * do-not-disturb, auto answer, remote control and recording flags.
 */
using System;

namespace PhoneBar.MotionAPI.Interfaces
{
    public interface IUserResponse
    {
        string DisplayName { get; set; }
        string Email { get; set; }
        bool EnableSettings { get; set; }
        int Id { get; set; }
        ISipInformation InfoSip { get; set; }
        string Internal { get; set; }
        string Password { get; set; }
        bool Paused { get; set; }
        bool PhoneBarRemoteControl { get; set; }
        int PhoneBarRemoteControlPort { get; set; }
        bool PhoneBarRingInUse { get; set; }
        string Reason { get; set; }
        bool Recording { get; set; }
        string Token { get; set; }
        string UserName { get; set; }
        int Version { get; set; }

        /// <summary>
        /// Each forwarding case pairs an on/off flag with its target number: unconditional, no
        /// reply and busy.
        /// </summary>
        bool PhoneBarUnconditional { get; set; }
        string PhoneBarUnconditionalNumber { get; set; }
        bool PhoneBarNoReply { get; set; }
        string PhoneBarNoReplyNumber { get; set; }
        bool PhoneBarBusy { get; set; }
        string PhoneBarBusyNumber { get; set; }

        bool PhoneBarDnd { get; set; }        
        string UserPic { get; set; }
        bool UnansweredCallBadgeVisibileOption { get; set; }
        bool PhoneBarShowOmniDesktop { get; set; }

        bool PhonebarEnableDtmfTone { get; set; }
        int PhonebarAutoAnswerDelay { get; set; }
        bool LoginInPause { get; set; }
        /// <summary>
        /// Transport and Permissions are plain arrays, so callers must handle both null and empty
        /// values.
        /// </summary>
        string[] Transport { get; set; }
        bool AllowMessenger { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so it cannot use null to signal that no reset has
        /// happened.
        /// </summary>
        DateTime PasswordResetAt { get; set; }
        bool PhoneBarJaws { get; set; }
        bool PhoneBarEnableVideoRecording { get; set; }
        bool PhoneBarPrefixRequired { get; set; }
        int[] Permissions { get; set; }
    }
}
