/*
 * Describes an account in the form the rest of the program uses, including phone bar settings,
 * per-channel pause flags and messenger access. Values arrive from the ShUser shape through the
 * explicit conversion, which assigns each property one by one. A property added to both classes
 * must also be added to that initializer, or it stays at its default without any error. Matching
 * by id is available only through the typed Equals overload.
 */
using PhoneBar.MAPI.Shuttle.Models;

namespace PhoneBar.MAPI.Models
{
    public class User
    {
        public int id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string fullname { get; set; }
        public string userpic { get; set; }
        public int accountcode { get; set; }
        public bool online { get; set; }
        public bool phoneBarAutoAnswer { get; set; }
        public bool phoneBarEnableSettings { get; set; }
        public bool phoneBarUnconditional { get; set; }
        public bool phoneBarNoReply { get; set; }
        public bool phoneBarBusy { get; set; }
        public string phoneBarUnconditionalNumber { get; set; }
        public string phoneBarNoReplyNumber { get; set; }
        public string phoneBarBusyNumber { get; set; }
        public bool phoneBarRemoteControl { get; set; }
        public string phoneBarRemoteControlPort { get; set; }
        /// <summary>
        /// phoneBarListenPort is an int while phoneBarRemoteControlPort is a string; the conversion
        /// keeps each type as it is.
        /// </summary>
        public int phoneBarListenPort { get; set; }
        public int phoneBarExpires { get; set; }
        public bool phoneBarEnableRecording { get; set; }
        public bool phoneBarShowOmniDesktop { get; set; }
        public bool phoneBarRingInUse { get; set; }
        public bool phonebarEnableDtmfTone { get; set; }
        public int phonebarAutoAnswerDelay { get; set; }
        public bool voicePause { get; set; }
        public bool chatPause { get; set; }
        public bool mailPause { get; set; }
        public bool faxPause { get; set; }
        public bool smsPause { get; set; }
        public bool openchannelPause { get; set; }
        public string pauseType { get; set; }
        public bool loginInPause { get; set; }
        /// <summary>
        /// Timestamps are kept as strings, so comparing or sorting them works on the text, not on
        /// the time.
        /// </summary>
        public string createdAt { get; set; }
        public string updatedAt { get; set; }
        public bool phoneBarDnd { get; set; }
        public bool unansweredCallBadgeVisibileOption { get; set; }
        public string[] transport { get; set; }
        public bool allowmessenger { get; set; }

        /// <summary>
        /// Overloads rather than overrides Equals, and the class does not implement IEquatable, so
        /// ==, object.Equals, List.Contains and dictionary keys still compare references. Only
        /// direct calls to this method treat two instances with the same id as equal; for example,
        /// two objects with id 7 but different names count as equal here.
        /// </summary>
        public bool Equals(User other)
        {
            if (other == null)
            {
                return false;
            }

            return this.id == other.id;
        }
        
        /// <summary>
        /// Null maps to null; otherwise every property is copied by assignment. The transport array
        /// is therefore shared with the source rather than duplicated, so changing its elements
        /// shows in both objects.
        /// </summary>
        public static explicit operator User(ShUser i)
        {
            if (i == null)
            {
                return null;
            }

            return new User()
            {
                id = i.id,
                name = i.name,
                email = i.email,
                fullname = i.fullname,
                userpic = i.userpic,
                accountcode = i.accountcode,
                online = i.online,
                phoneBarAutoAnswer = i.phoneBarAutoAnswer,
                phoneBarEnableSettings = i.phoneBarEnableSettings,
                phoneBarUnconditional = i.phoneBarUnconditional,
                phoneBarNoReply = i.phoneBarNoReply,
                phoneBarBusy = i.phoneBarBusy,
                phoneBarUnconditionalNumber = i.phoneBarUnconditionalNumber,
                phoneBarNoReplyNumber = i.phoneBarNoReplyNumber,
                phoneBarBusyNumber = i.phoneBarBusyNumber,
                phoneBarRemoteControl = i.phoneBarRemoteControl,
                phoneBarRemoteControlPort = i.phoneBarRemoteControlPort,
                phoneBarListenPort = i.phoneBarListenPort,
                phoneBarExpires = i.phoneBarExpires,
                phoneBarEnableRecording = i.phoneBarEnableRecording,
                phoneBarShowOmniDesktop = i.phoneBarShowOmniDesktop,
                phoneBarRingInUse = i.phoneBarRingInUse,
                phonebarEnableDtmfTone = i.phonebarEnableDtmfTone,
                phonebarAutoAnswerDelay = i.phonebarAutoAnswerDelay,
                voicePause = i.voicePause,
                chatPause = i.chatPause,
                mailPause = i.mailPause,
                faxPause = i.faxPause,
                smsPause = i.smsPause,
                openchannelPause = i.openchannelPause,
                pauseType = i.pauseType,
                loginInPause = i.loginInPause,
                createdAt = i.createdAt,
                updatedAt = i.updatedAt,
                phoneBarDnd = i.phoneBarDnd,
                unansweredCallBadgeVisibileOption = i.unansweredCallBadgeVisibileOption,
                transport = i.transport,
                allowmessenger = i.allowmessenger
            };
        }
    }
}
