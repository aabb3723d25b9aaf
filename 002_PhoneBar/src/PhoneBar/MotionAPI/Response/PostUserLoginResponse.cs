/*
 * Holds the user record returned by a login post: transport, nat, allow and insecure as untyped
 * objects, a permissions array, identity and role, per-channel pause flags, profile id, pause type
 * and timestamps, with Result inherited.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.Model;
using PhoneBar.MotionAPI.Interfaces;
using System;

namespace PhoneBar.MotionAPI.Response
{
    public class PostUserLoginResponse : BaseResponse
    {
        public object transport { get; set; }
        public object nat { get; set; }
        public object allow { get; set; }
        public object insecure { get; set; }
        public object[] permissions { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        /// <summary>
        /// No mapping attribute is present, so name-based binding needs a key spelled with the
        /// leading underscore.
        /// </summary>
        public int _internal { get; set; }
        public bool loginInPause { get; set; }
        public bool online { get; set; }
        public DateTime lastLoginAt { get; set; }
        public bool voicePause { get; set; }
        public bool mailPause { get; set; }
        public bool chatPause { get; set; }
        public bool faxPause { get; set; }
        public bool smsPause { get; set; }
        public bool openchannelPause { get; set; }
        /// <summary>
        /// Nullable, so a missing profile stays null instead of becoming 0.
        /// </summary>
        public int? profileId { get; set; }
        public string pauseType { get; set; }
        /// <summary>
        /// This and the other DateTime fields are non-nullable, so a missing value leaves
        /// default(DateTime).
        /// </summary>
        public DateTime lastPauseAt { get; set; }
        public DateTime updatedAt { get; set; }
    }
}
