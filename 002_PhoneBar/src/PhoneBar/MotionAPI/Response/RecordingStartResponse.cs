/*
 * Holds a code, a message and a mixmonitorid string from a recording start call, beside the
 * inherited Result.
 */
using Newtonsoft.Json;
using PhoneBar.MotionAPI.Interfaces;

namespace PhoneBar.MotionAPI.Response
{
    public class RecordingStartResponse : BaseResponse
    {
        public int code { get; set; }
        public string message { get; set; }
        public string mixmonitorid { get; set; }
    }
}
