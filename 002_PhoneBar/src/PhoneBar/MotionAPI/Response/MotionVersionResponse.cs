/*
 * Response holding a current version string and an integer phonebar value, beside the inherited
 * Result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;
using PhoneBar.MotionAPI.Utils;
using PhoneBar.Utils;

namespace PhoneBar.MotionAPI.Response
{
    public class MotionVersionResponse : BaseResponse
    {
        public string current { get; set; }
        public int phonebar { get; set; }
    }
}
