/*
 * Bool-data response that also carries id, token and role, the same fields AuthenticationResponse
 * exposes.
 */
using Newtonsoft.Json.Linq;
using PhoneBar.MotionAPI.Interfaces;
using RestSharp;

namespace PhoneBar.MotionAPI.Response
{
    public class TwoFaCodeVerifyResponse : MotionApiBaseResponse<bool>
    {
        public int id { set; get;}
        public string token { set; get;}
        public string role { set; get;}

    }
}
