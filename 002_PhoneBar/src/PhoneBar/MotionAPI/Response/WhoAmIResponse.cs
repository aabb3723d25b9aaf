/*
 * Bool-data response with nullable session fields. Each stays null when the payload omits it, so
 * callers can tell a missing value from false or zero.
 */
using PhoneBar.Model;
using System;

namespace PhoneBar.MotionAPI.Response
{
    public class WhoAmIResponse : MotionApiBaseResponse<bool>
    {
        public DateTime? lastLoginAt { get; set; }
        public DateTime? lastPauseAt { get; set; }
        public int? ProfileId { get; set; }
        public bool? online { get; set; }
        public string md5secret { get; set; }
    }
}
